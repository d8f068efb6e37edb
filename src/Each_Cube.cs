using UnityEngine;

/// <summary>
/// Sets the look of one board cube and passes its collision events to Control_Input according to
/// the cell's current game element.
/// </summary>
public class Each_Cube : MonoBehaviour 
{
	public Control_Input _Control_Input;

	public Transform _trHead;
	public Transform _trBody;
	public GameObject _goBody;
	public Renderer _renHead;

	public Material _matNormal;
	public Material _matDestination;
	public Material _matDanger;
	public Material _matGoal;
	public Material _matOut;
	public Material _matReload;

	public Each_BGCell _Each_BGCell;
	public Each_Cube_Col _Each_Cube_Col;

	public GameObject _goPointItem;
	public GameObject _goDestroyItem;

	//각 큐브정보에 대한 제어를 합니다.
	//각 큐브에 대한 위치등은 관리하지 않고 있습니다.

	public void Click_Obj()
	{
		if(_Each_BGCell != null)
		{
			_Each_BGCell.ClickBG_EachCell();
		}
	}
	
	//각 큐브의 겉면 판넬에 표시될 바닥에 대한 기능에 대해 활성화를 담당합니다.

	//게임의 상태정보에 따른 변경(목표, 위험, 골 등)
	public void ChangeGameElement(EGameElement p_element)
	{
		// Every branch sets both item objects, so switching element never leaves a stale item
		// visible.
		switch(p_element)
		{
		case EGameElement.NORMAL:			//스위치 케이스
			_renHead.material = _matNormal;	//켜진 모습 변경
			_goPointItem.SetActive(false);	//포인트 아이템을 끄다
			_goDestroyItem.SetActive(false);//파괴아이템을 끄다
			break;
		case EGameElement.DESTINATION:
			_renHead.material = _matDestination;
			_goPointItem.SetActive(false);	//포인트 아이템을 끄다
			_goDestroyItem.SetActive(false);//파괴아이템을 끄다
			break;
		case EGameElement.DANGER:
			_renHead.material = _matDanger;
			_goPointItem.SetActive(false);	//포인트 아이템을 끄다
			_goDestroyItem.SetActive(false);//파괴아이템을 끄다
			break;
		case EGameElement.GOAL:
			_renHead.material = _matGoal;
			_goPointItem.SetActive(false);	//포인트 아이템을 끄다
			_goDestroyItem.SetActive(false);//파괴아이템을 끄다
			break;
		case EGameElement.OUT:
			_renHead.material = _matOut;
			_goPointItem.SetActive(false);	//포인트 아이템을 끄다
			_goDestroyItem.SetActive(false);//파괴아이템을 끄다
			break;

		//점수획득 아이템
		case EGameElement.POINTITEM:		
			_renHead.material = _matNormal;	//바닥 판넬은 일반으로 설정
			_goPointItem.SetActive(true);	//포인트 아이템을 켜라
			_goDestroyItem.SetActive(false);//파괴아이템을 끄다
			break;

		//몹파괴 아이템
		case EGameElement.DESTROYITEM:		
			_renHead.material = _matNormal;	//바닥 판넬은 일반으로 설정
			_goPointItem.SetActive(false);	//포인트 아이템을 끄다
			_goDestroyItem.SetActive(true);	//파괴아이템을 켜라
			break;

		//재장탄대
		case EGameElement.RELOAD:
			_renHead.material = _matReload;
			_goPointItem.SetActive(false);	//포인트 아이템을 끄다
			_goDestroyItem.SetActive(false);//파괴아이템을 끄다
			break;

		default:							//그 외의 경우는 이렇게 동작하라. 없어도 동작
			_renHead.material = _matNormal;
			_goPointItem.SetActive(false);	//포인트 아이템을 끄다
			_goDestroyItem.SetActive(false);//파괴아이템을 끄다
			break;
		}
	}

	//충돌발생에 대한 함수
	//플레이어와 충돌한경우
	public void TriggerEnter()
	{
		//게임요소 == 목표지점이다
		if(_Each_BGCell._eCurGameElement == EGameElement.DESTINATION)
		{
			_Control_Input.Game_Arrive();
		}

		//게임요소 == 위험
		else if(_Each_BGCell._eCurGameElement == EGameElement.DANGER)
		{
			_Control_Input.Game_Danger();
		}
		//게임요소 == 재장탄
		else if(_Each_BGCell._eCurGameElement == EGameElement.RELOAD)
		{
			// Reloading goes through the drone held by Control_Input.
			_Control_Input._Control_Drone.ReloadBullet();
		}
	}
	//기본볼과 충돌한경우
	public void TriggerEnterBall()
	{
		//게임요소 == 골인
		if(_Each_BGCell._eCurGameElement == EGameElement.GOAL)
		{
			_Control_Input.Game_Goal();
		}
		//게임요소 == 벗어남
		else if(_Each_BGCell._eCurGameElement == EGameElement.OUT)
		{
			_Control_Input.Game_Out();
		}
	}

	//포인트 아이템을 획득한경우
	public void GetPointItem() //포인트 획득
	{
		_Control_Input.Game_GetPoint();
	}
	/// <summary>
	/// Only turns the item back on; the cell's element and material are left as they are.
	/// </summary>
	public void ResetPointItem() //포인트 리셋
	{
		_goPointItem.SetActive(true);
	}

	//파괴 아이템을 획득한 경우
	public void GetDestroyItem() //적 파괴
	{
		_Control_Input.Game_ItemDestroy();
	}
	public void ResetDestroyItem() //적 파괴아이템 리셋
	{
		_goDestroyItem.SetActive(true);
	}
}
