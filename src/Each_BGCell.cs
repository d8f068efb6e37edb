/*
 * One cell of a placement board. A click forwards the cell's position number, transform and the
 * cell itself to Control_Input.ClickBG, unless a run is in progress. The arrow-key methods edit
 * whatever object is on the cell: height for cubes, cylinders and slashed cubes, rotation for
 * bowling pins and slashed cubes, game element for cubes, and the timer value stored in
 * Control_Input. Each Clear_ method resets this cell to NONE and turns off the matching object and
 * flags in Control_Input.
 */
using UnityEngine;

public class Each_BGCell : MonoBehaviour 
{
	public Control_Input _Control_Input;

	public int _nPositionNumber;
	public GameObject _goObject;

	public bool _bIsPutBoard;
	public bool _bIsPutDrone;
	public bool _bIsPutCar;
	public bool _bIsPutBowlingPin;
	public bool _bIsPutBall;
	public bool _bIsPutTimer;

	public BoxCollider _colBtn;
	public UISprite _UISpr;

	public EObject _eCurObject;

	public float _fRotation;

	/// <summary>
	/// Height in unit steps. The keys keep it between 0 (cubes) or 1 (cylinders and slashed cubes)
	/// and 8, but Set_Hight itself does not clamp.
	/// </summary>
	public int _nLevel = 1;

	public EGameElement _eCurGameElement;

	//큐브 제어
	public Each_Cube _Each_Cube;

	//큐브 사선
	public Each_CubeSlash _Each_CubeSlash;


	
	public void ClickBG_EachCell()
	{
		if( _Control_Input._bIsStart )
			return;

		_Control_Input.ClickBG(_nPositionNumber, this.transform, this);
	}

	public void Key_Up()
	{
		if(_eCurObject == EObject.CUBE || _eCurObject == EObject.CYLINDER || _eCurObject == EObject.CUBESLASH)
		{
			// At level 8 the level stays put, yet Set_Hight still runs and reapplies the same
			// height.
			if(_nLevel < 8)
				_nLevel ++;

			Set_Hight(_nLevel);
		}
		else if( _eCurObject == EObject.TIMER )
		{
			// Up steps the timer by 10 with a cap of 600. For example, 595 becomes 605 and is then
			// clamped to 600.
			if( _Control_Input._nSetTimer < 600 )
				_Control_Input._nSetTimer += 10;
		
			if(_Control_Input._nSetTimer > 600)
				_Control_Input._nSetTimer = 600;

			_Control_Input.SetTimer();
		}
	}

	public void Key_Down()
	{
		if(_eCurObject == EObject.CUBE)
		{
			// Only a plain cube may go down to level 0.
			if(_nLevel > 0)
				_nLevel --;
			
			Set_Hight(_nLevel);
		}
		else if( _eCurObject == EObject.CYLINDER || _eCurObject == EObject.CUBESLASH )
		{
			if(_nLevel > 1)
				_nLevel --;
			
			Set_Hight(_nLevel);
		}
		else if( _eCurObject == EObject.TIMER )
		{
			// For example, 5 becomes -5 and is then clamped to 0.
			if( _Control_Input._nSetTimer > 0 )
				_Control_Input._nSetTimer -= 10;

			if(_Control_Input._nSetTimer < 0)
				_Control_Input._nSetTimer = 0;

			_Control_Input.SetTimer();
		}
	}

	public void Set_Hight(int p_Hight)
	{
		if(_eCurObject == EObject.CUBE)
		{
			// The cube body scales vertically with the level, and the head sits (level-1)*50 units
			// up, so level 3 places the head at y = 100.
			_Each_Cube._trBody.localScale = new Vector3(1.0f, p_Hight, 1.0f);
			_Each_Cube._trHead.localPosition = new Vector3(50.0f, (p_Hight - 1) * 50.0f, -50.0f);
		}
		else if(_eCurObject == EObject.CYLINDER)
		{
			_goObject.transform.localScale = new Vector3(1.0f, p_Hight, 1.0f);
		}
		else if( _eCurObject == EObject.CUBESLASH )
		{
			if( _Each_CubeSlash != null )
			{
				// A slashed cube's body is one step shorter than the level, so level 1 gives a
				// body of zero height with the head at y = 0.
				_Each_CubeSlash._trBody.localScale = new Vector3(1.0f, p_Hight - 1, 1.0f);
				_Each_CubeSlash._trHead.localPosition = new Vector3(50.0f, (p_Hight - 1) * 50.0f, -50.0f);
			}
		}

		// Stores the value as given, even outside the key limits.
		_nLevel = p_Hight;
	}

