using UnityEngine;

/// <summary>
/// Line simulation: the checked step cells, from the first on, are the program. A run drives the
/// LineTracer from line point to line point; at each point the step's crossing must be the shape
/// the point shows in the tracer's heading, then the step's move turns the tracer.
/// </summary>
public class Simulation_Line : MonoBehaviour
{
	public bool _bIsStart = false;

	public EachLineStepCell[] _scrCell = new EachLineStepCell[6];
	public EachLinePoint[] _scrPoint;
	public LineTracer _scrTracer;

	public GameObject _goState_Working;
	public GameObject _goState_Error;
	public GameObject _goState_Finish;

	/// <summary>
	/// Tracer speed in units per second.
	/// </summary>
	float _fSpeed = 200.0f;
	int _nStep = 0;
	/// <summary>
	/// The point the tracer is driving to; null while it stands still.
	/// </summary>
	EachLinePoint _scrTarget;
	Vector3 _v3StartPos;
	Vector3 _v3StartAng;

	void Awake()
	{
		_v3StartPos = _scrTracer.transform.localPosition;
		_v3StartAng = _scrTracer.transform.localEulerAngles;

		for(int i = 0; i < _scrCell.Length; i++)
		{
			_scrCell[i]._nCellNumber = i;
			_scrCell[i].Check_OnOff_UI(_scrCell[i]._bCheck);
		}
	}

	/// <summary>
	/// Keeps the checked cells a run from the first: checking a cell checks all before it,
	/// unchecking one unchecks all after it.
	/// </summary>
	public void Select_Cell(int p_CellNumber, bool p_Check)
	{
		for(int i = 0; i < _scrCell.Length; i++)
		{
			if(p_Check ? i <= p_CellNumber : i >= p_CellNumber)
				_scrCell[i].Check_OnOff_UI(p_Check);
		}
	}

	/// <summary>
	/// Starts from the tracer's start pose; needs at least the first step checked.
	/// </summary>
	public void Start_Simulation()
	{
		if(_bIsStart || _scrCell[0]._bCheck == false)
			return;

		GameReset();
		_bIsStart = true;
		_nStep = 0;
		Move_Next();
	}

	void Update()
	{
		if(_scrTarget == null)
			return;

		Vector3 v3 = _scrTarget.transform.position - _scrTracer.transform.position;
		float fMove = _fSpeed * Time.deltaTime;
		if(v3.magnitude > fMove)
		{
			_scrTracer.transform.position = _scrTracer.transform.position + v3.normalized * fMove;
			return;
		}

		// Handed over as the point's trigger would, so Check_Direction snaps onto it.
		_scrTracer._ePointScr = _scrTarget;
		_scrTarget = null;
		Check_Step();
	}

	/// <summary>
	/// Compares the current step with the point reached; a match marks it working and applies its
	/// move, a mismatch marks it error and ends the run. After the last checked step: finish.
	/// </summary>
	void Check_Step()
	{
		EachLineStepCell cell = _scrCell[_nStep];
		EachLinePoint point = _scrTracer._ePointScr;
		ECross eShape;
		switch(_scrTracer.Check_Direction())
		{
		case ECompass.NORTH:	eShape = point._eNorth;	break;
		case ECompass.EAST:		eShape = point._eEast;	break;
		case ECompass.SOUTH:	eShape = point._eSouth;	break;
		default:				eShape = point._eWest;	break;
		}

		if(cell._eCross != eShape)
		{
			cell.ChangeState_Error();
			_bIsStart = false;
			return;
		}

		cell.ChangeState_Working();
		if(cell._eLineMove == ELineMove.LEFTTURN)
			_scrTracer.transform.Rotate(0, -90, 0);
		else if(cell._eLineMove == ELineMove.RIGHTTURN)
			_scrTracer.transform.Rotate(0, 90, 0);

		_nStep++;
		if(_nStep == _scrCell.Length || _scrCell[_nStep]._bCheck == false)
		{
			_goState_Working.SetActive(false);
			_goState_Error.SetActive(false);
			_goState_Finish.SetActive(true);
			_bIsStart = false;
			return;
		}
		Move_Next();
	}

	/// <summary>
	/// Heads for the nearest point straight ahead; with none, the current step's crossing can never
	/// be reached and it is marked error.
	/// </summary>
	void Move_Next()
	{
		Vector3 v3Fwd = _scrTracer.transform.forward;
		float fBest = 0;
		foreach(EachLinePoint point in _scrPoint)
		{
			Vector3 v3 = point.transform.position - _scrTracer.transform.position;
			float fAhead = v3.x * v3Fwd.x + v3.y * v3Fwd.y + v3.z * v3Fwd.z;
			if(fAhead > 1 && (v3 - v3Fwd * fAhead).magnitude < 1 && (_scrTarget == null || fAhead < fBest))
			{
				_scrTarget = point;
				fBest = fAhead;
			}
		}

		if(_scrTarget == null)
		{
			_scrCell[_nStep].ChangeState_Error();
			_bIsStart = false;
		}
	}

	/// <summary>
	/// Stops any run, sets every cell to standby (which hides all three state objects) and puts the
	/// tracer back at its start pose. The program itself is kept.
	/// </summary>
	public void GameReset()
	{
		_bIsStart = false;
		_scrTarget = null;

		foreach(EachLineStepCell cell in _scrCell)
			cell.ChangeState_Standby();

		_scrTracer.transform.localPosition = _v3StartPos;
		_scrTracer.transform.localEulerAngles = _v3StartAng;
	}
}
