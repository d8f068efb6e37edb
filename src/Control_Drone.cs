/*
 * Reads raw stick, motion, button and mic values from a RobotConnector each frame and rescales
 * them to roughly 0..1023. It then flies a physics drone from the outputs of eight
 * Each_Control_Drone mappings, taken in opposing pairs. Update refreshes input, firing and wind in
 * that order, and FixedUpdate turns the paired outputs into force, torque and a smoothed visual
 * tilt. UI callbacks bind the mapping chosen by Select_EachControl to an input source, where
 * indices 0–7 are analog and 8–13 are digital. Other callbacks cycle the bullet count, fire
 * interval, mic smoothing and control mode. Physics, wind and the final firing steps wait for
 * _Control_Input._bIsStart.
 */
using UnityEngine;

public class Control_Drone : MonoBehaviour {
	
	public RobotConnector		_RobotConnector;
	
	public Control_Input		_Control_Input;
	
	/// <summary>
	/// Stick axes after Value_Codron2Joy, in the range 0..1023.
	/// </summary>
	public int					_nLX;
	public int					_nLY;
	public int					_nRX;
	public int					_nRY;
	
	public bool					_bLB;
	public bool					_bRB;
	
	/// <summary>
	/// Roll and pitch are clamped and rescaled to 0..1023; yaw is rescaled by Value_Codrone2Yaw.
	/// </summary>
	public int					_nMotion_angleRoll;
	public int					_nMotion_anglePitch;
	public int					_nMotion_angleYaw;
	
	public bool					_bBtn_U;
	public bool					_bBtn_D;
	public bool					_bBtn_L;
	public bool					_bBtn_R;
	/// <summary>
	/// Moving average of the last buffer-length mic samples, recomputed every frame in
	/// Update_InputData.
	/// </summary>
	public int					_nMic;

	public Each_Control_Drone	_scrEachControl_U;
	public Each_Control_Drone	_scrEachControl_D;
	public Each_Control_Drone	_scrEachControl_TL;
	public Each_Control_Drone	_scrEachControl_TR;
	public Each_Control_Drone	_scrEachControl_F;
	public Each_Control_Drone	_scrEachControl_B;
	public Each_Control_Drone	_scrEachControl_L;
	public Each_Control_Drone	_scrEachControl_R;
	
	public Each_Control_Drone	_scrEachControl_Cannon;
	
	/// <summary>
	/// Mapping that the Link_* and Unlink_Port callbacks act on; it stays null until
	/// Select_EachControl runs, and those callbacks do nothing until then.
	/// </summary>
	public Each_Control_Drone	_scrCur_EachControl;
	
	public Rigidbody			_rbDrone;
	public Transform			_trDrone;
	public Transform			_trUp;
	public Transform			_trLeft;
	public Transform			_trForward;
	
	/// <summary>
	/// Offsets from the drone to its marker children, refreshed each physics step; their length is
	/// the marker distance, so they are not unit vectors.
	/// </summary>
	public Vector3				_v3Drone_Up;
	public Vector3				_v3Drone_Left;
	public Vector3				_v3Drone_Forward;
	
	public float				_fForceU;
	public float				_fSpinY;
	public float				_fForceL;
	public float				_fForceF;
	public float				_fForceL_A;
	public float				_fForceF_A;
	
	public UILabel				_UILblModeNum;
	/// <summary>
	/// True means stick forces act along world axes; false means they act along the drone's own
	/// axes.
	/// </summary>
	public bool					_bIsAbsolute = true;
	
	public bool					_bIsCannonUI;
	public bool					_bIsSetCannon;
	public GameObject			_goCannon;
	public UISprite				_sprCannonOff;
	public UISprite				_sprCannonOn;
	
	public Transform			_trGrpInputDroneControl;
	public Transform			_trGrpInputCannon;
	
	public GameObject			_goBullet;
	public Transform			_trBulletPos;
	public Transform			_trRecoil;
	public Transform			_trCam;
	public int					_nBulletMax;
	/// <summary>
	/// Shots left; it is only decremented when _nBulletMax is above zero.
	/// </summary>
	public int					_nCurBulletNum;
	public UILabel				_lblBulletNumBtn;
	public UISprite				_sprInfinity;
	public UISprite				_sprOneShot;
	public UISprite				_sprAutoShot;
	/// <summary>
	/// In one-shot mode _bIsOnTrigger latches after a shot until the cannon output returns to zero.
	/// </summary>
	public bool					_bIsOneShot = true;
	public bool					_bIsOnTrigger;
	/// <summary>
	/// Minimum gap between shots in tenths of a second, so 3 means 0.3 s.
	/// </summary>
	public int					_nBulletInterval = 10;
	public UILabel				_lblBulletInterval;
	/// <summary>
	/// Seconds since the last shot, compared against _nBulletInterval * 0.1.
	/// </summary>
	public float				_fCurInterval;
	
