/*
 * Moves a fired bullet forward, tells IOT_Gun once about a miss when the bullet passes a set
 * depth, and on striking a target board spawns a hit effect, reports the hit and removes both
 * objects.
 */
using UnityEngine;

public class Each_GunBullet : MonoBehaviour 
{
	public IOT_Gun _IOT_Gun;
	public GameObject _goTarget_Gun_EF;

	bool _bMiss;
	
	void Start () 
	{
		// Limits the bullet's lifetime to 3 seconds.
		Invoke("DestroyBullet", 3.0f);
	}
	
	void Update () 
	{
		transform.Translate(0, 0, Time.deltaTime * 50);

		if(!_bMiss)
		{
			if(transform.localPosition.z > 3500)
			{
				_bMiss = true;
				_IOT_Gun.Miss();
			}
		}
	}
	void OnTriggerEnter(Collider other)
	{
		if(other.tag == "TargetBoard")
		{
			//머신건총은 피해 이펙트를 Instantiate해줍니다.
			GameObject goEF = (GameObject)Instantiate(_goTarget_Gun_EF);
			goEF.transform.parent  = transform.parent;
			goEF.transform.localPosition = transform.localPosition;
			goEF.transform.localScale = Vector3.one;

			//데이터 전송
			_IOT_Gun.Hit();

			//총알은 파괴
			Destroy(other.gameObject);
			DestroyBullet();
		}
	}

	void DestroyBullet()
	{
		Destroy(gameObject);
	}

}
