/*
 * Reads raw controller readings from _RobotConnector each frame and rescales them. It drives a
 * simulated car's four WheelColliders from the final outputs of eight Each_Control_Car mapping
 * panels. A panel is picked with Select_EachControl, then a Link_ method binds it to a channel
 * index: 0–7 through Set_Analog, 8–13 through Set_Digital. AutoSetting fills every panel in one go
 * and AllClear unlinks them all. ChangeControlType switches between wheel mode (steering from
 * TL/TR, drive from F/B) and caterpillar mode (per-side drive from LF/LB and RF/RB). Physics and
 * the camera rig only run once _Control_Input._bIsStart is true, and the mic value is averaged
 * over a resizable ring buffer.
 */
using UnityEngine;

public class Control_Car : MonoBehaviour {

	public RobotConnector _RobotConnector;
	public Control_Input _Control_Input;


	/// <summary>
	/// Converted copies of the connector's readings, refreshed every Update whether or not the run
	/// has started; analog values land roughly in 0–1023.
	/// </summary>
	public int _nLX;
	public int _nLY;
	public int _nRX;
	public int _nRY;
	public bool _bLB;
	public bool _bRB;
	public int _nMotion_angleRoll;
	public int _nMotion_anglePitch;
	public int _nMotion_angleYaw;
	public bool _bBtn_U;
	public bool _bBtn_D;
	public bool _bBtn_L;
	public bool _bBtn_R;
	public int _nMic;
	
	/// <summary>
	/// TL, TR, F and B are shown in wheel mode, LF, RF, LB and RB in caterpillar mode;
	/// FixedUpdate_AddForce reads _nFinalOutValue from whichever set the mode uses.
	/// </summary>
	public Each_Control_Car _scrEachControl_TL;
	public Each_Control_Car _scrEachControl_TR;
	public Each_Control_Car _scrEachControl_F;
	public Each_Control_Car _scrEachControl_B;
	public Each_Control_Car _scrEachControl_LF;
	public Each_Control_Car _scrEachControl_RF;
	public Each_Control_Car _scrEachControl_LB;
	public Each_Control_Car _scrEachControl_RB;
	/// <summary>
	/// Target of every Link_ and Unlink_Port call; stays null until Select_EachControl is first
	/// called, and those methods do nothing while it is null.
	/// </summary>
	public Each_Control_Car _scrCur_EachControl;

	/// <summary>
	/// Starts true, which matches Start hiding the caterpillar panels.
	/// </summary>
	public bool _bWheelMode = true;

	public Transform _trWheelFL;
	public Transform _trWheelFR;
	public Rigidbody _rbCar;
	public WheelCollider _colFL;
	public WheelCollider _colFR;
	public WheelCollider _colBL;
	public WheelCollider _colBR;
	public UISprite _sprWheel;
	public UISprite _sprCaterpillar;
	public GameObject _goCaterpillar;
	public GameObject _goEachControl_TL;
	public GameObject _goEachControl_TR;
	public GameObject _goEachControl_F;
	public GameObject _goEachControl_B;
	public GameObject _goEachControl_LF;
	public GameObject _goEachControl_RF;
	public GameObject _goEachControl_LB;
	public GameObject _goEachControl_RB;


	public bool _bIsSetBallGuide;
	public GameObject _goBallGuide;
	public UISprite _sprBallGuideOff;
	public UISprite _sprBallGuideOn;


	public Transform _trCaseCarTail3;
	public Transform _trCarHead;
	public Transform _trCaseCarTail;


	public UILabel _lblBufferLevel_Mic;
	public int _nBufferLevel_Mic = 1;
	/// <summary>
	/// Ring buffer for mic smoothing; it holds one slot until Change_MicBuffer replaces it.
	/// </summary>
	public int[] _nAnalog1024_Buffer_Mic = new int[1];
	/// <summary>
	/// Next slot to overwrite, wrapped to 0 after the last index.
	/// </summary>
	private int _nBufferCounter_Mic;
	/// <summary>
	/// Sum of all buffer slots, rebuilt from zero every frame before averaging.
	/// </summary>
	public int _nMic_F;
	