	public Transform			_trCaseDroneTail3;
	
	public float				_fAngFB;
	/// <summary>
	/// The _fCur* angles chase _fAngFB and _fAngLR smoothly in FixedUpdate_AddForce.
	/// </summary>
	public float				_fCurAngFB;
	
	public float				_fAngLR;
	public float				_fCurAngLR;
	
	public Transform			_trDroneInnerAbsolute;
	public Transform			_trDroneInner;
	
	/// <summary>
	/// Length of the current gust and the time elapsed in it; both start at 0, so the first
	/// Update_Wind after start rolls a gust at once.
	/// </summary>
	public float				_fWindTime;
	public float				_fCurWindTime;
	public float				_fWindPower;
	public float				_fWindPowerControl;
	
	public Vector3				_v3WindDir = new Vector3();
	public Vector3				_v3WindPower = new Vector3();
	
	public UILabel				_lblBufferLevel_Mic;
	public int					_nBufferLevel_Mic = 1;
	/// <summary>
	/// Ring buffer of rescaled mic samples; its length sets how many frames are averaged.
	/// </summary>
	public int[]				_nAnalog1024_Buffer_Mic = new int[1];
	private int					_nBufferCounter_Mic;
	public int 					_nMic_F;
	
	// Use this for initialization
	void Start () {
	
		// Parks the cannon input panel 1000 units up so the drone-control panel shows first;
		// ToggleCannonUI swaps the two offsets.
		_trGrpInputCannon.localPosition = new Vector3(0, 1000, 0);
	}
	
	/// <summary>
	/// Moves the selection mark from the previous mapping to p_Scr.
	/// </summary>
	public void Select_EachControl (Each_Control_Drone p_Scr)
	{
		if(_scrCur_EachControl != null)
		{
			_scrCur_EachControl._UISprSelectMark.enabled = false;
		}
		
		_scrCur_EachControl = p_Scr;
		_scrCur_EachControl._UISprSelectMark.enabled = true;
	}
	
	/// <summary>
	/// Clears the selected mapping's link and shows "?" as its source.
	/// </summary>
	public void Unlink_Port()
	{
		if(_scrCur_EachControl == null)
			return;
			
		_scrCur_EachControl._UILblPortName.text = "?";
		
		_scrCur_EachControl.Unlink();
	}
	
	/// <summary>
	/// Every Link_* method follows the same order: unlink the old source, relabel, then bind the
	/// new index, so a mapping never holds two sources.
	/// </summary>
	public void Link_A_LX()
	{
		if(_scrCur_EachControl == null)
			return;
			
		_scrCur_EachControl.Unlink();
		
		_scrCur_EachControl._UILblPortName.text = "Left X";
		_scrCur_EachControl.Set_Analog(0);
	}
	
	public void Link_A_LY()
	{
		if(_scrCur_EachControl == null)
			return;
			
		_scrCur_EachControl.Unlink();
		
		_scrCur_EachControl._UILblPortName.text = "Left Y";
		_scrCur_EachControl.Set_Analog(1);
	}
	
	public void Link_A_RX()
	{
		if(_scrCur_EachControl == null)
			return;
			
		_scrCur_EachControl.Unlink();
		
		_scrCur_EachControl._UILblPortName.text = "Right X";
		_scrCur_EachControl.Set_Analog(2);
	}
	
	public void Link_A_RY()
	{
		if(_scrCur_EachControl == null)
			return;
			
		_scrCur_EachControl.Unlink();
		
		_scrCur_EachControl._UILblPortName.text = "Right Y";
		_scrCur_EachControl.Set_Analog(3);
	}
	
	public void Link_A_Roll()
	{
		if(_scrCur_EachControl == null)
			return;
			
		_scrCur_EachControl.Unlink();
		
		_scrCur_EachControl._UILblPortName.text = "Roll";
		_scrCur_EachControl.Set_Analog(4);
	}
	
	public void Link_A_Pitch()
	{
		if(_scrCur_EachControl == null)
			return;
			
		_scrCur_EachControl.Unlink();
		
		_scrCur_EachControl._UILblPortName.text = "Pitch";
		_scrCur_EachControl.Set_Analog(5);
	}
	
	public void Link_A_Yaw()
	{
		if(_scrCur_EachControl == null)
			return;
			
		_scrCur_EachControl.Unlink();
		
		_scrCur_EachControl._UILblPortName.text = "Yaw";
		_scrCur_EachControl.Set_Analog(6);
	}
	
	public void Link_A_Mic()
	{
		if(_scrCur_EachControl == null)
			return;
			
		_scrCur_EachControl.Unlink();
		
		_scrCur_EachControl._UILblPortName.text = "Mic";
		_scrCur_EachControl.Set_Analog(7);
	}

