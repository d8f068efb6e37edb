using UnityEngine;

/// <summary>
/// The control editor: a 10x10 grid of cells that hold cubes, cylinders, slash cubes or one of the
/// single objects (board, drone, car, bowling pins, ball, timer), the four control panels, and the
/// run in which the board drives the placed objects and the cubes' game elements score.
/// </summary>
public class Control_Input : MonoBehaviour
{
	public RobotConnector _RobotConnector;

	public Control_Board _Control_Board;
	public Control_Drone _Control_Drone;
	public Control_Car _Control_Car;
	public Control_Ball _Control_Ball;

	/// <summary>
	/// The cells in save order: index i is record i of a saved file and the cell's position number.
	/// </summary>
	public Each_BGCell[] _scrBG_Cell = new Each_BGCell[100];
	public Each_BGCell _curScrBG_Cell;
	public Transform _trSelectMark;

	public GameObject _pfCube;
	public GameObject _pfCylinder;
	public GameObject _pfCubeSlash;

	public GameObject _goUIBaseBoard;
	public GameObject _goBtnBaseBoardSetting;
	public GameObject _goDrone;
	public GameObject _goBtnDroneSetting;
	public GameObject _goCar;
	public GameObject _goBtnCarSetting;
	public GameObject _goBall;
	public GameObject _goBtnBallSetting;
	public GameObject _goGrpBowlingPin;
	public Transform[] _trBowlingPin = new Transform[10];
	public GameObject _goUITimer;

	public bool _bIsBoard;
	public bool _bIsDrone;
	public bool _bIsCar;
	public bool _bIsBowlingPin;
	public bool _bIsBall;
	public bool _bIsTimer;

	public bool _bIsStart;
	/// <summary>
	/// 0 while editing, 1 while a run is scoring, 2 once the run is won, lost or out of time (the
	/// objects can still be driven until the run is stopped).
	/// </summary>
	public int _nCurGameState;

	/// <summary>
	/// The time limit of a run in seconds (0..600), shared by the whole grid; 0 means no limit.
	/// </summary>
	public int _nSetTimer = 60;
	public float _fCurTime;
	public UILabel _lblTimer;

	public int _nPoint;
	public UILabel _lblPoint;
	public UILabel _lblBulletNum;

	Vector3[] _v3BowlingPinPos;

	void Awake()
	{
		// Control_Board keeps these hidden from the scene, so they are handed on here.
		_Control_Board._RobotConnector = _RobotConnector;
		_Control_Board._Control_Input = this;

		_v3BowlingPinPos = new Vector3[_trBowlingPin.Length];
		for (int i = 0; i < _trBowlingPin.Length; i++)
		{
			_v3BowlingPinPos[i] = _trBowlingPin[i].localPosition;
		}
	}

	void Update()
	{
		Update_Timer();

		if (_bIsStart || _curScrBG_Cell == null)
			return;

		if (Input.GetKeyDown(KeyCode.UpArrow))
			_curScrBG_Cell.Key_Up();
		if (Input.GetKeyDown(KeyCode.DownArrow))
			_curScrBG_Cell.Key_Down();
		if (Input.GetKeyDown(KeyCode.LeftArrow))
			_curScrBG_Cell.Key_Left();
		if (Input.GetKeyDown(KeyCode.RightArrow))
			_curScrBG_Cell.Key_Right();
	}

	/// <summary>
	/// Counts the time limit down while a run scores with a timer placed; time up loses the run.
	/// </summary>
	void Update_Timer()
	{
		if (_nCurGameState != 1 || !_bIsTimer || _nSetTimer == 0)
			return;

		_fCurTime -= Time.deltaTime;
		_lblTimer.text = Mathf.CeilToInt(Mathf.Max(_fCurTime, 0)).ToString();

		if (_fCurTime <= 0)
			Game_End(false);
	}

	public void GameReset()
	{
		SetTimer();
	}

	public void ClickBG(int p_nPos, Transform p_trCell, Each_BGCell p_scrCell)
	{
		_curScrBG_Cell = p_scrCell;
		_trSelectMark.position = p_trCell.position;
	}

	public void SetTimer()
	{
		_lblTimer.text = _nSetTimer.ToString();
	}