	void Start () {
		// Hides the caterpillar-only panels so the scene opens in the wheel layout that
		// _bWheelMode = true expects.
		_goEachControl_LF.SetActive(false);
		_goEachControl_RF.SetActive(false);
		_goEachControl_LB.SetActive(false);
		_goEachControl_RB.SetActive(false);
	}
	

	public void Select_EachControl(Each_Control_Car p_Scr) {
		// Moves the selection mark from the old panel to the new one; a null p_Scr throws at the
		// line that enables its mark.
		if(_scrCur_EachControl != null) {
			_scrCur_EachControl._UISprSelectMark.enabled = false;
		}
		_scrCur_EachControl = p_Scr;
		_scrCur_EachControl._UISprSelectMark.enabled = true;
	}
	
	public void Unlink_Port() {
		if(_scrCur_EachControl == null) return;
		
		// Resets the label to "?" as well as unlinking, which AllClear does not do.
		_scrCur_EachControl._UILblPortName.text = "?";
		_scrCur_EachControl.Unlink();
	}
	public void Link_A_LX() {
		if(_scrCur_EachControl == null) return;

		// Every Link_ method follows the same order: unlink the old binding, relabel, then bind a
		// fixed channel index. AutoSetting uses the same index per label, for example 4 for Roll
		// and 3 for Right Y.
		_scrCur_EachControl.Unlink();
		_scrCur_EachControl._UILblPortName.text = "Left X";

		_scrCur_EachControl.Set_Analog(0);
	}
	public void Link_A_LY() {
		if(_scrCur_EachControl == null) return;
		
		_scrCur_EachControl.Unlink();
		_scrCur_EachControl._UILblPortName.text = "Left Y";

		_scrCur_EachControl.Set_Analog(1);
	}
	public void Link_A_RX() {
		if(_scrCur_EachControl == null) return;
		
		_scrCur_EachControl.Unlink();
		_scrCur_EachControl._UILblPortName.text = "Right X";

		_scrCur_EachControl.Set_Analog(2);
	}
	public void Link_A_RY() {
		if(_scrCur_EachControl == null) return;

		_scrCur_EachControl.Unlink();
		_scrCur_EachControl._UILblPortName.text = "Right Y";

		_scrCur_EachControl.Set_Analog(3);
	}
	public void Link_A_Roll() {
		if(_scrCur_EachControl == null) return;

		_scrCur_EachControl.Unlink();
		_scrCur_EachControl._UILblPortName.text = "Roll";

		_scrCur_EachControl.Set_Analog(4);
	}
	public void Link_A_Pitch() {
		if(_scrCur_EachControl == null) return;

		_scrCur_EachControl.Unlink();
		_scrCur_EachControl._UILblPortName.text = "Pitch";

		_scrCur_EachControl.Set_Analog(5);
	}
	public void Link_A_Yaw() {
		if(_scrCur_EachControl == null) return;

		_scrCur_EachControl.Unlink();
		_scrCur_EachControl._UILblPortName.text = "Yaw";

		_scrCur_EachControl.Set_Analog(6);
	}
	