	/// <summary>
	/// Digital sources use indices 8–13 through Set_Digital, while the analog ones above use 0–7
	/// through Set_Analog.
	/// </summary>
	public void Link_D_Btn_SL()
	{
		if(_scrCur_EachControl == null)
			return;
			
		_scrCur_EachControl.Unlink();
		
		_scrCur_EachControl._UILblPortName.text = "L SBtn";
		_scrCur_EachControl.Set_Digital(8);
	}

	public void Link_D_Btn_SR()
	{
		if(_scrCur_EachControl == null)
			return;
			
		_scrCur_EachControl.Unlink();
		
		_scrCur_EachControl._UILblPortName.text = "R SBtn";
		_scrCur_EachControl.Set_Digital(9);
	}
	
	public void Link_D_Btn_L()
	{
		if(_scrCur_EachControl == null)
			return;
			
		_scrCur_EachControl.Unlink();
		
		_scrCur_EachControl._UILblPortName.text = "Btn L";
		_scrCur_EachControl.Set_Digital(10);
	}
	
	public void Link_D_Btn_R()
	{
		if(_scrCur_EachControl == null)
			return;
			
		_scrCur_EachControl.Unlink();
		
		_scrCur_EachControl._UILblPortName.text = "Btn R";
		_scrCur_EachControl.Set_Digital(11);
	}
	
	public void Link_D_Btn_U()
	{
		if(_scrCur_EachControl == null)
			return;
			
		_scrCur_EachControl.Unlink();
		
		_scrCur_EachControl._UILblPortName.text = "Btn U";
		_scrCur_EachControl.Set_Digital(12);
	}
	
	public void Link_D_Btn_D()
	{
		if(_scrCur_EachControl == null)
			return;
			
		_scrCur_EachControl.Unlink();
		
		_scrCur_EachControl._UILblPortName.text = "Btn D";
		_scrCur_EachControl.Set_Digital(13);
	}
	
	/// <summary>
	/// Flips the mode; the label reads "3" for absolute and "1" for relative.
	/// </summary>
	public void ChangeControlType()
	{
		_bIsAbsolute = !_bIsAbsolute;
	
		if(_bIsAbsolute)
			_UILblModeNum.text = "3";
		else
			_UILblModeNum.text = "1";
	}
	
	// Update is called once per frame
	void Update () {
		
		// Input is read before firing, so Update_Fire sees this frame's values.
		Update_InputData();
		
		Update_Fire();
		
		Update_Wind();
	}
	
	void LateUpdate ()
	{
		if(_Control_Input._bIsStart == false)
			return;
		
		// Runs after the frame's physics and animation and zeroes the tail part's world rotation,
		// so it stays level however the drone turns.
		_trCaseDroneTail3.eulerAngles= Vector3.zero;
	}
	
	void FixedUpdate ()
	{
		// No forces, not even wind, are applied before the game starts.
		if(_Control_Input._bIsStart == false)
			return;
		
		FixedUpdate_AddForce();
	}
	
	// ===========================================================
	void Update_InputData()
	{
		// Each raw axis is turned into a signed value and then mapped to 0..1023.
		_nLX				= Value_Codron2Joy( _RobotConnector._LX );
		_nLY				= Value_Codron2Joy( _RobotConnector._LY );
		_nRX				= Value_Codron2Joy( _RobotConnector._RX );
		_nRY				= Value_Codron2Joy( _RobotConnector._RY );

		_bLB				= _RobotConnector._bLB;
		_bRB				= _RobotConnector._bRB;
		
		_nMotion_angleRoll 		= Value_Codrone2RP( _RobotConnector._nMotion_angleRoll );
		_nMotion_anglePitch 	= Value_Codrone2RP( _RobotConnector._nMotion_anglePitch );
		_nMotion_angleYaw 		= Value_Codrone2Yaw( _RobotConnector._nMotion_angleYaw );

		_bBtn_U				= _RobotConnector._bBtn_U;
		_bBtn_D				= _RobotConnector._bBtn_D;
		_bBtn_L				= _RobotConnector._bBtn_L;
		_bBtn_R				= _RobotConnector._bBtn_R;
		
		// Writes the newest sample into the slot after the previous one and wraps to 0 past the
		// end, so the buffer always holds the latest Length samples.
		_nAnalog1024_Buffer_Mic[ _nBufferCounter_Mic ]	= Value_Codrone2Mic( _RobotConnector._nMic ); 
		
		_nBufferCounter_Mic++;
		if( _nBufferCounter_Mic > _nAnalog1024_Buffer_Mic.Length - 1 )
			_nBufferCounter_Mic = 0;
		
		// Sums the whole buffer and divides by its length, truncating. Example: with samples 400,
		// 410 and 0 the result is 810 / 3 = 270. Right after a resize the empty slots are zero, so
		// the average starts low and climbs over Length frames.
		_nMic_F = 0;
		for( int i=0; i<_nAnalog1024_Buffer_Mic.Length; i++ )
		{
			_nMic_F += _nAnalog1024_Buffer_Mic[ i ];
		}
		
		_nMic = (int) ( _nMic_F / (float) _nAnalog1024_Buffer_Mic.Length );
	}
	
