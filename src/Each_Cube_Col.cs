using UnityEngine;

public class Each_Cube_Col : MonoBehaviour 
{
	//각 큐브와 캐릭터 충돌에 대한 정보 확인
	public Each_Cube _Each_Cube;
	public BoxCollider _BoxCollider;

	/// <summary>
	/// Only objects tagged Player or Ball are passed on; anything else is ignored.
	/// </summary>
	void OnTriggerEnter(Collider other)
	{
		//충돌한 상대가 플레이어면
		if(other.tag == "Player")
		{
			_Each_Cube.TriggerEnter();
		}
		//충돌한 상대가 볼이면
		else if(other.tag == "Ball")
		{
			_Each_Cube.TriggerEnterBall();
		}
	}

	//콜라이드에 대한 버그를 개선하지 못하여, 이 기능으로 잠에 들었다 깨면, 충돌 정보가 개선됩니다.
	//이전에는 충돌과 동시에 false true를 반복하기도 했습니다.
	public void BugFix()
	{
		// Disables and re-enables the collider twice over one second, so triggers fire again for
		// objects already overlapping.
		Invoke("Off_col", 0.2f);
		Invoke("On_col", 0.4f);

		Invoke("Off_col", 0.8f);
		Invoke("On_col", 1.0f);
	}

	void On_col()
	{
		_BoxCollider.enabled = true;
	}
	void Off_col()
	{
		_BoxCollider.enabled = false;
	}
}