	public void Link_A_Mic() {
		if(_scrCur_EachControl == null) return;

		_scrCur_EachControl.Unlink();
		_scrCur_EachControl._UILblPortName.text = "Mic";

		_scrCur_EachControl.Set_Analog(7);
	}
	/// <summary>
	/// Channels 8 and up go through Set_Digital rather than Set_Analog.
	/// </summary>
	public void Link_D_Btn_SL() {
		if(_scrCur_EachControl == null) return;

		_scrCur_EachControl.Unlink();
		_scrCur_EachControl._UILblPortName.text = "L SBtn";

		_scrCur_EachControl.Set_Digital(8);
	}
	public void Link_D_Btn_SR() {
		if(_scrCur_EachControl == null) return;

		_scrCur_EachControl.Unlink();
		_scrCur_EachControl._UILblPortName.text = "R SBtn";

		_scrCur_EachControl.Set_Digital(9);
	}
	public void Link_D_Btn_L() {
		if(_scrCur_EachControl == null) return;

		_scrCur_EachControl.Unlink();
		_scrCur_EachControl._UILblPortName.text = "Btn L";

		_scrCur_EachControl.Set_Digital(10);
	}
	public void Link_D_Btn_R() {
		if(_scrCur_EachControl == null) return;

		_scrCur_EachControl.Unlink();
		_scrCur_EachControl._UILblPortName.text = "Btn R";
		
		_scrCur_EachControl.Set_Digital(11);
	}
	public void Link_D_Btn_U() {
		if(_scrCur_EachControl == null) return;
		
		_scrCur_EachControl.Unlink();
		_scrCur_EachControl._UILblPortName.text = "Btn U";

		_scrCur_EachControl.Set_Digital(12);
	}
	public void Link_D_Btn_D() {
		if(_scrCur_EachControl == null) return;

		_scrCur_EachControl.Unlink();
		_scrCur_EachControl._UILblPortName.text = "Btn D";

		_scrCur_EachControl.Set_Digital(13);
	}

	public void ChangeControlType() {
		// The flag is flipped first, so each branch below sets up the mode being entered. The
		// selected panel is not changed, so a panel that is now hidden can stay selected.
		_bWheelMode = !_bWheelMode;

		if(_bWheelMode) {
			_goCaterpillar.SetActive(false);
			_goEachControl_TL.SetActive(true);
			_goEachControl_TR.SetActive(true);
			_goEachControl_F.SetActive(true);
			_goEachControl_B.SetActive(true);
			_goEachControl_LF.SetActive(false);
			_goEachControl_RF.SetActive(false);
			_goEachControl_LB.SetActive(false);
			_goEachControl_RB.SetActive(false);
			
			_sprWheel.enabled = true;
			_sprCaterpillar.enabled = false;

			// Wheel mode puts every collider back at its transform's origin.
			_colFL.center = Vector3.zero;
			_colFR.center = Vector3.zero;
			_colBL.center = Vector3.zero;
			_colBR.center = Vector3.zero;
		}else {
			
			_goCaterpillar.SetActive(true);
			_goEachControl_TL.SetActive(false);
			_goEachControl_TR.SetActive(false);
			_goEachControl_F.SetActive(false);
			_goEachControl_B.SetActive(false);
			_goEachControl_LF.SetActive(true);
			_goEachControl_RF.SetActive(true);
			_goEachControl_LB.SetActive(true);
			_goEachControl_RB.SetActive(true);

			_sprWheel.enabled = false;
			_sprCaterpillar.enabled = true;

			// Front colliders move 0.3 back and rear ones 0.3 forward along local z, pulling the
			// four contact points toward the middle of the body.
			_colFL.center = new Vector3(0f, 0f, -0.3f);
			_colFR.center = new Vector3(0f, 0f, -0.3f);
			_colBL.center = new Vector3(0f, 0f, 0.3f);
			_colBR.center = new Vector3(0f, 0f, 0.3f);
		}
	}																										

	void Update () {
		// Input conversion runs every frame, even before _bIsStart is set.
		Update_InputData();
	}

	void LateUpdate() {
		if(!_Control_Input._bIsStart) return;

		// CamTail runs here and after each physics step, so the rig is realigned after both
		// physics and frame updates.
		CamTail();
	}


	void FixedUpdate () {
		if(!_Control_Input._bIsStart) return;
	
		FixedUpdate_AddForce();

		CamTail();
	}