	/// <summary>
	/// Cycles the level 1→2→3→1; any other level is left unchanged.
	/// </summary>
	public void Change_MicBuffer()
	{
		if(_nBufferLevel_Mic == 1)
			_nBufferLevel_Mic = 2;
		else if(_nBufferLevel_Mic == 2)
			_nBufferLevel_Mic = 3;
		else if(_nBufferLevel_Mic == 3)
			_nBufferLevel_Mic = 1;
		
		_lblBufferLevel_Mic.text = _nBufferLevel_Mic.ToString();
		
		// The length is level³ + 1, giving 2, 9 or 28 samples. The new array is all zeros and the
		// counter restarts at 0, so Update_InputData never writes past the end.
		_nAnalog1024_Buffer_Mic = new int[ (_nBufferLevel_Mic * _nBufferLevel_Mic * _nBufferLevel_Mic) + 1 ];
		_nBufferCounter_Mic = 0;
	}
	
	// ===========================================================
	void FixedUpdate_AddForce()
	{
		// The drone's axes are taken from its child markers, so they follow the drone's rotation.
		_v3Drone_Up = _trUp.position - _trDrone.position;
		_v3Drone_Left = _trLeft.position - _trDrone.position;
		_v3Drone_Forward = _trForward.position - _trDrone.position;
		
		// Each output is the difference of two opposing mappings, so equal outputs cancel. Lift,
		// forward and side are scaled by 100 and spin by only 0.5.
		float p_Up = (_scrEachControl_U._nFinalOutValue - _scrEachControl_D._nFinalOutValue) * 100f;
		float p_Spin = (_scrEachControl_TR._nFinalOutValue - _scrEachControl_TL._nFinalOutValue) * 0.5f;
		float p_F = (_scrEachControl_F._nFinalOutValue - _scrEachControl_B._nFinalOutValue) * 100f;
		float p_L = (_scrEachControl_L._nFinalOutValue - _scrEachControl_R._nFinalOutValue) * 100f;
		
		_rbDrone.AddForce(	_v3Drone_Up	* p_Up * Time.fixedDeltaTime);
		_rbDrone.AddTorque(	_trDrone.up * p_Spin * Time.fixedDeltaTime);
	
		// The target tilt is proportional to the forward and side inputs. Example: if F − B = 100,
		// then p_F = 10000 and the tilt is 20.
		_fAngFB = p_F * 0.002f;
		_fAngLR = p_L * 0.002f;
		
		// Moves the tilt a fraction of the way toward its target on each step. At a 0.02 s fixed
		// step that is 20% of the remaining gap, so the tilt eases in rather than snapping.
		_fCurAngFB = _fCurAngFB + ( (_fAngFB - _fCurAngFB) * Time.fixedDeltaTime * 10 );
		_fCurAngLR = _fCurAngLR + ( (_fAngLR - _fCurAngLR) * Time.fixedDeltaTime * 10 );
		
		if(_bIsAbsolute)
		{
			// In absolute mode forward and side push along world axes at one tenth of the scale.
			// The outer inner transform cancels the drone's yaw so the tilt shows in world terms,
			// and the inner transform reapplies the yaw.
			_rbDrone.AddForce( Vector3.forward	* 0.1f * p_F * Time.fixedDeltaTime);
			_rbDrone.AddForce( Vector3.left		* 0.1f * p_L * Time.fixedDeltaTime);
			
			_trDroneInnerAbsolute.localEulerAngles = new Vector3(_fCurAngFB, -_trDrone.localEulerAngles.y, _fCurAngLR);
			_trDroneInner.localEulerAngles = new Vector3(0, _trDrone.localEulerAngles.y, 0);
		}
		else
		{
			// In relative mode the push follows the drone's own forward and left markers, and the
			// tilt is shown in the drone's local frame.
			_rbDrone.AddForce(	_v3Drone_Forward	* p_F * Time.fixedDeltaTime);
			_rbDrone.AddForce(	_v3Drone_Left		* p_L * Time.fixedDeltaTime);
			
			_trDroneInnerAbsolute.localEulerAngles = new Vector3(0, 0, 0);
			_trDroneInner.localEulerAngles = new Vector3(_fCurAngFB, 0, _fCurAngLR);
		}
		
		// Wind is added as a plain force each step and is not multiplied by fixedDeltaTime.
		_rbDrone.AddForce(_v3WindPower);
	}
	
