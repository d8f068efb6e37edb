using UnityEngine;
#if UNITY_EDITOR
using UnityEditor;
#endif

public class Game_Fighter : MonoBehaviour 
{
	#region Public variables
	public RobotConnector _RobotConnector = null;
	
	public Transform _trFighterAnchor = null;
	public GameObject _goLaserRTemp = null;
	public GameObject _goLaserBTemp = null;
	public GameObject _goEnemyBall_R = null;
	public GameObject _goEnemyBall_B = null;
	public GameObject _goKillMark = null;
	public GameObject _goKillNumber = null;
	public GameObject _goLaserCase = null;
	public GameObject _goBallCase = null;
	public GameObject _goKillMarkCase = null;
	public bool _bIsModeRed = true;
	public bool _bIsPlay = true;
	public bool _bIsResetRelease = true;
	public int _nKillEnemy = -1;


	public int _nFighterAngle = 0;
	private float _fCurFighterAngle = 0f;

	public Transform _trCamera = null;
	private float _fCurCameraPosX = 0f;
	public Transform _trCameraOuter = null;
	public float _fSineTime = 0f;
	
	public Transform[] _trTail = new Transform[2];
	public Material _matFighterTail = null;
	public Texture _texRed = null;
	public Texture _texBlue = null;
	public GameObject _goHaloRL = null;
	public GameObject _goHaloBL = null;
	public GameObject _goHaloRR = null;
	public GameObject _goHaloBR = null;
	public Transform _trTrackSelect = null;
	public GameObject _goGameoverEF = null;
	public float _fStartCheck = 0f;
	public Transform _trGameResetCircle = null;
	public Auto_Alpha _scrRerset = null;
	public int _nPressCheckL = 0;
	public int _nPressCheckR = 0;
	public int _nCheckChangeL = 0;
	public int _nCheckChangeR = 0;
	public Material _matTrack = null;
	public float _fTrackSpeed = 0f;
	public float _fTrackOffset = 0f;

	public float _fDifficulty = 0f;

	public int _nMakeEnemy = 0;
	public int _nMakeRed = 0;

	private GameObject _goKillNumberCell = null;
	public UILabel _lblKillEnemy = null;

	public Animation _aniFrghter = null;
	#endregion

	#region Private variables
	private float _fFireTime = 0f;
	private int _nFireLR = 0;

	private float _fFireInterval = 0.08f;
	private float _fEnemyTime = 0f;
	private float _fEnemyInterval = 1f;

	public bool _bBtn_U_Check = false;
	public bool _bBtn_D_Check = false;
	public bool _bBtn_L_Check = false;
	public bool _bBtn_R_Check = false;

	#endregion

	#region Unity defalut Function
	// Use this for initialization
	void Start () 
	{
		_matFighterTail.mainTexture = _texRed;
	}
	
	// Update is called once per frame
	void Update () 
	{
		Update_Tail();
		Update_AutoFire();
		Update_FighterControl();
		Update_FighterChange();
		Update_Damage();
		Update_AutoBall();
		Update_Tile();
		Update_StartGame();
		Update_Check_Btn();
	}
	#endregion

	#region User function
	private void Update_Tail() 
	{
		float p_Ran1 = Random.Range(1.0f, 1.2f);
		float p_Ran2 = Random.Range(0.7f, 1.1f);
		_trTail[0].localScale = new Vector3 (p_Ran1, p_Ran1, p_Ran2);
		_trTail[1].localScale = new Vector3 (p_Ran1, p_Ran1, p_Ran2);
	}

	private void Update_AutoFire()
	{
		if(!_bIsPlay) return;
		_fFireTime += Time.deltaTime;
		if(_fFireTime > _fFireInterval)
		{
			GameObject p_goTemp;
			if(_bIsModeRed)
			{
				p_goTemp = (GameObject)Instantiate(_goLaserRTemp);
			}
			else
			{
				p_goTemp = (GameObject)Instantiate(_goLaserBTemp);
			}
			p_goTemp.transform.position = _trTail[_nFireLR].position + Vector3.forward * 0.4f;
			p_goTemp.transform.parent = _goLaserCase.transform;
			if(_nFireLR == 0) _nFireLR = 1;
			else _nFireLR = 0;
			_fFireTime = 0f;
		}
	}