	void CamTail() {
		// Aims the tail at the car head, then keeps only the yaw, so the rig follows the heading
		// but never pitches or rolls. _trCaseCarTail3's world rotation is forced to zero.
		_trCaseCarTail.LookAt(_trCarHead);
		_trCaseCarTail.eulerAngles = new Vector3(0f, _trCaseCarTail.eulerAngles.y, 0f);
		_trCaseCarTail3.eulerAngles = Vector3.zero;
	}
	void Update_InputData() {
		// Sticks, roll/pitch and yaw each use their own converter because their raw ranges differ;
		// button flags are copied unchanged.
		_nLX = Value_Codron2Joy(_RobotConnector._LX);
		_nLY = Value_Codron2Joy(_RobotConnector._LY);
		_nRX = Value_Codron2Joy(_RobotConnector._RX);
		_nRY = Value_Codron2Joy(_RobotConnector._RY);
		_bLB = _RobotConnector._bLB;
		_bRB = _RobotConnector._bRB;
		_nMotion_angleRoll = Value_Codrone2RP(_RobotConnector._nMotion_angleRoll);
		_nMotion_anglePitch = Value_Codrone2RP(_RobotConnector._nMotion_anglePitch);
		_nMotion_angleYaw = Value_Codrone2Yaw(_RobotConnector._nMotion_angleYaw);
		_bBtn_U = _RobotConnector._bBtn_U;
		_bBtn_D = _RobotConnector._bBtn_D;
		_bBtn_L = _RobotConnector._bBtn_L;
		_bBtn_R = _RobotConnector._bBtn_R;
		
		// Writes the newest sample over the oldest slot. With 9 slots and a steady 900 right after
		// a buffer reset, the first frame averages 900/9 = 100 because the other slots are still
		// zero. The value only reaches 900 once all 9 slots are filled.
		_nAnalog1024_Buffer_Mic[_nBufferCounter_Mic] = Value_Codrone2Mic(_RobotConnector._nMic);
		_nBufferCounter_Mic ++;
		if(_nBufferCounter_Mic > _nAnalog1024_Buffer_Mic.Length - 1) {
			_nBufferCounter_Mic = 0;
		}
		_nMic_F = 0;
		for(int i_num = 0; i_num<_nAnalog1024_Buffer_Mic.Length; i_num++) {
			_nMic_F += _nAnalog1024_Buffer_Mic[i_num];
		}
		// The cast truncates the float average toward zero.
		_nMic = (int)( (float)_nMic_F / (float)_nAnalog1024_Buffer_Mic.Length );
	}
	
	public void Change_MicBuffer() {
		// Cycles the level 1 → 2 → 3 → 1. Any other value is left as is, but the buffer is still
		// reallocated.
		if(_nBufferLevel_Mic == 1) {
			_nBufferLevel_Mic = 2;
		}else if(_nBufferLevel_Mic == 2) {
			_nBufferLevel_Mic = 3;
		}else if(_nBufferLevel_Mic == 3) {
			_nBufferLevel_Mic = 1;
		}
		_lblBufferLevel_Mic.text = _nBufferLevel_Mic.ToString();
		// Buffer length is level³ + 1: 2, 9 or 28 slots. The new array starts all zero and the
		// write index restarts, so the average ramps up again.
		_nAnalog1024_Buffer_Mic = new int[_nBufferLevel_Mic * _nBufferLevel_Mic * _nBufferLevel_Mic + 1];
		_nBufferCounter_Mic = 0;
	}