	public void Update_Wind()
	{
		if(_Control_Input._bIsStart == false)
			return;
		
		// When a gust ends, a new one is rolled: strength 0..0.5, length 10..40 s, and a random
		// unit direction.
		if(_fCurWindTime >= _fWindTime)
		{
			_fWindPower = Random.Range(0f, 0.5f);
			_fWindTime = Random.Range(10f, 40f);
			_fCurWindTime = 0;
			
			_v3WindDir = new Vector3( Random.Range(-1f, 1f), Random.Range(-1f, 1f), Random.Range(-1f, 1f) );
			_v3WindDir = _v3WindDir.normalized;
		}
		
		_fCurWindTime += Time.deltaTime;
		
		// The envelope rises from 0 to 1 over the first 5 s, holds at 1, and falls to 0 over the
		// last 5 s. Example: with a 20 s gust at 17 s, (20 − 17) × 0.2 = 0.6.
		if(_fCurWindTime < 5f)
			_fWindPowerControl = _fCurWindTime * 0.2f;
		else if(_fCurWindTime > (_fWindTime - 5f) )
			_fWindPowerControl = (_fWindTime - _fCurWindTime) * 0.2f;
		else
			_fWindPowerControl = 1f;
		
		_v3WindPower = _v3WindDir * _fWindPower * _fWindPowerControl;
	}
	
	/// <summary>
	/// Shows one of the two input panels by moving the other 1000 units up, and swaps the on and
	/// off cannon sprites to match.
	/// </summary>
	public void ToggleCannonUI()
	{
		_bIsCannonUI = !_bIsCannonUI;
		
		_sprCannonOff.enabled = ! _bIsCannonUI;
		_sprCannonOn.enabled = _bIsCannonUI;
		
		if(_bIsCannonUI == true)
		{
			_trGrpInputDroneControl.localPosition = new Vector3(0, 1000, 0);
			_trGrpInputCannon.localPosition = new Vector3(0, 0, 0);
		}
		else
		{
			_trGrpInputDroneControl.localPosition = new Vector3(0, 0, 0);
			_trGrpInputCannon.localPosition = new Vector3(0, 1000, 0);
		}
	}
	
	/// <summary>
	/// The cannon object and firing readiness both follow whether the cannon mapping currently has
	/// an input bound.
	/// </summary>
	public void SetCannon()
	{
		_goCannon.SetActive(_scrEachControl_Cannon._bIsInput);
		_bIsSetCannon = _scrEachControl_Cannon._bIsInput;
	}
		
	public void SetBulletMax()
	{
		// Cycles 0,1,2,3,4,5,10,20,30,40,50,100,…,500 and back to 0, where 0 means unlimited; a
		// value outside the list is left unchanged.
		switch(_nBulletMax)
		{
			case 0:
				_nBulletMax = 1;
				break;
			case 1:
				_nBulletMax = 2;
				break;
			case 2:
				_nBulletMax = 3;
				break;
			case 3:
				_nBulletMax = 4;
				break;
			case 4:
				_nBulletMax = 5;
				break;
			case 5:
				_nBulletMax = 10;
				break;
			case 10:
				_nBulletMax = 20;
				break;
			case 20:
				_nBulletMax = 30;
				break;
			case 30:
				_nBulletMax = 40;
				break;
			case 40:
				_nBulletMax = 50;
				break;
			case 50:
				_nBulletMax = 100;
				break;
			case 100:
				_nBulletMax = 200;
				break;
			case 200:
				_nBulletMax = 300;
				break;
			case 300:
				_nBulletMax = 400;
				break;
			case 400:
				_nBulletMax = 500;
				break;
			case 500:
				_nBulletMax = 0;
				break;
		}
		
		SetBulletMax_NextStep();
	}
		 
	/// <summary>
	/// ReloadBullet returns early when the max is 0 or the game state is 0, so the count is also
	/// set here directly. Only a reload that actually happens sends the hit event.
	/// </summary>
	public void SetBulletMax_NextStep()
	{
		ReloadBullet();
		_nCurBulletNum = _nBulletMax;
		ShowBullets();
		
		if(_nBulletMax == 0)
		{
			_lblBulletNumBtn.text = string.Empty;
			_sprInfinity.enabled = true;
		}
		else
		{
			_lblBulletNumBtn.text = _nBulletMax.ToString();
			_sprInfinity.enabled = false;
		}
	}
	
	public void ChangeShotMode()
	{
		_bIsOneShot = ! _bIsOneShot;
		
		_sprOneShot.enabled = _bIsOneShot;
		_sprAutoShot.enabled = !_bIsOneShot;
		
		_bIsOnTrigger = false;
	}
	
	/// <summary>
	/// Steps 10 down to 1 and then wraps to 9, so 10 is reached only as the starting value.
	/// </summary>
	public void ChangeInterval()
	{
		switch(_nBulletInterval)
		{
			case 10:
				_nBulletInterval = 9;
				break;
			case 9:
				_nBulletInterval = 8;
				break;
			case 8:
				_nBulletInterval = 7;
				break;
			case 7:
				_nBulletInterval = 6;
				break;
			case 6:
				_nBulletInterval = 5;
				break;
			case 5:
				_nBulletInterval = 4;
				break;
			case 4:
				_nBulletInterval = 3;
				break;
			case 3:
				_nBulletInterval = 2;
				break;
			case 2:
				_nBulletInterval = 1;
				break;
			case 1:
				_nBulletInterval = 9;
				break;
		}
		
		ChangeInterval_NextStep();
	}
	