	public void Key_Left()
	{
		if(_eCurObject == EObject.BOWLINGPIN)
		{
			// Rotation moves in 90° steps. Reaching 360 resets it to 0 before adding, so repeated
			// presses give 90, 180, 270, 360, 90 and so on. For pins this key adds 90 and
			// Key_Right subtracts; for slashed cubes the two keys are swapped.
			if( _fRotation >= 360.0f  )
				_fRotation = 0.0f;

			_fRotation += 90.0f;

			Set_Rotation(_fRotation);
		}
		else if(_eCurObject == EObject.CUBE)
		{
			// This key walks the cube's element ring forward, NORMAL → RELOAD → … → DESTINATION →
			// NORMAL, and Key_Right walks it backward. Any value outside the ring resets to
			// NORMAL.
			switch(_eCurGameElement)
			{
			case EGameElement.NORMAL:			_eCurGameElement = EGameElement.RELOAD;					break;
			case EGameElement.RELOAD:			_eCurGameElement = EGameElement.DESTROYITEM;			break;
			case EGameElement.DESTROYITEM:		_eCurGameElement = EGameElement.POINTITEM;				break;
			case EGameElement.POINTITEM:		_eCurGameElement = EGameElement.OUT;					break;
			case EGameElement.OUT:				_eCurGameElement = EGameElement.GOAL;					break;
			case EGameElement.GOAL:				_eCurGameElement = EGameElement.DANGER;					break;
			case EGameElement.DANGER:			_eCurGameElement = EGameElement.DESTINATION;			break;
			case EGameElement.DESTINATION:		_eCurGameElement = EGameElement.NORMAL;					break;
			default:							_eCurGameElement = EGameElement.NORMAL;					break;
			}

			Set_GameElement(_eCurGameElement);
		}
		else if(_eCurObject == EObject.CUBESLASH)
		{
			if( _fRotation <= 0.0f  )
				_fRotation = 360.0f;
			
			_fRotation -= 90.0f;
			
			Set_Rotation(_fRotation);
		}
		else if( _eCurObject == EObject.TIMER )
		{
			// Left and Right change the timer by 1, while Up and Down change it by 10; the limits
			// are still 0 and 600.
			if( _Control_Input._nSetTimer > 0 )
				_Control_Input._nSetTimer --;

			_Control_Input.SetTimer();
		}
	}

	public void Key_Right()
	{
		if(_eCurObject == EObject.BOWLINGPIN)
		{
			if( _fRotation <= 0.0f  )
				_fRotation = 360.0f;
			
			_fRotation -= 90.0f;
			
			Set_Rotation(_fRotation);
		}
		else if(_eCurObject == EObject.CUBE)
		{
			switch(_eCurGameElement)
			{
			case EGameElement.NORMAL:			_eCurGameElement = EGameElement.DESTINATION;			break;
			case EGameElement.DESTINATION:		_eCurGameElement = EGameElement.DANGER;					break;
			case EGameElement.DANGER:			_eCurGameElement = EGameElement.GOAL;					break;
			case EGameElement.GOAL:				_eCurGameElement = EGameElement.OUT;					break;
			case EGameElement.OUT:				_eCurGameElement = EGameElement.POINTITEM;				break;
			case EGameElement.POINTITEM:		_eCurGameElement = EGameElement.DESTROYITEM;			break;
			case EGameElement.DESTROYITEM:		_eCurGameElement = EGameElement.RELOAD;					break;
			case EGameElement.RELOAD:			_eCurGameElement = EGameElement.NORMAL;					break;
			default:							_eCurGameElement = EGameElement.NORMAL;					break;
			}
			
			Set_GameElement(_eCurGameElement);
		}
		else if(_eCurObject == EObject.CUBESLASH)
		{
			if( _fRotation >= 360.0f  )
				_fRotation = 0.0f;
			
			_fRotation += 90.0f;
			
			Set_Rotation(_fRotation);
		}
		else if( _eCurObject == EObject.TIMER )
		{
			if( _Control_Input._nSetTimer < 600 )
				_Control_Input._nSetTimer ++;

			_Control_Input.SetTimer();
		}
	}