	void FixedUpdate_AddForce() {
		if(_bWheelMode) {
			// Steering angle is (TR − TL) × 0.6 degrees: TR 50 and TL 0 gives 30. The same angle
			// goes to both front colliders and to the visible wheel models, whose z of 90 keeps
			// the model turned on its side.
			_colFL.steerAngle = (_scrEachControl_TR._nFinalOutValue - _scrEachControl_TL._nFinalOutValue) * 0.6f;
			_colFR.steerAngle = (_scrEachControl_TR._nFinalOutValue - _scrEachControl_TL._nFinalOutValue) * 0.6f;
			
			_trWheelFL.localEulerAngles = new Vector3(0f, (_scrEachControl_TR._nFinalOutValue - _scrEachControl_TL._nFinalOutValue) * 0.6f, 90f);
			_trWheelFR.localEulerAngles = new Vector3(0f, (_scrEachControl_TR._nFinalOutValue - _scrEachControl_TL._nFinalOutValue) * 0.6f, 90f);
			
			// All four wheels get the same torque, (F − B) × 100, so F 10 and B 4 gives 600.
			_colFL.motorTorque = (_scrEachControl_F._nFinalOutValue - _scrEachControl_B._nFinalOutValue) * 100f;
			_colFR.motorTorque = (_scrEachControl_F._nFinalOutValue - _scrEachControl_B._nFinalOutValue) * 100f;
			_colBL.motorTorque = (_scrEachControl_F._nFinalOutValue - _scrEachControl_B._nFinalOutValue) * 100f;
			_colBR.motorTorque = (_scrEachControl_F._nFinalOutValue - _scrEachControl_B._nFinalOutValue) * 100f;



		}else {
			// Steering is zeroed and the models straightened so no angle left over from wheel mode
			// remains.
			_colFL.steerAngle = 0f;
			_colFR.steerAngle = 0f;
			
			_trWheelFL.localEulerAngles = new Vector3(0f, 0f, 90f);
			_trWheelFR.localEulerAngles = new Vector3(0f, 0f, 90f);
			
			// Left and right pairs get separate torque: (LF − LB) × 100 and (RF − RB) × 100.
			// Opposite signs on the two sides turn the car in place.
			_colFL.motorTorque = (_scrEachControl_LF._nFinalOutValue - _scrEachControl_LB._nFinalOutValue) * 100f;
			_colFR.motorTorque = (_scrEachControl_RF._nFinalOutValue - _scrEachControl_RB._nFinalOutValue) * 100f;
			_colBL.motorTorque = (_scrEachControl_LF._nFinalOutValue - _scrEachControl_LB._nFinalOutValue) * 100f;
			_colBR.motorTorque = (_scrEachControl_RF._nFinalOutValue - _scrEachControl_RB._nFinalOutValue) * 100f;
		}
	}
	
	// ***** Some Functions ***** //
	
	public void SetBallGuide() {
		// Flips the flag, then syncs the guide object and both on/off sprites to it.
		_bIsSetBallGuide = !_bIsSetBallGuide;
		
		_goBallGuide.SetActive(_bIsSetBallGuide);
		_sprBallGuideOff.enabled = !_bIsSetBallGuide;
		_sprBallGuideOn.enabled = _bIsSetBallGuide;
	}
	
