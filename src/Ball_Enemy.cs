using UnityEngine;

/// <summary>
/// An enemy orb in the fighter game. It flies down the track toward the fighter; a laser of its
/// own colour destroys it, and reaching the fighter while the fighter has the other colour ends
/// the game.
/// </summary>
public class Ball_Enemy : MonoBehaviour
{
	public Game_Fighter _Game_Fighter;

	/// <summary>
	/// Set on the red orb's prefab; the blue one leaves it false.
	/// </summary>
	public bool _bIsRed;

	public float _fSpeed = 3000f;

	bool _bIsDead;

	void Update()
	{
		if (!_Game_Fighter._bIsPlay) return;

		transform.localPosition -= Vector3.forward * _fSpeed * Time.deltaTime;
		if (transform.localPosition.z < -1000f)
			Destroy(gameObject);
	}

	void OnTriggerEnter(Collider other)
	{
		if (_bIsDead || !_Game_Fighter._bIsPlay) return;

		if (other.tag == "Bullet")
		{
			// Lasers are clones of the red or the blue laser prefab.
			bool p_bIsRedLaser = other.name.StartsWith(_Game_Fighter._goLaserRTemp.name);
			if (p_bIsRedLaser != _bIsRed) return;

			_bIsDead = true;
			Destroy(other.gameObject);
			Destroy(gameObject);
			_Game_Fighter.KillEnemy();
			if (_bIsRed)
				_Game_Fighter.LED_Red();
			else
				_Game_Fighter.LED_Blue();
		}
		else if (other.tag == "Player" && _bIsRed != _Game_Fighter._bIsModeRed)
		{
			_Game_Fighter._bIsPlay = false;
			_Game_Fighter._goGameoverEF.SetActive(true);
			_Game_Fighter.DamageEffect(1f);
			_Game_Fighter.GameOver();
		}
	}
}