	private void Update_FighterControl()
	{
		if(_RobotConnector._nMotion_accY < 114)
		{
			_nFighterAngle = -40;
		}
		else if(_RobotConnector._nMotion_accY >= 114 && _RobotConnector._nMotion_accY < 122)
		{
			_nFighterAngle = -20;
		}
		else if(_RobotConnector._nMotion_accY >= 122 && _RobotConnector._nMotion_accY < 132)
		{
			_nFighterAngle = 0;
		}
		else if(_RobotConnector._nMotion_accY >= 132 && _RobotConnector._nMotion_accY < 140)
		{
			_nFighterAngle = 20;
		}
		else if(_RobotConnector._nMotion_accY >= 140)
		{
			_nFighterAngle = 40;
		}

		_fCurFighterAngle -= (_fCurFighterAngle - _nFighterAngle) * Time.deltaTime * 5f;
		_trFighterAnchor.localEulerAngles = new Vector3(0f, 0f, _fCurFighterAngle);
		_trTrackSelect.localEulerAngles = new Vector3(0f, 0f, (float)_nFighterAngle);
		_fCurCameraPosX -= (_fCurCameraPosX - _nFighterAngle * 7f) * Time.deltaTime * 2f;
		_trCamera.localPosition = new Vector3(_fCurCameraPosX, 300f, 0f);
	}


	private void Update_FighterChange()
	{
		if(_RobotConnector._main._UI_IOT._bIsJoystickUse)
		{
			if(Value_Codron2Joy(_RobotConnector._LY) > 10f)
			{
				_nCheckChangeL ++;
			}
			else if(Value_Codron2Joy(_RobotConnector._LY) >= 0f)
			{
				_nCheckChangeL = 0;
			}

			if(Value_Codron2Joy(_RobotConnector._RY) > 10f)
			{
				_nCheckChangeR ++;
			}
			else if(Value_Codron2Joy(_RobotConnector._RY) >= 0f)
			{
				_nCheckChangeR = 0;
			}
		}
		else
		{
			if(!_bBtn_L_Check && _RobotConnector._bBtn_L)
			{
				_nCheckChangeL = 1;
			}
			else
			{
				_nCheckChangeL = 0;
			}

			if(!_bBtn_R_Check && _RobotConnector._bBtn_R)
			{
				_nCheckChangeR = 1;
			}
			else
			{
				_nCheckChangeR = 0;
			}
		}


		if(_nCheckChangeL == 1)
		{
			
			if(_bIsModeRed) 
			{
				_aniFrghter.Play("RB_L");
				_matFighterTail.mainTexture = _texBlue;
				_goHaloRL.SetActive(false);
				_goHaloBL.SetActive(true);
				_goHaloRR.SetActive(false);
				_goHaloBR.SetActive(true);
			}
			else 
			{
				_aniFrghter.Play("BR_L");
				_matFighterTail.mainTexture = _texRed;
				_goHaloRL.SetActive(true);
				_goHaloBL.SetActive(false);
				_goHaloRR.SetActive(true);
				_goHaloBR.SetActive(false);
			}
			_bIsModeRed = !_bIsModeRed;
		}
		if(_nCheckChangeR == 1)
		{
			
			if(_bIsModeRed) 
			{
				_aniFrghter.Play("RB_R");
				_matFighterTail.mainTexture = _texBlue;
				_goHaloRL.SetActive(false);
				_goHaloBL.SetActive(true);
				_goHaloRR.SetActive(false);
				_goHaloBR.SetActive(true);
			}
			else 
			{
				_aniFrghter.Play("BR_R");
				_matFighterTail.mainTexture = _texRed;
				_goHaloRL.SetActive(true);
				_goHaloBL.SetActive(false);
				_goHaloRR.SetActive(true);
				_goHaloBR.SetActive(false);
			}
			_bIsModeRed = !_bIsModeRed;
		}
	}
	
	public void GameOver()
	{
		_RobotConnector.Send_Evevt_Fail();

	}

