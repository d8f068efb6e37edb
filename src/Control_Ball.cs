using UnityEngine;

/// <summary>
/// Reads controller inputs each frame, lets the user route them onto four slots (forward, back,
/// left, right) and, while a run is on, pushes the ball along the world axes by the difference of
/// each slot pair, as the drone is pushed in absolute mode.
/// </summary>
public class Control_Ball : MonoBehaviour
{
	public RobotConnector _RobotConnector;
	public Control_Input _Control_Input;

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

	public Each_Control_Ball _scrEachControl_F;
	public Each_Control_Ball _scrEachControl_B;
	public Each_Control_Ball _scrEachControl_L;
	public Each_Control_Ball _scrEachControl_R;
	public Each_Control_Ball _scrCur_EachControl;

	public Rigidbody _rbBall;

	/// <summary>
	/// How far the ball rolls on: 1 to 3, the higher the less drag.
	/// </summary>
	public int _nBallSlide = 1;
	public UILabel _lblBallSlide;

	public UILabel _lblBufferLevel_Mic;
	public int _nBufferLevel_Mic = 1;
	public int[] _nAnalog1024_Buffer_Mic = new int[1];
	private int _nBufferCounter_Mic;
	public int _nMic_F;

	void Start()
	{
		Show_Slide();
	}

	public void Select_EachControl(Each_Control_Ball p_Scr)
	{
		if (_scrCur_EachControl != null)
			_scrCur_EachControl._UISprSelectMark.enabled = false;

		_scrCur_EachControl = p_Scr;
		_scrCur_EachControl._UISprSelectMark.enabled = true;
	}

	public void Unlink_Port()
	{
		if (_scrCur_EachControl == null)
			return;

		_scrCur_EachControl._UILblPortName.text = "?";
		_scrCur_EachControl.Unlink();
	}

	// Analog sources are pins 0..7, digital buttons 8..13, as Each_Control_Ball reads them.
	public void Link_A_LX()		{ Link("Left X", 0); }
	public void Link_A_LY()		{ Link("Left Y", 1); }
	public void Link_A_RX()		{ Link("Right X", 2); }
	public void Link_A_RY()		{ Link("Right Y", 3); }
	public void Link_A_Roll()	{ Link("Roll", 4); }
	public void Link_A_Pitch()	{ Link("Pitch", 5); }
	public void Link_A_Yaw()	{ Link("Yaw", 6); }
	public void Link_A_Mic()	{ Link("Mic", 7); }
	public void Link_D_Btn_SL()	{ Link("L SBtn", 8); }
	public void Link_D_Btn_SR()	{ Link("R SBtn", 9); }
	public void Link_D_Btn_L()	{ Link("Btn L", 10); }
	public void Link_D_Btn_R()	{ Link("Btn R", 11); }
	public void Link_D_Btn_U()	{ Link("Btn U", 12); }
	public void Link_D_Btn_D()	{ Link("Btn D", 13); }

	void Link(string p_strName, int p_nPin)
	{
		if (_scrCur_EachControl == null)
			return;

		_scrCur_EachControl.Unlink();
		_scrCur_EachControl._UILblPortName.text = p_strName;
		if (p_nPin < 8)
			_scrCur_EachControl.Set_Analog(p_nPin);
		else
			_scrCur_EachControl.Set_Digital(p_nPin);
	}

	void Update()
	{
		Update_InputData();
	}

	void FixedUpdate()
	{
		if (_Control_Input._bIsStart == false)
			return;

		float p_F = (_scrEachControl_F._nFinalOutValue - _scrEachControl_B._nFinalOutValue) * 100f;
		float p_L = (_scrEachControl_L._nFinalOutValue - _scrEachControl_R._nFinalOutValue) * 100f;

		_rbBall.AddForce(Vector3.forward * 0.1f * p_F * Time.fixedDeltaTime);
		_rbBall.AddForce(Vector3.left * 0.1f * p_L * Time.fixedDeltaTime);
	}

	void Update_InputData()
	{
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

		// The mic is the mean of a ring buffer of the last readings.
		_nAnalog1024_Buffer_Mic[_nBufferCounter_Mic] = Value_Codrone2Mic(_RobotConnector._nMic);
		_nBufferCounter_Mic++;
		if (_nBufferCounter_Mic > _nAnalog1024_Buffer_Mic.Length - 1)
			_nBufferCounter_Mic = 0;

		_nMic_F = 0;
		for (int i = 0; i < _nAnalog1024_Buffer_Mic.Length; i++)
			_nMic_F += _nAnalog1024_Buffer_Mic[i];

		_nMic = (int)((float)_nMic_F / (float)_nAnalog1024_Buffer_Mic.Length);
	}