	/// <summary>
	/// Places a single object on the selected cell. It leaves any other cell that held it, and
	/// whatever the selected cell held before is removed.
	/// </summary>
	public void Put_Object(EObject p_eObj)
	{
		if (_curScrBG_Cell == null)
			return;

		foreach (Each_BGCell p_scrCell in _scrBG_Cell)
		{
			if (p_scrCell._eCurObject == p_eObj)
				Clear_Cell(p_scrCell);
		}
		Clear_Cell(_curScrBG_Cell);

		switch (p_eObj)
		{
		case EObject.BOARD:			_curScrBG_Cell._bIsPutBoard = true;			_bIsBoard = true;		_goBtnBaseBoardSetting.SetActive(true);	break;
		case EObject.DRONE:			_curScrBG_Cell._bIsPutDrone = true;			_bIsDrone = true;		_goBtnDroneSetting.SetActive(true);		break;
		case EObject.CAR:			_curScrBG_Cell._bIsPutCar = true;			_bIsCar = true;			_goBtnCarSetting.SetActive(true);		break;
		case EObject.BOWLINGPIN:	_curScrBG_Cell._bIsPutBowlingPin = true;	_bIsBowlingPin = true;											break;
		case EObject.BALL:			_curScrBG_Cell._bIsPutBall = true;			_bIsBall = true;		_goBtnBallSetting.SetActive(true);		break;
		case EObject.TIMER:			_curScrBG_Cell._bIsPutTimer = true;			_bIsTimer = true;		SetTimer();								break;
		}

		GameObject p_go = Get_Object(p_eObj);
		p_go.SetActive(true);
		_curScrBG_Cell._eCurObject = p_eObj;
		Set_ObjectPosition(p_go, _curScrBG_Cell);
		Set_Default(_curScrBG_Cell);
	}

	/// <summary>
	/// Puts a cube, cylinder or slash cube of its own on the selected cell, or empties it for NONE.
	/// </summary>
	public void Create_Object(EObject p_eObj)
	{
		if (_curScrBG_Cell == null)
			return;

		Clear_Cell(_curScrBG_Cell);
		_curScrBG_Cell._eCurObject = p_eObj;

		GameObject p_pf = null;
		if (p_eObj == EObject.CUBE)
			p_pf = _pfCube;
		else if (p_eObj == EObject.CYLINDER)
			p_pf = _pfCylinder;
		else if (p_eObj == EObject.CUBESLASH)
			p_pf = _pfCubeSlash;

		if (p_pf != null)
		{
			GameObject p_go = (GameObject)Instantiate(p_pf);
			p_go.transform.parent = _curScrBG_Cell.transform;
			p_go.transform.localPosition = Vector3.zero;
			p_go.transform.localEulerAngles = Vector3.zero;
			p_go.transform.localScale = Vector3.one;
			_curScrBG_Cell._goObject = p_go;

			// A clone holds no scene references, so the cell and this editor are handed on.
			_curScrBG_Cell._Each_Cube = p_go.GetComponent<Each_Cube>();
			if (_curScrBG_Cell._Each_Cube != null)
			{
				_curScrBG_Cell._Each_Cube._Control_Input = this;
				_curScrBG_Cell._Each_Cube._Each_BGCell = _curScrBG_Cell;
			}
			_curScrBG_Cell._Each_CubeSlash = p_go.GetComponent<Each_CubeSlash>();
			if (_curScrBG_Cell._Each_CubeSlash != null)
				_curScrBG_Cell._Each_CubeSlash._Each_BGCell = _curScrBG_Cell;
			Each_Cylinder p_scrCylinder = p_go.GetComponent<Each_Cylinder>();
			if (p_scrCylinder != null)
				p_scrCylinder._Each_BGCell = _curScrBG_Cell;
		}

		Set_Default(_curScrBG_Cell);
	}

	void Set_Default(Each_BGCell p_scrCell)
	{
		p_scrCell.Set_Hight(1);
		p_scrCell.Set_Rotation(0);
		p_scrCell.Set_GameElement(EGameElement.NORMAL);
	}

	/// <summary>
	/// Empties a cell: a single object is hidden through the cell's Clear method, an own object is
	/// destroyed.
	/// </summary>
	void Clear_Cell(Each_BGCell p_scrCell)
	{
		switch (p_scrCell._eCurObject)
		{
		case EObject.BOARD:			p_scrCell.Clear_Board();		break;
		case EObject.DRONE:			p_scrCell.Clear_Drone();		break;
		case EObject.CAR:			p_scrCell.Clear_Car();			break;
		case EObject.BOWLINGPIN:	p_scrCell.Clear_BowlingPin();	break;
		case EObject.BALL:			p_scrCell.Clear_Ball();			break;
		case EObject.TIMER:			p_scrCell.Clear_Timer();		break;
		}

		if (p_scrCell._goObject != null)
			Destroy(p_scrCell._goObject);

		p_scrCell._goObject = null;
		p_scrCell._Each_Cube = null;
		p_scrCell._Each_CubeSlash = null;
		p_scrCell._eCurObject = EObject.NONE;
		p_scrCell._nLevel = 1;
		p_scrCell._fRotation = 0;
		p_scrCell._eCurGameElement = EGameElement.NORMAL;
	}