	private void Update_Damage()
	{
		if(_fSineTime > 0f)
		{
			_fSineTime -= Time.deltaTime;
			_trCameraOuter.localPosition = new Vector3(Mathf.Sin(Time.time * 100f) * _fSineTime * 20f, Mathf.Sin(Time.time * 122f) * _fSineTime * 20f, Mathf.Sin(Time.time * 155f) * _fSineTime * 20f);
		}
	}
	public void DamageEffect(float p_Damage)
	{
		_fSineTime += p_Damage;
		if(_fSineTime >= 1f) _fSineTime = 1f;
	}

	private void Update_AutoBall()
	{
		if(!_bIsPlay) return;



		_fDifficulty += Time.deltaTime;

		if(_fDifficulty < 10f)
		{
			_fEnemyInterval = 3;
			_nMakeEnemy = 50;
			_nMakeRed = 100;
		}
		else if(_fDifficulty < 20f)
		{
			_fEnemyInterval = 2;
			_nMakeEnemy = 50;
			_nMakeRed = 100;
		}
		else if(_fDifficulty < 30f)
		{
			_fEnemyInterval = 1;
			_nMakeEnemy = 50;
			_nMakeRed = 100;
		}
		else if(_fDifficulty < 40f)
		{
			_fEnemyInterval = 1;
			_nMakeEnemy = 70;
			_nMakeRed = 100;
		}
		else if(_fDifficulty < 50f)
		{
			_fEnemyInterval = 1;
			_nMakeEnemy = 70;
			_nMakeRed = 80;
		}
		else if(_fDifficulty < 60f)
		{
			_fEnemyInterval = 0.9f;
			_nMakeEnemy = 80;
			_nMakeRed = 60;
		}
		else if(_fDifficulty < 70f)
		{
			_fEnemyInterval = 0.8f;
			_nMakeEnemy = 80;
			_nMakeRed = 50;
		}
		else if(_fDifficulty < 80f)
		{
			_fEnemyInterval = 0.7f;
			_nMakeEnemy = 100;
			_nMakeRed = 50;
		}
		else if(_fDifficulty < 90f)
		{
			_fEnemyInterval = 0.6f;
			_nMakeEnemy = 100;
			_nMakeRed = 50;
		}
		else if(_fDifficulty < 200f)
		{
			_fEnemyInterval = 0.4f;
			_nMakeEnemy = 100;
			_nMakeRed = 50;
		}

		_fEnemyTime += Time.deltaTime;
		if(_fEnemyTime > _fEnemyInterval)
		{
			int p_Ran1 = Random.Range(0, 100);
			int p_Ran2 = Random.Range(0, 100);
			int p_Ran3 = Random.Range(0, 100);
			int p_Ran4 = Random.Range(0, 100);
			int p_Ran5 = Random.Range(0, 100);
			
			int p_Ran6 = Random.Range(0, 100);
			int p_Ran7 = Random.Range(0, 100);
			int p_Ran8 = Random.Range(0, 100);
			int p_Ran9 = Random.Range(0, 100);
			int p_Ran10 = Random.Range(0, 100);

			if(p_Ran1 < _nMakeEnemy)
			{
				MakeBall(p_Ran6, -2);
			}
			if(p_Ran2 < _nMakeEnemy)
			{
				MakeBall(p_Ran7, -1);
			}
			if(p_Ran3 < _nMakeEnemy)
			{
				MakeBall(p_Ran8, 0);
			}
			if(p_Ran4 < _nMakeEnemy)
			{
				MakeBall(p_Ran9, 1);
			}
			if(p_Ran5 < _nMakeEnemy)
			{
				MakeBall(p_Ran10, 2);
			}
			_fEnemyTime = 0f;
		}
	}
	private void MakeBall(int p_Red, int p_Position)
	{
		GameObject p_goTemp;
		if(p_Red < _nMakeRed)
		{
			p_goTemp = (GameObject)Instantiate(_goEnemyBall_R);
		}
		else
		{
			p_goTemp = (GameObject)Instantiate(_goEnemyBall_B);
		}

		p_goTemp.transform.parent = _goBallCase.transform;
		p_goTemp.transform.localScale = Vector3.one * 100f;

		Ball_Enemy p_BallScript = p_goTemp.GetComponent<Ball_Enemy>();
		if(p_BallScript != null)
		{
			p_BallScript._Game_Fighter = this;
		}

		switch(p_Position)
		{
			case -2:
				p_goTemp.transform.localPosition = new Vector3(-289.2545f, 205.28f, 9450f);
				break;
			case -1:
				p_goTemp.transform.localPosition = new Vector3(-153.9091f, 127.1383f, 9450f);
				break;
			case 0:
				p_goTemp.transform.localPosition = new Vector3(0f, 100f, 9450f);
				break;
			case 1:
				p_goTemp.transform.localPosition = new Vector3(153.9091f, 127.1383f, 9450f);
				break;
			case 2:
				p_goTemp.transform.localPosition = new Vector3(289.2545f, 205.28f, 9450f);
				break;
			default:
				p_goTemp.transform.localPosition = new Vector3(0f, 100f, 9450f);
				break;
		}
	}