	public void ChangeInterval_NextStep()
	{
		_lblBulletInterval.text = _nBulletInterval.ToString();
	}
	
	public void Update_Fire()
	{
		// The interval timer runs and the one-shot latch can release before the game starts, so
		// the first shot is not held back by a stale interval.
		if(_Control_Input._bIsDrone == false)
			return;
		
		_fCurInterval = _fCurInterval + Time.deltaTime;
			
		if(_bIsOneShot == true)
		{
			if(_scrEachControl_Cannon._nFinalOutValue == 0)
			{
				 _bIsOnTrigger = false;
			}
		}
		
		if(_Control_Input._bIsStart == false)
			return;
		
		// Each check in turn: cannon bound, latch clear, interval elapsed, trigger pressed.
		if(_scrEachControl_Cannon._bIsInput == false)
			return;

		if(_bIsOnTrigger == true)
			return;
		
		if(_fCurInterval < _nBulletInterval * 0.1f)
			return;
		
		if(_scrEachControl_Cannon._nFinalOutValue == 0)
			return;
		
		// == > fire!
		_bIsOnTrigger = true;
		_fCurInterval = 0f;
		
		// In auto mode the latch is cleared at once, so a held trigger fires every interval.
		if(_bIsOneShot == false)
		{
			_bIsOnTrigger = false;
		}
		
		// With a max of 0 the ammo check is skipped, so firing is unlimited.
		if(_nBulletMax > 0)
		{
			if(_nCurBulletNum <= 0)
				return;
		
			_nCurBulletNum --;
			ShowBullets();
		}

		// The bullet copies the muzzle's pose, is parented next to the drone, and then has its
		// scale reset to one after reparenting.
		GameObject p_Bullet = (GameObject)GameObject.Instantiate(_goBullet);
		p_Bullet.transform.position = _trBulletPos.position;
		p_Bullet.transform.eulerAngles = _trBulletPos.eulerAngles;
		p_Bullet.transform.parent = _trDrone.parent;
		p_Bullet.transform.localScale = Vector3.one;

		Each_Bullet p_scrBullet = p_Bullet.GetComponent<Each_Bullet>();
		if(p_scrBullet != null)
		{
			p_scrBullet._Control_Input = _Control_Input;
			p_scrBullet._LookTarget = _trCam;
		}
		
		Rigidbody p_Rig = p_Bullet.GetComponent<Rigidbody>();
		if(p_Rig != null)
		{
			// Launches the bullet along its own forward axis, which it took from the muzzle.
			p_Rig.AddRelativeForce(Vector3.forward * 5000);
		}
		
		// The drone gets a kick along the offset from _trRecoil to _trBulletPos, scaled by 300.
		_rbDrone.AddForce( (_trBulletPos.position - _trRecoil.position) * 300);
		
		_RobotConnector.Send_Evevt_Fire();
	} 
	
	/// <summary>
	/// Refills only when the magazine is limited and the game state is not 0.
	/// </summary>
	public void ReloadBullet()
	{
		if(_nBulletMax == 0)
			return;
			
		if(_Control_Input._nCurGameState == 0)
			return;
			
		_nCurBulletNum = _nBulletMax;
		ShowBullets();
		
		_RobotConnector.Send_Evevt_Hit();
	}
	