	public void Set_Rotation(float p_Rotation)
	{
		if(_eCurObject == EObject.BOWLINGPIN)
		{
			// A pin's rotation is applied to the whole pin group in Control_Input, and the pin
			// positions are reset afterward.
			_Control_Input._goGrpBowlingPin.transform.localEulerAngles = new Vector3(0.0f, p_Rotation, 0.0f);

			_Control_Input.Reset_BowlingPinPosition();
		}
		else if(_eCurObject == EObject.CUBESLASH)
		{
			if( _Each_CubeSlash != null )
			{
				_Each_CubeSlash._trHead.localEulerAngles = new Vector3(0.0f, p_Rotation, 0.0f);
			}
		}

		_fRotation = p_Rotation;
	}

	public void Set_GameElement(EGameElement p_GameElement)
	{
		// Stores the element even when the cell has no cube, but forwards it only when _Each_Cube
		// is set.
		_eCurGameElement = p_GameElement;

		if(_Each_Cube != null)
			_Each_Cube.ChangeGameElement(p_GameElement);
	}

	/// <summary>
	/// Acts only on a cube cell that holds a point item or a destroy item; every other case returns
	/// without change.
	/// </summary>
	public void ResetGameElement()
	{
		if(_Each_Cube == null)
			return;
		
		if(_eCurObject == EObject.CUBE)
		{
			if(_eCurGameElement == EGameElement.POINTITEM)
			{
				_Each_Cube.ResetPointItem();
			}
			else if(_eCurGameElement == EGameElement.DESTROYITEM)
			{
				_Each_Cube.ResetDestroyItem();
			}
		}
	}

	/// <summary>
	/// Each Clear_ method clears this cell's flag and Control_Input's matching flag. Bowling pins
	/// and the timer have no settings button to hide.
	/// </summary>
	public void Clear_Board()
	{
		_eCurObject = EObject.NONE;
		_bIsPutBoard = false;
		_Control_Input._goBtnBaseBoardSetting.SetActive(false);
		_Control_Input._goUIBaseBoard.SetActive(false);
		_Control_Input._bIsBoard = false;
	}

	public void Clear_Drone()
	{
		_eCurObject = EObject.NONE;
		_bIsPutDrone = false;
		_Control_Input._goBtnDroneSetting.SetActive(false);
		_Control_Input._goDrone.SetActive(false);
		_Control_Input._bIsDrone = false;
	}

	public void Clear_Car()
	{
		_eCurObject = EObject.NONE;
		_bIsPutCar = false;
		_Control_Input._goBtnCarSetting.SetActive(false);
		_Control_Input._goCar.SetActive(false);
		_Control_Input._bIsCar = false;
	}

	public void Clear_BowlingPin()
	{
		_eCurObject = EObject.NONE;
		_bIsPutBowlingPin = false;
		_Control_Input._goGrpBowlingPin.SetActive(false);
		_Control_Input._bIsBowlingPin = false;
	}

	public void Clear_Ball()
	{
		_eCurObject = EObject.NONE;
		_bIsPutBall = false;
		_Control_Input._goBtnBallSetting.SetActive(false);
		_Control_Input._goBall.SetActive(false);
		_Control_Input._bIsBall = false;
	}

	public void Clear_Timer()
	{
		_eCurObject = EObject.NONE;
		_bIsPutTimer = false;
		_Control_Input._goUITimer.SetActive(false);
		_Control_Input._bIsTimer = false;
	}
}