	private void Update_Tile()
	{
		_fTrackOffset += Time.deltaTime * _fTrackSpeed;
		if(_fTrackOffset > 10f)
		{
			_fTrackOffset -= 10f;
		}
		_matTrack.SetTextureOffset("_MainTex", new Vector2(0f, _fTrackOffset));
	}


	public void KillEnemy()
	{
		_nKillEnemy += 1;
		if(_lblKillEnemy != null)
		{
			_lblKillEnemy.text = (_nKillEnemy+1).ToString();
		}
		GameObject p_goTemp = (GameObject)Instantiate(_goKillMark);
		p_goTemp.transform.parent = _goKillMarkCase.transform;
		p_goTemp.transform.localScale = Vector3.one;
		float p_1 = _nKillEnemy % 10;
		float p_10 = Mathf.Floor(_nKillEnemy * 0.1f);
		p_goTemp.transform.localPosition = new Vector3(p_1*20,p_10*20* -1,0);
		if(_goKillNumberCell != null)
		{
			_goKillNumberCell.transform.localPosition = new Vector3(p_1*20,p_10*20* -1,0);
		}
		_RobotConnector.Send_Evevt_Get();
	}



	private void Update_StartGame()
	{
		if(!_bBtn_D_Check && _RobotConnector._bBtn_D) 
		{
			GameReset();
			_scrRerset.StartEffect();
		}
		
	}



	private void Update_Check_Btn()
	{
		_bBtn_U_Check = _RobotConnector._bBtn_U;
		_bBtn_D_Check = _RobotConnector._bBtn_D;
		_bBtn_L_Check = _RobotConnector._bBtn_L;
		_bBtn_R_Check = _RobotConnector._bBtn_R;
	}

	private float Value_Codron2Joy(int p_Joy)
	{
		if(p_Joy > 100)
		{
			p_Joy -= 256;
		}
		return (float)p_Joy;
	}