	public void ShowBullets()
	{
		_Control_Input._lblBulletNum.text = _nCurBulletNum.ToString();
	}
	// ===========================================================
	public void AutoSetting()
	{
		// Joystick layout: each opposing pair shares one stick axis, with exactly one side
		// reversed, so each direction of the stick drives one side. Each reverse flag is toggled
		// only when it differs from the wanted state, so the result does not depend on earlier
		// settings.
		if(_RobotConnector._main._UI_IOT._bIsJoystickUse == true)
		{
			// Jostick setting
			// U
			_scrEachControl_U._UILblPortName.text = "Left Y";
			_scrEachControl_U.Set_Analog( 1 );
			if(_scrEachControl_U._bIsReverse == true)
				_scrEachControl_U.Toggle_InputValue();
			_scrEachControl_U._bUseDigital = false;
			_scrEachControl_U.Change_Analog();
			_scrEachControl_U._UISlUp.value = 0.55f;
			_scrEachControl_U._UISlDown.value = 1f;
			_scrEachControl_U._nPower = 2;
			_scrEachControl_U.Change_Power();
			// D
			_scrEachControl_D._UILblPortName.text = "Left Y";
			_scrEachControl_D.Set_Analog( 1 );
			if(_scrEachControl_D._bIsReverse == false)
				_scrEachControl_D.Toggle_InputValue();
			_scrEachControl_D._bUseDigital = false;
			_scrEachControl_D.Change_Analog();
			_scrEachControl_D._UISlUp.value = 0.55f;
			_scrEachControl_D._UISlDown.value = 1f;
			_scrEachControl_D._nPower = 2;
			_scrEachControl_D.Change_Power();
			// TL
			_scrEachControl_TL._UILblPortName.text = "Left X";
			_scrEachControl_TL.Set_Analog( 0 );
			if(_scrEachControl_TL._bIsReverse == false)
				_scrEachControl_TL.Toggle_InputValue();
			_scrEachControl_TL._bUseDigital = false;
			_scrEachControl_TL.Change_Analog();
			_scrEachControl_TL._UISlUp.value = 0.55f;
			_scrEachControl_TL._UISlDown.value = 1f;
			_scrEachControl_TL._nPower = 2;
			_scrEachControl_TL.Change_Power();
			// TR
			_scrEachControl_TR._UILblPortName.text = "Left X";
			_scrEachControl_TR.Set_Analog( 0 );
			if(_scrEachControl_TR._bIsReverse == true)
				_scrEachControl_TR.Toggle_InputValue();
			_scrEachControl_TR._bUseDigital = false;
			_scrEachControl_TR.Change_Analog();
			_scrEachControl_TR._UISlUp.value = 0.55f;
			_scrEachControl_TR._UISlDown.value = 1f;
			_scrEachControl_TR._nPower = 2;
			_scrEachControl_TR.Change_Power();
			// F
			_scrEachControl_F._UILblPortName.text = "Right Y";
			_scrEachControl_F.Set_Analog( 3 );
			if(_scrEachControl_F._bIsReverse == true)
				_scrEachControl_F.Toggle_InputValue();
			_scrEachControl_F._bUseDigital = false;
			_scrEachControl_F.Change_Analog();
			_scrEachControl_F._UISlUp.value = 0.55f;
			_scrEachControl_F._UISlDown.value = 1f;
			_scrEachControl_F._nPower = 2;
			_scrEachControl_F.Change_Power();
			// B
			_scrEachControl_B._UILblPortName.text = "Right Y";
			_scrEachControl_B.Set_Analog( 3 );
			if(_scrEachControl_B._bIsReverse == false)
				_scrEachControl_B.Toggle_InputValue();
			_scrEachControl_B._bUseDigital = false;
			_scrEachControl_B.Change_Analog();
			_scrEachControl_B._UISlUp.value = 0.55f;
			_scrEachControl_B._UISlDown.value = 1f;
			_scrEachControl_B._nPower = 2;
			_scrEachControl_B.Change_Power();
			// L
			_scrEachControl_L._UILblPortName.text = "Right X";
			_scrEachControl_L.Set_Analog( 2 );
			if(_scrEachControl_L._bIsReverse == false)
				_scrEachControl_L.Toggle_InputValue();
			_scrEachControl_L._bUseDigital = false;
			_scrEachControl_L.Change_Analog();
			_scrEachControl_L._UISlUp.value = 0.55f;
			_scrEachControl_L._UISlDown.value = 1f;
			_scrEachControl_L._nPower = 2;
			_scrEachControl_L.Change_Power();
			// R
			_scrEachControl_R._UILblPortName.text = "Right X";
			_scrEachControl_R.Set_Analog( 2 );
			if(_scrEachControl_R._bIsReverse == true)
				_scrEachControl_R.Toggle_InputValue();
			_scrEachControl_R._bUseDigital = false;
			_scrEachControl_R.Change_Analog();
			_scrEachControl_R._UISlUp.value = 0.55f;
			_scrEachControl_R._UISlDown.value = 1f;
			_scrEachControl_R._nPower = 2;
			_scrEachControl_R.Change_Power();
		}
		else
		{
			// Keypad setting
			// U
			_scrEachControl_U._UILblPortName.text = "Btn U";
			_scrEachControl_U.Set_Digital( 12 );
			if(_scrEachControl_U._bIsReverse == true)
				_scrEachControl_U.Toggle_InputValue();
			_scrEachControl_U._bUseDigital = true;
			_scrEachControl_U.Change_Digital();
			_scrEachControl_U._nPower = 2;
			_scrEachControl_U.Change_Power();
			// D
			_scrEachControl_D._UILblPortName.text = "Btn D";
			_scrEachControl_D.Set_Digital( 13 );
			if(_scrEachControl_D._bIsReverse == true)
				_scrEachControl_D.Toggle_InputValue();
			_scrEachControl_D._bUseDigital = true;
			_scrEachControl_D.Change_Digital();
			_scrEachControl_D._nPower = 2;
			_scrEachControl_D.Change_Power();
			// TL
			_scrEachControl_TL._UILblPortName.text = "Btn L";
			_scrEachControl_TL.Set_Digital( 10 );
			if(_scrEachControl_TL._bIsReverse == true)
				_scrEachControl_TL.Toggle_InputValue();
			_scrEachControl_TL._bUseDigital = true;
			_scrEachControl_TL.Change_Digital();
			_scrEachControl_TL._nPower = 2;
			_scrEachControl_TL.Change_Power();
			// TR
			_scrEachControl_TR._UILblPortName.text = "Btn R";
			_scrEachControl_TR.Set_Digital( 11 );
			if(_scrEachControl_TR._bIsReverse == true)
				_scrEachControl_TR.Toggle_InputValue();
			_scrEachControl_TR._bUseDigital = true;
			_scrEachControl_TR.Change_Digital();
			_scrEachControl_TR._nPower = 2;
			_scrEachControl_TR.Change_Power();
			// F
			_scrEachControl_F._UILblPortName.text = "Pitch";
			_scrEachControl_F.Set_Analog( 5 );
			if(_scrEachControl_F._bIsReverse == false)
				_scrEachControl_F.Toggle_InputValue();
			_scrEachControl_F._bUseDigital = false;
			_scrEachControl_F.Change_Analog();
			_scrEachControl_F._UISlUp.value = 0.55f;
			_scrEachControl_F._UISlDown.value = 1f;
			_scrEachControl_F._nPower = 2;
			_scrEachControl_F.Change_Power();
			// B
			_scrEachControl_B._UILblPortName.text = "Pitch";
			_scrEachControl_B.Set_Analog( 5 );
			if(_scrEachControl_B._bIsReverse == true)
				_scrEachControl_B.Toggle_InputValue();
			_scrEachControl_B._bUseDigital = false;
			_scrEachControl_B.Change_Analog();
			_scrEachControl_B._UISlUp.value = 0.55f;
			_scrEachControl_B._UISlDown.value = 1f;
			_scrEachControl_B._nPower = 2;
			_scrEachControl_B.Change_Power();
			// L
			_scrEachControl_L._UILblPortName.text = "Roll";
			_scrEachControl_L.Set_Analog( 4 );
			if(_scrEachControl_L._bIsReverse == false)
				_scrEachControl_L.Toggle_InputValue();
			_scrEachControl_L._bUseDigital = false;
			_scrEachControl_L.Change_Analog();
			_scrEachControl_L._UISlUp.value = 0.55f;
			_scrEachControl_L._UISlDown.value = 1f;
			_scrEachControl_L._nPower = 2;
			_scrEachControl_L.Change_Power();
			// R
			_scrEachControl_R._UILblPortName.text = "Roll";
			_scrEachControl_R.Set_Analog( 4 );
			if(_scrEachControl_R._bIsReverse == true)
				_scrEachControl_R.Toggle_InputValue();
			_scrEachControl_R._bUseDigital = false;
			_scrEachControl_R.Change_Analog();
			_scrEachControl_R._UISlUp.value = 0.55f;
			_scrEachControl_R._UISlDown.value = 1f;
			_scrEachControl_R._nPower = 2;
			_scrEachControl_R.Change_Power();
		}
		
		// Setting false and then toggling leaves the drone in absolute mode with the label "3".
		_bIsAbsolute = false;
		ChangeControlType();
	}
	
