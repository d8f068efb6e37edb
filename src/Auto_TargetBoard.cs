using UnityEngine;

/// <summary>
/// A target board in the shuriken game. It slides across from the right, scores each shuriken
/// that sticks in it, and brings in the next board once it has left on the left.
/// </summary>
public class Auto_TargetBoard : MonoBehaviour
{
	public Game_Shuriken _Game_Shuriken;

	public float _fSpeed = 600f;
	public float _fExitX = -2300f;

	/// <summary>
	/// Radius of the board face in its own units; ten rings of equal width score 10 at the centre
	/// down to 1 at the rim.
	/// </summary>
	public float _fRadius = 0.5f;

	bool _bIsLeft;

	void Update()
	{
		if (_bIsLeft) return;

		transform.localPosition += Vector3.left * _fSpeed * Time.deltaTime;
		if (transform.localPosition.x < _fExitX)
		{
			_bIsLeft = true;
			_Game_Shuriken.EnterTarget();
			Destroy(gameObject);
		}
	}

	/// <summary>
	/// Scores a shuriken already parented to this board by its distance from the centre of the
	/// face.
	/// </summary>
	public void Hit_Shuriken(Transform p_trShuriken)
	{
		Vector3 p_v3Pos = p_trShuriken.localPosition;
		float p_fDist = Mathf.Sqrt(p_v3Pos.x * p_v3Pos.x + p_v3Pos.y * p_v3Pos.y);
		int p_nPoint = 10 - (int)(p_fDist / _fRadius * 10f);
		if (p_nPoint < 1) p_nPoint = 1;

		_Game_Shuriken.GetPoint(p_nPoint);
	}
}