	private void LED_M_Red_0()
	{
		_RobotConnector.Send_OnLEDCode(0, 0, true, false, false);
	}
	private void LED_M_Red_1()
	{
		_RobotConnector.Send_OnLEDCode(0, 1, true, false, false);
	}
	private void LED_M_Red_2()
	{
		_RobotConnector.Send_OnLEDCode(0, 2, true, false, false);
	}
	private void LED_M_Red_3()
	{
		_RobotConnector.Send_OnLEDCode(0, 3, true, false, false);
	}
	private void LED_M_Red_4()
	{
		_RobotConnector.Send_OnLEDCode(0, 4, true, false, false);
	}
	private void LED_M_Red_5()
	{
		_RobotConnector.Send_OnLEDCode(0, 5, true, false, false);
	}
	private void LED_M_Red_6()
	{
		_RobotConnector.Send_OnLEDCode(0, 6, true, false, false);
	}
	private void LED_M_Red_7()
	{
		_RobotConnector.Send_OnLEDCode(0, 7, true, false, false);
	}
	private void LED_M_Red_8()
	{
		_RobotConnector.Send_OnLEDCode(0, 8, true, false, false);
	}
	private void LED_M_Red_9()
	{
		_RobotConnector.Send_OnLEDCode(0, 9, true, false, false);
	}
	private void LED_M_Red_10()
	{
		_RobotConnector.Send_OnLEDCode(0, 10, true, false, false);
	}
	private void LED_M_Red_11()
	{
		_RobotConnector.Send_OnLEDCode(0, 11, true, false, false);
	}
	private void LED_L_Red_0()
	{
		_RobotConnector.Send_OnLEDCode(1, 0, true, false, false);
	}
	private void LED_L_Red_1()
	{
		_RobotConnector.Send_OnLEDCode(1, 1, true, false, false);
	}
	private void LED_L_Red_2()
	{
		_RobotConnector.Send_OnLEDCode(1, 2, true, false, false);
	}
	private void LED_R_Red_0()
	{
		_RobotConnector.Send_OnLEDCode(2, 0, true, false, false);
	}
	private void LED_R_Red_1()
	{
		_RobotConnector.Send_OnLEDCode(2, 1, true, false, false);
	}
	private void LED_R_Red_2()
	{
		_RobotConnector.Send_OnLEDCode(2, 2, true, false, false);
	}
	
	private void LED_M_Blue_0()
	{
		_RobotConnector.Send_OnLEDCode(0, 0, false, false, true);
	}
	private void LED_M_Blue_1()
	{
		_RobotConnector.Send_OnLEDCode(0, 1, false, false, true);
	}
	private void LED_M_Blue_2()
	{
		_RobotConnector.Send_OnLEDCode(0, 2, false, false, true);
	}
	private void LED_M_Blue_3()
	{
		_RobotConnector.Send_OnLEDCode(0, 3, false, false, true);
	}
	private void LED_M_Blue_4()
	{
		_RobotConnector.Send_OnLEDCode(0, 4, false, false, true);
	}
	private void LED_M_Blue_5()
	{
		_RobotConnector.Send_OnLEDCode(0, 5, false, false, true);
	}
	private void LED_M_Blue_6()
	{
		_RobotConnector.Send_OnLEDCode(0, 6, false, false, true);
	}
	private void LED_M_Blue_7()
	{
		_RobotConnector.Send_OnLEDCode(0, 7, false, false, true);
	}
	private void LED_M_Blue_8()
	{
		_RobotConnector.Send_OnLEDCode(0, 8, false, false, true);
	}
	private void LED_M_Blue_9()
	{
		_RobotConnector.Send_OnLEDCode(0, 9, false, false, true);
	}
	private void LED_M_Blue_10()
	{
		_RobotConnector.Send_OnLEDCode(0, 10, false, false, true);
	}
	private void LED_M_Blue_11()
	{
		_RobotConnector.Send_OnLEDCode(0, 11, false, false, true);
	}
	private void LED_L_Blue_0()
	{
		_RobotConnector.Send_OnLEDCode(1, 0, false, false, true);
	}
	private void LED_L_Blue_1()
	{
		_RobotConnector.Send_OnLEDCode(1, 1, false, false, true);
	}
	private void LED_L_Blue_2()
	{
		_RobotConnector.Send_OnLEDCode(1, 2, false, false, true);
	}
	private void LED_R_Blue_0()
	{
		_RobotConnector.Send_OnLEDCode(2, 0, false, false, true);
	}
	private void LED_R_Blue_1()
	{
		_RobotConnector.Send_OnLEDCode(2, 1, false, false, true);
	}
	private void LED_R_Blue_2()
	{
		_RobotConnector.Send_OnLEDCode(2, 2, false, false, true);
	}

