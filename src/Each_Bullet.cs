/*
 * A bullet that destroys itself after 3 seconds, when Control_Input stops running, or when it hits
 * anything not tagged "Player". If it has a target, it turns to face that target every frame.
 */
using UnityEngine;

public class Each_Bullet : MonoBehaviour 
{
	public Control_Input _Control_Input;

	public Transform _trSpr;
	public Transform _LookTarget;
	
	void Start()
    {
        Invoke("DestroyBullet", 3.0f);
    }

	void Update()
	{
		if (_LookTarget != null)
		{
			transform.LookAt(_LookTarget);
		}
		
		if (_Control_Input != null)
		{
			if( !_Control_Input._bIsStart )
			{
				DestroyBullet();
			}
		}
	}

	void OnCollisionEnter (Collision collision) 
	{
		if( collision.collider.tag == "Player" )
			return;
		
		DestroyBullet();
	}

	void DestroyBullet()
	{
		Destroy(this.gameObject);
	}
}
