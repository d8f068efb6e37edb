/*
 * Runs a shuriken-throwing minigame driven by a robot controller's sticks, buttons and
 * accelerometer readings, which are read from a RobotConnector every frame. Each frame scrolls
 * three background layers, advances a throw state machine held in _nShuriken_Step, and then copies
 * the current buttons into the *_Check fields so the next frame can detect presses and releases. A
 * completed throw spawns a shuriken under _goShurikenCase, and GameReset rebuilds that container,
 * spawns a new target board and clears the counters. GetPoint updates the hit count, best count,
 * score and ten-point markers and lights matching sprites.
 */
using UnityEngine;

public class Game_Shuriken : MonoBehaviour
{
	public RobotConnector _RobotConnector;


	public GameObject 		_goShuriken;
	public GameObject		_goShurikenCase;

	public Transform 		_trGameShuriken;

	public GameObject 		_goTargetBoard;

	public UITexture 		_texBG;
	public UITexture 		_texBG_Deco;
	public UITexture 		_texBG_Deco2;
	
	private float _fBG_OffestX;
	private float _fBG_Deco_OffestX;
	private float _fBG_Deco2_OffestX;

	public UISprite[] 		_sprSurikenNum = new UISprite[20];
	public UISprite[]	 	_sprSurikenCaseNum = new UISprite[20];
	public GameObject[]	 	_goSuriken10 = new GameObject[20];

	/// <summary>
	/// Hits since the last EnterTarget; it keeps rising past 20, but only the first 20 hits light a
	/// sprite.
	/// </summary>
	private int				_nShurikenNum;
	/// <summary>
	/// Best value _nShurikenNum has reached, cleared only by Reset_Shuriken_HS and not by
	/// GameReset.
	/// </summary>
	private int				_nShurikenHS;
	/// <summary>
	/// Number of 10-point hits shown, capped at 20 by GetPoint.
	/// </summary>
	private int				_nShuriken10;

	public int				_nPoint;
	public int				_nPointHS;

	public UISprite 		_sprIR7;
	public UISprite 		_sprIR6;
	public UISprite 		_sprIR4;
	public UISprite 		_sprIR3;
	public UISprite 		_sprIR2;

	public UISprite 		_sprUI_Shuriken;
	public UISprite 		_sprUI_Step4;
	public UISprite 		_sprUI_Step3;
	public UISprite 		_sprUI_Step2;
	public UISprite 		_sprUI_Step1;
	public UISprite 		_sprUI_Start;
	public UISprite 		_sprUI_Power;

	public int 				_nShuriken_Step;
	public float 			_fSpeed;


	public Transform		_trReadyShuriken;
	public Transform		_trReadyShurikenCore;
	public int				_nReadyAcc;
	public int				_nThrowAcc;

	/// <summary>
	/// Button states from the previous frame; Update_CheckStart compares them with the live
	/// RobotConnector values to find presses and releases.
	/// </summary>
	public bool				_bBtn_U_Check;
	public bool				_bBtn_D_Check;
	public bool				_bBtn_L_Check;
	public bool				_bBtn_R_Check;


	// Use this for initialization
	void Start()
	{
		Reset_Shuriken_HS();
		Reset_Shuriken_10();
	}
	
	// Update is called once per frame
	void Update()
	{
		Update_BG();
		Update_CheckStart();
		
		// This must run after Update_CheckStart, otherwise the stored states would already match
		// the live ones and no press or release would ever be seen.
		Update_Check_Btn();
	}
	
	void Update_Check_Btn()
	{
		_bBtn_U_Check = _RobotConnector._bBtn_U;
		_bBtn_D_Check = _RobotConnector._bBtn_D;
		_bBtn_L_Check = _RobotConnector._bBtn_L;
		_bBtn_R_Check = _RobotConnector._bBtn_R;
	}

	void Update_BG()
	{
		// Each layer scrolls at its own rate and wraps past 1, and the 0.5 width shows half the
		// texture; at 0.010 per second this layer takes 100 seconds per cycle.
		_fBG_OffestX = _fBG_OffestX + (Time.deltaTime * 0.010f);
		
		if(_fBG_OffestX > 1)
			_fBG_OffestX = _fBG_OffestX - 1;
		
		_texBG.uvRect = new Rect(_fBG_OffestX, 0f, 0.5f, 1f);


		
		_fBG_Deco_OffestX = _fBG_Deco_OffestX + (Time.deltaTime * 0.015f);
		
		if(_fBG_Deco_OffestX > 1)
			_fBG_Deco_OffestX = _fBG_Deco_OffestX - 1;
		
		_texBG_Deco.uvRect = new Rect(_fBG_Deco_OffestX, 0f, 0.5f, 1f);
		
		

		_fBG_Deco2_OffestX = _fBG_Deco2_OffestX + (Time.deltaTime * 0.04f);
		
		if(_fBG_Deco2_OffestX > 1)
			_fBG_Deco2_OffestX = _fBG_Deco2_OffestX - 1;
		
		_texBG_Deco2.uvRect = new Rect(_fBG_Deco2_OffestX, 0f, 0.5f, 1f);
	}