	public void AutoSetting() {
		//TL
		_scrEachControl_TL._UILblPortName.text = "Roll";
		// Sets each panel's label directly and does not call Unlink first, unlike the Link_
		// methods. Toggle_InputValue is called only when _bIsReverse differs from the wanted
		// state. Here TL must end reversed and TR not, so both read Roll with opposite senses.
		_scrEachControl_TL.Set_Analog(4);
		if(!_scrEachControl_TL._bIsReverse) {
			_scrEachControl_TL.Toggle_InputValue();
		}
		_scrEachControl_TL._bUseDigital = false;
		_scrEachControl_TL.Change_Analog();
		// Analog panels all get the same slider settings (0.55 and 1) and power 2.
		_scrEachControl_TL._UISlUp.value = 0.55f;
		_scrEachControl_TL._UISlDown.value = 1f;
		_scrEachControl_TL._nPower = 2;
		_scrEachControl_TL.Change_Power();
		
		//TR
		_scrEachControl_TR._UILblPortName.text = "Roll";
		_scrEachControl_TR.Set_Analog(4);
		if(_scrEachControl_TR._bIsReverse) {
			_scrEachControl_TR.Toggle_InputValue();
		}
		_scrEachControl_TR._bUseDigital = false;
		_scrEachControl_TR.Change_Analog();
		_scrEachControl_TR._UISlUp.value = 0.55f;
		_scrEachControl_TR._UISlDown.value = 1f;
		_scrEachControl_TR._nPower = 2;
		_scrEachControl_TR.Change_Power();


		// With a joystick, F/B, LF/LB and RF/RB each share one stick axis, and the B, LB and RB
		// panels are reversed so the two panels in a pair answer to opposite sides of the axis.
		if(_RobotConnector._main._UI_IOT._bIsJoystickUse) {
			//F
			_scrEachControl_F._UILblPortName.text = "Right Y";
			_scrEachControl_F.Set_Analog(3);
			if(_scrEachControl_F._bIsReverse) {
				_scrEachControl_F.Toggle_InputValue();
			}
			_scrEachControl_F._bUseDigital = false;
			_scrEachControl_F.Change_Analog();
			_scrEachControl_F._UISlUp.value = 0.55f;
			_scrEachControl_F._UISlDown.value = 1f;
			_scrEachControl_F._nPower = 2;
			_scrEachControl_F.Change_Power();
			
			//B
			_scrEachControl_B._UILblPortName.text = "Right Y";
			_scrEachControl_B.Set_Analog(3);
			if(!_scrEachControl_B._bIsReverse) {
				_scrEachControl_B.Toggle_InputValue();
			}
			_scrEachControl_B._bUseDigital = false;
			_scrEachControl_B.Change_Analog();
			_scrEachControl_B._UISlUp.value = 0.55f;
			_scrEachControl_B._UISlDown.value = 1f;
			_scrEachControl_B._nPower = 2;
			_scrEachControl_B.Change_Power();
			
			//LF
			_scrEachControl_LF._UILblPortName.text = "Left Y";
			_scrEachControl_LF.Set_Analog(1);
			if(_scrEachControl_LF._bIsReverse) {
				_scrEachControl_LF.Toggle_InputValue();
			}
			_scrEachControl_LF._bUseDigital = false;
			_scrEachControl_LF.Change_Analog();
			_scrEachControl_LF._UISlUp.value = 0.55f;
			_scrEachControl_LF._UISlDown.value = 1f;
			_scrEachControl_LF._nPower = 2;
			_scrEachControl_LF.Change_Power();
			
			//RF
			_scrEachControl_RF._UILblPortName.text = "Right Y";
			_scrEachControl_RF.Set_Analog(3);
			if(_scrEachControl_RF._bIsReverse) {
				_scrEachControl_RF.Toggle_InputValue();
			}
			_scrEachControl_RF._bUseDigital = false;
			_scrEachControl_RF.Change_Analog();
			_scrEachControl_RF._UISlUp.value = 0.55f;
			_scrEachControl_RF._UISlDown.value = 1f;
			_scrEachControl_RF._nPower = 2;
			_scrEachControl_RF.Change_Power();
			
			//LB
			_scrEachControl_LB._UILblPortName.text = "Left Y";
			_scrEachControl_LB.Set_Analog(1);
			if(!_scrEachControl_LB._bIsReverse) {
				_scrEachControl_LB.Toggle_InputValue();
			}
			_scrEachControl_LB._bUseDigital = false;
			_scrEachControl_LB.Change_Analog();
			_scrEachControl_LB._UISlUp.value = 0.55f;
			_scrEachControl_LB._UISlDown.value = 1f;
			_scrEachControl_LB._nPower = 2;
			_scrEachControl_LB.Change_Power();
			
			//RB
			_scrEachControl_RB._UILblPortName.text = "Right Y";
			_scrEachControl_RB.Set_Analog(3);
			if(!_scrEachControl_RB._bIsReverse) {
				_scrEachControl_RB.Toggle_InputValue();
			}
			_scrEachControl_RB._bUseDigital = false;
			_scrEachControl_RB.Change_Analog();
			_scrEachControl_RB._UISlUp.value = 0.55f;
			_scrEachControl_RB._UISlDown.value = 1f;
			_scrEachControl_RB._nPower = 2;
			_scrEachControl_RB.Change_Power();
		}else {
			//F
			_scrEachControl_F._UILblPortName.text = "Btn U";
			// Without a joystick, every panel is bound to a button and left unreversed. Sliders
			// are not touched in this branch. F and RF share Btn U, and B and RB share Btn R.
			_scrEachControl_F.Set_Digital(12);
			if(_scrEachControl_F._bIsReverse) {
				_scrEachControl_F.Toggle_InputValue();
			}
			_scrEachControl_F._bUseDigital = true;
			_scrEachControl_F.Change_Digital();
			_scrEachControl_F._nPower = 2;
			_scrEachControl_F.Change_Power();
			
			//B
			_scrEachControl_B._UILblPortName.text = "Btn R";
			_scrEachControl_B.Set_Digital(11);
			if(_scrEachControl_B._bIsReverse) {
				_scrEachControl_B.Toggle_InputValue();
			}
			_scrEachControl_B._bUseDigital = true;
			_scrEachControl_B.Change_Digital();
			_scrEachControl_B._nPower = 2;
			_scrEachControl_B.Change_Power();
			
			//LF
			_scrEachControl_LF._UILblPortName.text = "Btn L";
			_scrEachControl_LF.Set_Digital(10);
			if(_scrEachControl_LF._bIsReverse) {
				_scrEachControl_LF.Toggle_InputValue();
			}
			_scrEachControl_LF._bUseDigital = true;
			_scrEachControl_LF.Change_Digital();
			_scrEachControl_LF._nPower = 2;
			_scrEachControl_LF.Change_Power();
			
			//RF
			_scrEachControl_RF._UILblPortName.text = "Btn U";
			_scrEachControl_RF.Set_Digital(12);
			if(_scrEachControl_RF._bIsReverse) {
				_scrEachControl_RF.Toggle_InputValue();
			}
			_scrEachControl_RF._bUseDigital = true;
			_scrEachControl_RF.Change_Digital();
			_scrEachControl_RF._nPower = 2;
			_scrEachControl_RF.Change_Power();
			
			//LB
			_scrEachControl_LB._UILblPortName.text = "Btn D";
			_scrEachControl_LB.Set_Digital(13);
			if(_scrEachControl_LB._bIsReverse) {
				_scrEachControl_LB.Toggle_InputValue();
			}
			_scrEachControl_LB._bUseDigital = true;
			_scrEachControl_LB.Change_Digital();
			_scrEachControl_LB._nPower = 2;
			_scrEachControl_LB.Change_Power();
			
			//RB
			_scrEachControl_RB._UILblPortName.text = "Btn R";
			_scrEachControl_RB.Set_Digital(11);
			if(_scrEachControl_RB._bIsReverse) {
				_scrEachControl_RB.Toggle_InputValue();
			}
			_scrEachControl_RB._bUseDigital = true;
			_scrEachControl_RB.Change_Digital();
			_scrEachControl_RB._nPower = 2;
			_scrEachControl_RB.Change_Power();
		}
	}
	