	/// <summary>
	/// Cycles the mic smoothing level 1 -> 2 -> 3 -> 1; the buffer holds level cubed plus one
	/// readings.
	/// </summary>
	public void Change_MicBuffer()
	{
		if (_nBufferLevel_Mic == 1)
			_nBufferLevel_Mic = 2;
		else if (_nBufferLevel_Mic == 2)
			_nBufferLevel_Mic = 3;
		else if (_nBufferLevel_Mic == 3)
			_nBufferLevel_Mic = 1;

		_lblBufferLevel_Mic.text = _nBufferLevel_Mic.ToString();
		_nAnalog1024_Buffer_Mic = new int[(_nBufferLevel_Mic * _nBufferLevel_Mic * _nBufferLevel_Mic) + 1];
		_nBufferCounter_Mic = 0;
	}

	/// <summary>
	/// Cycles the slide level down, 3 -> 2 -> 1 -> 3; the loader sets the level above the saved one
	/// before calling this.
	/// </summary>
	public void ChangeSlide()
	{
		if (_nBallSlide == 3)
			_nBallSlide = 2;
		else if (_nBallSlide == 2)
			_nBallSlide = 1;
		else if (_nBallSlide == 1)
			_nBallSlide = 3;

		Show_Slide();
	}

	void Show_Slide()
	{
		_lblBallSlide.text = _nBallSlide.ToString();
		_rbBall.drag = (4 - _nBallSlide) * 0.5f;
	}

	//=================================================== CHARGE TO OFFICIAL OPTION
	/// <summary>
	/// Joystick: the right stick, Y for forward/back and X for left/right. Motion: pitch and roll.
	/// Each pair gets opposite reverse states so the two slots answer opposite halves of the input.
	/// </summary>
	public void AutoSetting()
	{
		if (_RobotConnector._main._UI_IOT._bIsJoystickUse)
		{
			Set_Auto(_scrEachControl_F, "Right Y", 3, false);
			Set_Auto(_scrEachControl_B, "Right Y", 3, true);
			Set_Auto(_scrEachControl_L, "Right X", 2, true);
			Set_Auto(_scrEachControl_R, "Right X", 2, false);
		}
		else
		{
			Set_Auto(_scrEachControl_F, "Pitch", 5, true);
			Set_Auto(_scrEachControl_B, "Pitch", 5, false);
			Set_Auto(_scrEachControl_L, "Roll", 4, true);
			Set_Auto(_scrEachControl_R, "Roll", 4, false);
		}
	}

	void Set_Auto(Each_Control_Ball p_Scr, string p_strName, int p_nPin, bool p_bReverse)
	{
		p_Scr._UILblPortName.text = p_strName;
		p_Scr.Set_Analog(p_nPin);
		if (p_Scr._bIsReverse != p_bReverse)
			p_Scr.Toggle_InputValue();
		p_Scr._bUseDigital = false;
		p_Scr.Change_Analog();
		p_Scr._UISlUp.value = 0.55f;
		p_Scr._UISlDown.value = 1f;
		// Change_Power steps it once, so this ends at power 3.
		p_Scr._nPower = 2;
		p_Scr.Change_Power();
	}

	public void AllClear()
	{
		_scrEachControl_F.Unlink();
		_scrEachControl_B.Unlink();
		_scrEachControl_L.Unlink();
		_scrEachControl_R.Unlink();
	}

	//=================================================== CHANGE VALUE SET
	int Value_Codron2Joy(int p_Joy)
	{
		// Raw stick bytes above 100 are negative in two's complement; -100..100 maps onto 0..1023.
		if (p_Joy > 100)
			p_Joy = p_Joy - 256;

		return (int)Mathf.Round((p_Joy + 100) * 5.115f);
	}

	int Value_Codrone2RP(int p_RP)
	{
		if (p_RP > 100)
			p_RP = 100;
		else if (p_RP < -100)
			p_RP = -100;

		return (int)Mathf.Round((p_RP + 100) * 5.115f);
	}

	int Value_Codrone2Yaw(int p_Yaw)
	{
		return (int)Mathf.Round((p_Yaw + 179) * 2.852367f);
	}

	int Value_Codrone2Mic(int p_Mic)
	{
		return (int)Mathf.Round(p_Mic * 4.1585364f);
	}
}