	void Update_CheckStart()
	{
		if(_RobotConnector._main._UI_IOT._bIsJoystickUse == true)
		{
			if(_nShuriken_Step == 0)
			{
				// In stick mode the ready shuriken follows the left stick; a value of 40 places it
				// at x = 100.
				_trReadyShuriken.localPosition = new Vector3(Value_Codron2Joy(_RobotConnector._LX) * 2.5f, 0f, 0f);
			}
			
			
			// Stick throw sequence: push LX to 99 or more with RY under 5 to arm, raise RY to
			// charge, then push RY to 99 or more to throw, and bring LX to 20 or less to re-arm.
			if(_nShuriken_Step == 0 && Value_Codron2Joy(_RobotConnector._LX) >= 99
				&& Value_Codron2Joy(_RobotConnector._RY) < 5)
			{
				_nShuriken_Step = 1;
				_fSpeed = 10f;
			}
			else if(_nShuriken_Step == 1)
			{
				if(Value_Codron2Joy(_RobotConnector._RY) >= 5)
				{
					_nShuriken_Step = 2;
					_fSpeed = 0f;
				}
			}
			else if(_nShuriken_Step == 2)
			{
				// Here _fSpeed holds the seconds spent charging; 0.5 seconds gives 0.5 / 0.5 = 1
				// in RunSuriken.
				_fSpeed += Time.deltaTime;
				
				if(Value_Codron2Joy(_RobotConnector._RY) <= 5)
				{
					_nShuriken_Step = 1;
				}
				else if(Value_Codron2Joy(_RobotConnector._RY) >= 99)
				{
					_nShuriken_Step = 3;
					_trReadyShuriken.localPosition = new Vector3(0f, 0f, 0f);
					RunSuriken();
				}
			}
			else if(_nShuriken_Step == 3)
			{
				if(Value_Codron2Joy(_RobotConnector._LX) <= 20)
				{
					_nShuriken_Step = 0;
				}
			}
		}
		else
		{
			// Button throw sequence: a new L press arms the throw, a new R press records the X
			// acceleration baseline, and releasing R throws.
			if(_nShuriken_Step == 0 && _bBtn_L_Check == false && _RobotConnector._bBtn_L == true)
			{
				_trReadyShuriken.localPosition = new Vector3(250f, 0f, 0f);
				_nShuriken_Step = 1;
				_fSpeed = 10f;
			}
			else if(_nShuriken_Step == 1)
			{
				if(_bBtn_R_Check == false && _RobotConnector._bBtn_R == true)
				{
					_nReadyAcc = _RobotConnector._nMotion_accX;
					_nShuriken_Step = 2;
					_fSpeed = 0f;
				}
			}
			else if(_nShuriken_Step == 2)
			{
				if(_bBtn_R_Check == true && _RobotConnector._bBtn_R == false)
				{
					_nThrowAcc = _RobotConnector._nMotion_accX - _nReadyAcc;
					
					// The swing size is the absolute change in X acceleration, with 0 raised to 1
					// to avoid dividing by zero; a change of 4 gives _fSpeed 0.25, and RunSuriken
					// then passes 0.5 / 0.25 = 2.
					_nThrowAcc = Mathf.Abs(_nThrowAcc);
					
					if(_nThrowAcc == 0)
						_nThrowAcc = 1;
					
					_fSpeed = 1f / _nThrowAcc;
		
					_nShuriken_Step = 3;
					_trReadyShuriken.localPosition = new Vector3(-100f, 0f, 0f);
					RunSuriken();
				}
			}
			else if(_nShuriken_Step == 3)
			{
				// In button mode, step 3 returns to step 0 on the very next frame.
				_nShuriken_Step = 0;
			}
		}
		// Tilts the ready shuriken from the accelerometer; readings of 127 on both axes give
		// angles (10, 0, 0).
		_trReadyShurikenCore.localEulerAngles = new Vector3(-_RobotConnector._nMotion_accX + 127 + 10, 0f, -_RobotConnector._nMotion_accY + 127);
	}
	
