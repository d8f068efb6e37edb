/*
 * A bullet for IOT_Shoot. It aims at its target once, keeping only the yaw, moves only while
 * _bPlay is set, and is destroyed once it leaves the ±940 x and ±540 z bounds. Touching the player
 * ends the game, updates the high score and spawns the effect at the bullet's position.
 */
using UnityEngine;

public class Each_Bullet2 : MonoBehaviour 
{
	public IOT_Shoot _IOT_Shoot;

	public Transform _trTarget;
	public float _fSpeed = 0.1f;
	
	void Start()
    {
		transform.LookAt( _trTarget );
		transform.localEulerAngles = new Vector3(0, transform.localEulerAngles.y, 0);
    }

	void Update()
	{
		if( !_IOT_Shoot._bPlay )
			return;
		
		transform.Translate( Vector3.forward * Time.deltaTime * _fSpeed );
		
		if (transform.localPosition.x < -940 || transform.localPosition.x > 940 || transform.localPosition.z < -540 || transform.localPosition.z > 540 )
		{
			Destroy( this.gameObject );
		}
	}

	void OnTriggerEnter(Collider other)
	{
		// The first bullet to hit clears _bPlay, so any later hits cannot trigger a second game
		// over.
		if( other.tag != "Player" || !_IOT_Shoot._bPlay )
			return;

		_IOT_Shoot._bPlay = false;
		
		_IOT_Shoot.Change_HighScore();
		
		_IOT_Shoot.GameOver();

		GameObject goEF = Instantiate(_IOT_Shoot._goEF) as GameObject;
		goEF.transform.parent = transform.parent;
		goEF.transform.localPosition = transform.localPosition;
		goEF.transform.localScale = Vector3.one;
		
		DestroyBullet();
	}

	void DestroyBullet()
	{
		Destroy(this.gameObject);
	}
}