	public void LED_Red()
	{
		if(!_RobotConnector._opened) return;

		Invoke("LED_M_Red_0", 0);
		Invoke("LED_M_Red_1", 0.01f);
		Invoke("LED_M_Red_2", 0.02f);
		Invoke("LED_M_Red_3", 0.03f);
		Invoke("LED_M_Red_4", 0.04f);
		Invoke("LED_M_Red_5", 0.05f);
		Invoke("LED_M_Red_6", 0.06f);
		Invoke("LED_M_Red_7", 0.07f);
		Invoke("LED_M_Red_8", 0.08f);
		Invoke("LED_M_Red_9", 0.09f);
		Invoke("LED_M_Red_10", 0.1f);
		Invoke("LED_M_Red_11", 0.11f);
		
		Invoke("LED_L_Red_0", 0.12f);
		Invoke("LED_L_Red_1", 0.13f);
		Invoke("LED_L_Red_2", 0.14f);
		
		Invoke("LED_R_Red_0", 0.15f);
		Invoke("LED_R_Red_1", 0.16f);
		Invoke("LED_R_Red_2", 0.17f);

		_RobotConnector.Invoke("Send_StartLED_MainCode", 0.18f);
		_RobotConnector.Invoke("Send_StartLED_JoyLCode", 0.19f);
		_RobotConnector.Invoke("Send_StartLED_JoyRCode", 0.2f);
		return;
	}
	public void LED_Blue()
	{
		if(!_RobotConnector._opened) return;
		
		Invoke("LED_M_Blue_0", 0);
		Invoke("LED_M_Blue_1", 0.01f);
		Invoke("LED_M_Blue_2", 0.02f);
		Invoke("LED_M_Blue_3", 0.03f);
		Invoke("LED_M_Blue_4", 0.04f);
		Invoke("LED_M_Blue_5", 0.05f);
		Invoke("LED_M_Blue_6", 0.06f);
		Invoke("LED_M_Blue_7", 0.07f);
		Invoke("LED_M_Blue_8", 0.08f);
		Invoke("LED_M_Blue_9", 0.09f);
		Invoke("LED_M_Blue_10", 0.1f);
		Invoke("LED_M_Blue_11", 0.11f);
		
		Invoke("LED_L_Blue_0", 0.12f);
		Invoke("LED_L_Blue_1", 0.13f);
		Invoke("LED_L_Blue_2", 0.14f);
		
		Invoke("LED_R_Blue_0", 0.15f);
		Invoke("LED_R_Blue_1", 0.16f);
		Invoke("LED_R_Blue_2", 0.17f);

		_RobotConnector.Invoke("Send_StartLED_MainCode", 0.18f);
		_RobotConnector.Invoke("Send_StartLED_JoyLCode", 0.19f);
		_RobotConnector.Invoke("Send_StartLED_JoyRCode", 0.2f);
		return;
	}

	public void GameReset()
	{
		Destroy (_goLaserCase);
		_goLaserCase = new GameObject("LaserCase");
		_goLaserCase.transform.parent = _trFighterAnchor.parent;
		_goLaserCase.transform.localPosition = Vector3.zero;
		_goLaserCase.transform.localScale = Vector3.one;
		
		Destroy (_goBallCase);
		_goBallCase = new GameObject("BallCase");
		_goBallCase.transform.parent = _trFighterAnchor.parent;
		_goBallCase.transform.localPosition = Vector3.zero;
		_goBallCase.transform.localScale = Vector3.one;

		Destroy (_goKillMarkCase);
		_goKillMarkCase = new GameObject("KillMarkCase");
		_goKillMarkCase.transform.parent = _trFighterAnchor.parent;
		_goKillMarkCase.transform.localPosition = new Vector3(-425f, 514f,0);
		_goKillMarkCase.transform.localScale = Vector3.one;

		_nFighterAngle = 0;
		_fCurFighterAngle = 0f;
		_trFighterAnchor.localEulerAngles = new Vector3(0f, 0f, 0f);
		
		_fDifficulty = 0f;
		
		_fSineTime = 0.001f;
		_fCurCameraPosX = 0;

		_nKillEnemy = -1;
		_goKillNumberCell = (GameObject)Instantiate(_goKillNumber);
		_goKillNumberCell.transform.parent = _goKillMarkCase.transform;
		_goKillNumberCell.transform.localScale = Vector3.one;
		_lblKillEnemy = _goKillNumberCell.GetComponentInChildren<UILabel>();

		_bIsPlay = true;
		_goGameoverEF.SetActive(false);
		_RobotConnector.Send_Evevt_Start();
	}
	#endregion

}