	/// <summary>
	/// Spawns a shuriken under _goShurikenCase, so GameReset's Destroy removes it together with the
	/// rest of that container.
	/// </summary>
	void RunSuriken()
	{
		_sprUI_Shuriken.enabled = true;
		
		GameObject goShuriken = Instantiate(_goShuriken) as GameObject;
		Auto_Shuriken AutoShuriken = goShuriken.GetComponent<Auto_Shuriken>();
		
		// The value passed here is 0.5 / _fSpeed, so a longer charge or a smaller swing gives a
		// smaller value.
		if(AutoShuriken != null)
			AutoShuriken.SetShuriken(0.5f / _fSpeed);
		
		goShuriken.transform.parent = _goShurikenCase.transform;
		goShuriken.transform.localPosition = Vector3.zero;
		goShuriken.transform.localScale = Vector3.one;
		
		float fRndY = Random.Range(-5f, 5f);
		float fRndZ = Random.Range(-20f, 20f);
		
		float fRotX = -_RobotConnector._nMotion_accX + 127 + 10;
		float fRotZ = -_RobotConnector._nMotion_accY + 127;
		
		// Uses the same tilt as the ready shuriken plus some random spread; button mode adds 30
		// degrees on X and uses only a fifth of the Z tilt, with its sign reversed.
		if(_RobotConnector._main._UI_IOT._bIsJoystickUse == true)
			goShuriken.transform.localEulerAngles = new Vector3(fRotX, fRndY, fRndZ + fRotZ);
		else
			goShuriken.transform.localEulerAngles = new Vector3(fRotX + 30, fRndY, fRndZ - (fRotZ * 0.2f));
		
		_RobotConnector.Send_Evevt_Fire();
	}
	


	public void EnterTarget()
	{
		GameObject goTargetBoard = Instantiate(_goTargetBoard) as GameObject;
		Auto_TargetBoard AutoTargetBoard = goTargetBoard.GetComponentInChildren<Auto_TargetBoard>();
		
		// Gives the spawned board a reference back to this game object.
		AutoTargetBoard._Game_Shuriken = this;

		goTargetBoard.transform.parent = _goShurikenCase.transform;
		goTargetBoard.transform.localPosition = new Vector3(2300f, -20f, 1500f);
		goTargetBoard.transform.localScale = new Vector3(300f, 300f, 300f);
		
		// A new target clears the current hit count but keeps the best count and the ten-point
		// markers.
		Reset_Shuriken();
	}

	public void GetPoint(int p_Point)
	{
		_nShurikenNum += 1;
		
		// Sprite index is count minus one, so the first hit lights index 0.
		if(_nShurikenNum <= 20)
			_sprSurikenNum[_nShurikenNum - 1].enabled = true;
		
		
		if(_nShurikenNum > _nShurikenHS)
		{
			_nShurikenHS = _nShurikenNum;
			if(_nShurikenNum <= 20)
				_sprSurikenCaseNum[_nShurikenNum - 1].enabled = true;
		}
		
		
		_nPoint = _nPoint + p_Point;
		
		if(_nPoint > _nPointHS)
			_nPointHS = _nPoint;
		
		if(p_Point == 10)
		{
			if(_nShuriken10 < 20)
			{
				_nShuriken10 += 1;
				_goSuriken10[_nShuriken10 - 1].SetActive(true);
			}
		}
		
		_RobotConnector.Send_Evevt_Get();
	}

	public void Reset_Shuriken()
	{
		foreach(UISprite sprSurikenNum in _sprSurikenNum)
		{
			sprSurikenNum.enabled = false;
		}
		_nShurikenNum = 0;
	}

	public void Reset_Shuriken_HS()
	{
		foreach(UISprite sprSurikenCaseNum in _sprSurikenCaseNum)
		{
			sprSurikenCaseNum.enabled = false;
		}
		_nShurikenHS = 0;
	}

	public void Reset_Shuriken_10()
	{
		foreach(GameObject goSuriken10 in _goSuriken10)
		{
			goSuriken10.SetActive(false);
		}
		_nShuriken10 = 0;
	}


	/// <summary>
	/// Treats readings above 100 as negative by wrapping them through 256: 200 becomes -56, while
	/// 100 stays 100.
	/// </summary>
	float Value_Codron2Joy(int p_Joy)
	{
		if(p_Joy > 100)
			p_Joy -= 256;

		return p_Joy;
	}

	/// <summary>
	/// These wrappers exist so Reset_LED can schedule them by name with Invoke; renaming one breaks
	/// its Invoke string without any compile error.
	/// </summary>
	void LED_M_Off_0()
	{
		_RobotConnector.Send_OffLEDCode(0, 0);
	}
	
	void LED_M_Off_1()
	{
		_RobotConnector.Send_OffLEDCode(0, 1);
	}
	
	void LED_M_Off_2()
	{
		_RobotConnector.Send_OffLEDCode(0, 2);
	}
	