	public void AllClear() {
		// Unlinks all eight panels but leaves their labels unchanged.
		_scrEachControl_TL.Unlink();
		_scrEachControl_TR.Unlink();
		_scrEachControl_F.Unlink();
		_scrEachControl_B.Unlink();
		_scrEachControl_LF.Unlink();
		_scrEachControl_RF.Unlink();
		_scrEachControl_LB.Unlink();
		_scrEachControl_RB.Unlink();
	}



	// ***** Convert Functions ***** //

	private int Value_Codron2Joy(int p_Joy) {
		// Values above 100 are read as negative bytes, so 255 becomes −1 and 156 becomes −100. The
		// result is shifted and scaled so −100 gives 0 and 100 gives 1023.
		if(p_Joy > 100) {
			p_Joy -= 256;
		}
		
		return (int)Mathf.Round((p_Joy+100) * 5.115f);
	}
	private int Value_Codrone2RP(int p_RP) {
		// Clamps to ±100 before using the same scaling as the sticks, so any out-of-range angle
		// lands at 0 or 1023.
		if(p_RP > 100) {
			p_RP = 100;
		}else if(p_RP < -100) {
			p_RP = -100;
		}
		return (int)Mathf.Round((p_RP+100) * 5.115f);
	}

	private int Value_Codrone2Yaw(int p_Yaw) {
		// No clamp is applied: −179 gives 0 and 179 gives 1021.
		return (int)Mathf.Round((p_Yaw+179) * 2.852367f);
	}

	private int Value_Codrone2Mic(int p_Mic) {
		// Scales linearly with no clamp: 246 gives 1023.
		return (int)Mathf.Round(p_Mic * 4.1585364f);
	}
}