	/// <summary>
	/// Unbinds only the eight flight mappings; the cannon mapping keeps its link. Mode ends as
	/// absolute.
	/// </summary>
	public void AllClear()
	{
		_scrEachControl_U.Unlink();
		_scrEachControl_D.Unlink();
		_scrEachControl_TL.Unlink();
		_scrEachControl_TR.Unlink();
		_scrEachControl_F.Unlink();
		_scrEachControl_B.Unlink();
		_scrEachControl_L.Unlink();
		_scrEachControl_R.Unlink();
		
		_bIsAbsolute = false;
		ChangeControlType();
	}
	
	// ===========================================================
	int Value_Codron2Joy(int p_Joy)
	{
		// Values above 100 are read as a signed byte by subtracting 256, so 200 becomes −56. The
		// range −100..100 is then mapped to 0..1023: 0 gives 512 and −56 gives 225.
		if(p_Joy > 100)
		{
			p_Joy = p_Joy - 256;
		}
		
		return (int) Mathf.Round( (p_Joy + 100) * 5.115f );
	}
	
	int Value_Codrone2RP(int p_RP)
	{
		// Clamps to −100..100, then maps onto 0..1023 the same way as the sticks.
		if(p_RP > 100)
			p_RP = 100;
		else if(p_RP < -100)
			p_RP = -100;
		
		return (int) Mathf.Round( (p_RP + 100) * 5.115f );
	}
	
	int Value_Codrone2Yaw(int p_Yaw)
	{
		// Shifts −179 to 0 and scales, so 0 becomes 511 and −179 becomes 0.
		return (int) Mathf.Round( (p_Yaw + 179) * 2.852367f );
	}

	int Value_Codrone2Mic(int p_Mic)
	{
		// Plain scaling with no clamp; for example, 100 becomes 416.
		return (int) Mathf.Round( p_Mic * 4.1585364f );
	}
}
