using UnityEngine;

public class Each_Cube_ColDestroy : MonoBehaviour 
{
	public Each_Cube _Each_Cube;

	void OnTriggerEnter(Collider other)
	{
		//비활성화 상태면 컨트롤하지 않는다.
		if(_Each_Cube._Control_Input._nCurGameState == 0)
		{
			return;
		}

		//충돌한 상대가 플레이어, 볼, 총알이면
		if(other.tag == "Player" || other.tag == "Ball" || other.tag == "Bullet")
		{
			//아이템 획득
			_Each_Cube.GetDestroyItem();
			//아이템 비활성화
			_Each_Cube._goDestroyItem.SetActive(false);
		}
	}
}