	GameObject Get_Object(EObject p_eObj)
	{
		switch (p_eObj)
		{
		case EObject.BOARD:			return _goUIBaseBoard;
		case EObject.DRONE:			return _goDrone;
		case EObject.CAR:			return _goCar;
		case EObject.BOWLINGPIN:	return _goGrpBowlingPin;
		case EObject.BALL:			return _goBall;
		case EObject.TIMER:			return _goUITimer;
		}
		return null;
	}

	void Set_ObjectPosition(GameObject p_go, Each_BGCell p_scrCell)
	{
		p_go.transform.position = p_scrCell.transform.position;
		p_go.transform.localEulerAngles = Vector3.zero;

		Rigidbody p_rb = p_go.GetComponent<Rigidbody>();
		if (p_rb != null)
		{
			p_rb.velocity = Vector3.zero;
			p_rb.angularVelocity = Vector3.zero;
		}
	}

	/// <summary>
	/// Stands every pin back at its first local place inside the group.
	/// </summary>
	public void Reset_BowlingPinPosition()
	{
		for (int i = 0; i < _trBowlingPin.Length; i++)
		{
			_trBowlingPin[i].localPosition = _v3BowlingPinPos[i];
			_trBowlingPin[i].localEulerAngles = Vector3.zero;

			Rigidbody p_rb = _trBowlingPin[i].GetComponent<Rigidbody>();
			if (p_rb != null)
			{
				p_rb.velocity = Vector3.zero;
				p_rb.angularVelocity = Vector3.zero;
			}
		}
	}

	//=================================================== RUN
	/// <summary>
	/// The start/stop button: starting scores from the cubes' game elements, stopping returns every
	/// object to its cell.
	/// </summary>
	public void Toggle_Start()
	{
		if (_bIsStart)
			Stop_Run();
		else
			Start_Run();
	}

	void Start_Run()
	{
		_bIsStart = true;
		_nCurGameState = 1;
		_nPoint = 0;
		_lblPoint.text = "0";
		_fCurTime = _nSetTimer;

		foreach (Each_BGCell p_scrCell in _scrBG_Cell)
		{
			p_scrCell.ResetGameElement();
			// Re-arms the triggers of objects that already stand on a cube.
			if (p_scrCell._Each_Cube != null)
				p_scrCell._Each_Cube._Each_Cube_Col.BugFix();
		}

		_Control_Drone.SetCannon();
		_Control_Drone._nCurBulletNum = _Control_Drone._nBulletMax;
		_Control_Drone.ShowBullets();
		_RobotConnector._main._goBulletNumUI_BL.SetActive(_Control_Drone._bIsSetCannon && _Control_Drone._nBulletMax > 0);
		_RobotConnector._main._goLoadSave.SetActive(false);
		_RobotConnector.Send_Evevt_Start();
	}

	void Stop_Run()
	{
		_bIsStart = false;
		_nCurGameState = 0;

		foreach (Each_BGCell p_scrCell in _scrBG_Cell)
		{
			GameObject p_go = Get_Object(p_scrCell._eCurObject);
			if (p_go == null)
				continue;

			Set_ObjectPosition(p_go, p_scrCell);
			// Turns the pin group back to the cell's angle and stands the pins up.
			p_scrCell.Set_Rotation(p_scrCell._fRotation);
		}

		SetTimer();
		_RobotConnector._main._goLoadSave.SetActive(true);
	}

	/// <summary>
	/// Ends the scoring of a run; the board plays success or fail.
	/// </summary>
	void Game_End(bool p_bSuccess)
	{
		_nCurGameState = 2;

		if (p_bSuccess)
			_RobotConnector.Send_Evevt_Success();
		else
			_RobotConnector.Send_Evevt_Fail();
	}

	void Add_Point()
	{
		_nPoint++;
		_lblPoint.text = _nPoint.ToString();
		_RobotConnector.Send_Evevt_Get();
	}

	// The cubes report their elements whenever something touches them; only a scoring run counts.
	public void Game_Arrive()
	{
		if (_nCurGameState == 1)
			Game_End(true);
	}

	public void Game_Danger()
	{
		if (_nCurGameState == 1)
			Game_End(false);
	}

	public void Game_Goal()
	{
		if (_nCurGameState == 1)
			Game_End(true);
	}

	public void Game_Out()
	{
		if (_nCurGameState == 1)
			Game_End(false);
	}

	public void Game_GetPoint()
	{
		if (_nCurGameState == 1)
			Add_Point();
	}

	public void Game_ItemDestroy()
	{
		if (_nCurGameState == 1)
			Add_Point();
	}
}