	void LED_M_Off_3()
	{
		_RobotConnector.Send_OffLEDCode(0, 3);
	}
	
	void LED_M_Off_4()
	{
		_RobotConnector.Send_OffLEDCode(0, 4);
	}
	
	void LED_M_Off_5()
	{
		_RobotConnector.Send_OffLEDCode(0, 5);
	}
	
	void LED_M_Off_6()
	{
		_RobotConnector.Send_OffLEDCode(0, 6);
	}
	
	void LED_M_Off_7()
	{
		_RobotConnector.Send_OffLEDCode(0, 7);
	}
	
	void LED_M_Off_8()
	{
		_RobotConnector.Send_OffLEDCode(0, 8);
	}
	
	void LED_M_Off_9()
	{
		_RobotConnector.Send_OffLEDCode(0, 9);
	}
	
	void LED_M_Off_10()
	{
		_RobotConnector.Send_OffLEDCode(0, 10);
	}
	
	void LED_M_Off_11()
	{
		_RobotConnector.Send_OffLEDCode(0, 11);
	}
	
	void LED_L_Off_0()
	{
		_RobotConnector.Send_OffLEDCode(1, 0);
	}
	
	void LED_L_Off_1()
	{
		_RobotConnector.Send_OffLEDCode(1, 1);
	}
	
	void LED_L_Off_2()
	{
		_RobotConnector.Send_OffLEDCode(1, 2);
	}
	
	void LED_R_Off_0()
	{
		_RobotConnector.Send_OffLEDCode(2, 0);
	}
	
	void LED_R_Off_1()
	{
		_RobotConnector.Send_OffLEDCode(2, 1);
	}
	
	void LED_R_Off_2()
	{
		_RobotConnector.Send_OffLEDCode(2, 2);
	}

	public void Reset_LED()
	{
		// Skipped entirely while the connector is not open.
		if(_RobotConnector._opened == false)
			return;

		// Sends one command every 10 ms: 12 LEDs in group 0, then 3 each in groups 1 and 2, and
		// finally three start codes on the connector from 0.18 to 0.20 seconds.
		Invoke("LED_M_Off_0", 0f);
		Invoke("LED_M_Off_1", 0.01f);
		Invoke("LED_M_Off_2", 0.02f);
		Invoke("LED_M_Off_3", 0.03f);
		Invoke("LED_M_Off_4", 0.04f);
		Invoke("LED_M_Off_5", 0.05f);
		Invoke("LED_M_Off_6", 0.06f);
		Invoke("LED_M_Off_7", 0.07f);
		Invoke("LED_M_Off_8", 0.08f);
		Invoke("LED_M_Off_9", 0.09f);
		Invoke("LED_M_Off_10", 0.10f);
		Invoke("LED_M_Off_11", 0.11f);
		
		Invoke("LED_L_Off_0", 0.12f);
		Invoke("LED_L_Off_1", 0.13f);
		Invoke("LED_L_Off_2", 0.14f);
		
		Invoke("LED_R_Off_0", 0.15f);
		Invoke("LED_R_Off_1", 0.16f);
		Invoke("LED_R_Off_2", 0.17f);
		
		
		_RobotConnector.Invoke("Send_StartLED_MainCode", 0.18f);
		_RobotConnector.Invoke("Send_StartLED_JoyLCode", 0.19f);
		_RobotConnector.Invoke("Send_StartLED_JoyRCode", 0.20f);
	}


	public void GameReset()
	{
		// Destroying the old container removes every shuriken and target board spawned under it;
		// the new container takes its place at the same spot under _trGameShuriken.
		Destroy(_goShurikenCase);

		_goShurikenCase = new GameObject("ShurikenCase");
		
		_goShurikenCase.transform.parent = _trGameShuriken;
		_goShurikenCase.transform.localPosition = new Vector3(0f, 220f, 180f);
		_goShurikenCase.transform.localScale = Vector3.one;
		
		
		_nPoint = 0;
		// EnterTarget already calls Reset_Shuriken, so the call after it changes nothing more; the
		// score is cleared here, but the best score and best count are kept.
		EnterTarget();
		Reset_Shuriken();
		Reset_Shuriken_10();

		_sprUI_Shuriken.enabled = false;
		
		_sprUI_Step4.enabled = false;
		_sprUI_Step3.enabled = false;
		_sprUI_Step2.enabled = false;
		_sprUI_Step1.enabled = false;
		_sprUI_Start.enabled = false;
		_sprUI_Power.enabled = false;
		// Putting the state machine back to step 0 makes the next throw start from the arming
		// condition.
		_nShuriken_Step = 0;
		
		_RobotConnector.Send_Evevt_Start();
	}
}
