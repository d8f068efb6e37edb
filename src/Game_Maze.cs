/*
 * Runs a timed maze round steered from a connected robot controller. Each frame it resets the
 * round on a fresh press of the down button, advances the timer, then snapshots button states for
 * the next frame's edge check. Each physics step it turns two held inputs into forward, back, left
 * or right, updates the arrow sprites and, while the cube script's _bIsMove flag is set, moves and
 * turns the cube and swings the camera. The cube clears that flag on reaching the target, which
 * freezes the timer and motion until GameReset sets it again.
 */
using UnityEngine;


public class Game_Maze : MonoBehaviour
{
    public RobotConnector _RobotConnector;
    public Game_Maze_Cube _Game_Maze_Cube;
    
    [Header("회전값 -255~0~255 좌측255우측255")]
    public Transform _trAnalog_L;
    public Transform _trAnalog_R;

    [Header("회전값, 0~255")]
    public Transform _trUseAnalog_L;
    public Transform _trUseAnalog_R;

    [Header("InGame")]
    public UISprite _sprOnL;
    public UISprite _sprOnR;
    public UISprite _sprConF;
    public UISprite _sprConR;
    public UISprite _sprConL;
    public UISprite _sprConB;
    public UISprite _sprMoveF;
    public UISprite _sprMoveR;
    public UISprite _sprMoveL;
    public UISprite _sprMoveB;
    public UILabel _lblTime;
    public UILabel _lblHighScore;

    public Transform _trCube;
    public CharacterController _ccCube;
    public Transform _trMovePoint;

    //움직이는 세팅 값들
    public float _fRotation;
    public Transform _trCamersCase;
    /// <summary>
    /// Current camera yaw, eased each physics step toward a target set by the turn direction.
    /// </summary>
    float _fCamAng;
    public Transform _trTarget;
    public float _fStartCheck = 0;
    public UISprite _sprResetGame;
    public bool _bIsResetRelease = true;

    //조이패드 확인
    public int _nPressCheckL = 0;
    /// <summary>
    /// Count how many physics steps each turn input has been held. They drop to 0 on release, and
    /// FixedUpdate_Control only tests them for 0 versus at least 1.
    /// </summary>
    public int _nPressCheckR = 0;
    public Auto_Alpha _scrRerset;

    //시간
    public float _fTime;
    /// <summary>
    /// Best (lowest) finish time, where 0 means nothing is recorded yet. GameReset leaves it alone,
    /// so it carries across rounds.
    /// </summary>
    public float _fHighScore;
    string _strTime_M;
    string _strTime_S;
    string _strTime_C;

    //코드로보트 버튼
    public bool _bBtn_U_Check;
    /// <summary>
    /// These _Check fields hold the button states from the end of the previous Update, so comparing
    /// them with the live _RobotConnector values detects the start of a press.
    /// </summary>
    public bool _bBtn_D_Check;
    public bool _bBtn_L_Check;
    public bool _bBtn_R_Check;
    public bool _bBtn_L2_Check;
    public bool _bBtn_R2_Check;

    void Start ()
    {
        // Hide the turn indicators and dim all four direction sprites to 0.2 until the first
        // physics step picks a direction. The best-time label starts empty.
        _sprOnL.enabled = false;
        _sprOnR.enabled = false;
        _sprConF.alpha = 0.2f;
        _sprConR.alpha = 0.2f;
        _sprConL.alpha = 0.2f;
        _sprConB.alpha = 0.2f;
        _sprMoveF.enabled = false;
        _sprMoveR.enabled = false;
        _sprMoveL.enabled = false;
        _sprMoveB.enabled = false;
        _lblHighScore.text = string.Empty;
    }
	
	void Update ()
    {
        // Order matters here. Update_StartGame compares last frame's snapshot with the live
        // button, and Update_Check_Btn must run after it to refresh that snapshot. If they were
        // swapped, the two values would always match and a reset would never fire.
        Update_StartGame();
        Update_Time();
        Update_Check_Btn();
    }
    
    void FixedUpdate()
    {
        FixedUpdate_Control();    
    }

    void Update_StartGame()
    {
        // Fires only on the frame the down button goes from released to pressed, so holding it
        // resets once.
        if (!_bBtn_D_Check && _RobotConnector._bBtn_D)
        {
            GameReset();
        }
    }
    public void Update_Time()
    {
        // The clock stops once the cube stops, which keeps the finish time frozen for
        // Change_HighScore.
        if (!_Game_Maze_Cube._bIsMove)
        {
            return;
        }

        _fTime += Time.deltaTime;
        
        // Example: _fTime = 125.5 gives minutes floor(125.5/60) = 2, seconds floor(125.5 - 120) =
        // 5 and hundredths (int)(0.5 * 100) = 50, shown as 02:05.50.
        _strTime_M = string.Format("{0:d2}", (int)Mathf.Floor(_fTime / 60)); //몫
        _strTime_S = string.Format("{0:d2}", (int)Mathf.Floor(_fTime - Mathf.Floor(_fTime / 60) * 60)); //나머지
        _strTime_C = string.Format("{0:d2}", (int)((_fTime - Mathf.Floor(_fTime)) * 100)); //나머지

        _lblTime.text = _strTime_M + ":" + _strTime_S + "." + _strTime_C;
    }
    void Update_LED()
    {
        if(_bBtn_L2_Check == _RobotConnector._bLB && _bBtn_R2_Check == _RobotConnector._bRB)
        {
            return;
        }

        if (!_RobotConnector._bLB && !_RobotConnector._bRB)
        {
            U_LED();
        }
        else if(_RobotConnector._bLB && _RobotConnector._bRB)
        {
            D_LED();
        }
        else if (_RobotConnector._bLB && !_RobotConnector._bRB)
        {
            L_LED();
        }
        else if (!_RobotConnector._bLB && _RobotConnector._bRB)
        {
            R_LED();
        }
    }
    void Update_Check_Btn()
    {
        _bBtn_U_Check = _RobotConnector._bBtn_U;
        _bBtn_D_Check = _RobotConnector._bBtn_D;
        _bBtn_L_Check = _RobotConnector._bBtn_L;
        _bBtn_R_Check = _RobotConnector._bBtn_R;
        _bBtn_L2_Check = _RobotConnector._bLB;
        _bBtn_R2_Check = _RobotConnector._bRB;
    }

    public void Change_HighScore()
    {
        // A lower time wins, and a stored 0 counts as empty, so the first finish is always taken.
        // The label text is copied rather than reformatted. It still shows the finish time because
        // Update_Time stopped once _bIsMove was cleared.
        if (_fTime < _fHighScore || _fHighScore == 0)
        {
            _fHighScore = _fTime;
            _lblHighScore.text = _lblTime.text;
        }
    }

    public void FixedUpdate_Control()
    { 
        // Joystick mode reads the shoulder inputs _bLB/_bRB. Otherwise the robot's left and right
        // buttons drive the same counters.
        if (_RobotConnector._main._UI_IOT._bIsJoystickUse)
        {
            if (_RobotConnector._bLB)
            {
                _nPressCheckL++;
                _sprOnL.enabled = true;
            }
            else
            {
                _nPressCheckL = 0;
                _sprOnL.enabled = false;
            }
            if (_RobotConnector._bRB)
            {
                _nPressCheckR++;
                _sprOnR.enabled = true;
            }
            else
            {
                _nPressCheckR = 0;
                _sprOnR.enabled = false;
            }
        }
        else
        {
            if (_RobotConnector._bBtn_L)
            {
                _nPressCheckL++;
                _sprOnL.enabled = true;
            }
            else
            {
                _nPressCheckL = 0;
                _sprOnL.enabled = false;
            }
            if (_RobotConnector._bBtn_R)
            {
                _nPressCheckR++;
                _sprOnR.enabled = true;
            }
            else
            {
                _nPressCheckR = 0;
                _sprOnR.enabled = false;
            }
        }

        // Exactly one of the four blocks below runs, since together they cover every held/released
        // combination. Neither held moves forward and both held reverses. One alone turns in
        // place, with the move point on the cube's origin and a turn rate of ±100 degrees per
        // second.
        if (_nPressCheckL == 0 && _nPressCheckR == 0)
        {
            _trMovePoint.localPosition = new Vector3(0, 0, 1);
            _fRotation = 0;
            _sprConF.alpha = 0.6f;
            _sprConR.alpha = 0.2f;
            _sprConL.alpha = 0.2f;
            _sprConB.alpha = 0.2f;
            _sprMoveF.enabled = true;
            _sprMoveR.enabled = false;
            _sprMoveL.enabled = false;
            _sprMoveB.enabled = false;
        }

        //뒤로가기
        if (_nPressCheckL >= 1 && _nPressCheckR >= 1)
        {
            _trMovePoint.localPosition = new Vector3(0, 0, -1);
            _fRotation = 0;
            _sprConF.alpha = 0.2f;
            _sprConR.alpha = 0.2f;
            _sprConL.alpha = 0.2f;
            _sprConB.alpha = 0.6f;
            _sprMoveF.enabled = false;
            _sprMoveR.enabled = false;
            _sprMoveL.enabled = false;
            _sprMoveB.enabled = true;
        }

        //좌회전
        if (_nPressCheckL >= 1 && _nPressCheckR == 0)
        {
            _trMovePoint.localPosition = new Vector3(0, 0, 0);
            _fRotation = -1 * 100;
            _sprConF.alpha = 0.2f;
            _sprConR.alpha = 0.2f;
            _sprConL.alpha = 0.6f;
            _sprConB.alpha = 0.2f;
            _sprMoveF.enabled = false;
            _sprMoveR.enabled = false;
            _sprMoveL.enabled = true;
            _sprMoveB.enabled = false;
        }

        //우회전
        if (_nPressCheckL == 0 && _nPressCheckR >= 1)
        {
            _trMovePoint.localPosition = new Vector3(0, 0, 0);
            _fRotation = 1 * 100;
            _sprConF.alpha = 0.2f;
            _sprConR.alpha = 0.6f;
            _sprConL.alpha = 0.2f;
            _sprConB.alpha = 0.2f;
            _sprMoveF.enabled = false;
            _sprMoveR.enabled = true;
            _sprMoveL.enabled = false;
            _sprMoveB.enabled = false;
        }

        // The indicators above update even while stopped. Past this check, the cube steps by its
        // offset to the move point times 10 * fixedDeltaTime, which is 0.2 of the offset at a 0.02
        // s step. It turns by _fRotation degrees per second, because Time.deltaTime reads as the
        // fixed step inside FixedUpdate. Its height is then pinned back to 2960, the height that
        // GameReset and the target also use.
        if (!_Game_Maze_Cube._bIsMove)
        {
            return;
        }

        //실제 움직이기
        _ccCube.Move((_trMovePoint.position - _trCube.position) * Time.fixedDeltaTime * 10f);

        //회전하기
        _trCube.Rotate(0, _fRotation * Time.deltaTime, 0);

        //높이가 틀어지지 않게
        _trCube.localPosition = new Vector3(_trCube.localPosition.x, 2960f, _trCube.localPosition.z);

        //카메라 따라가게
        _fCamAng += (_fRotation * -0.2f - _fCamAng) * Time.fixedDeltaTime * 5f;
        // _fCamAng closes 5 * fixedDeltaTime of its gap to -0.2 * _fRotation each step. A right
        // turn aims at -20 degrees, and at a 0.02 s step each update covers 10% of the remaining
        // gap.
        _trCamersCase.localEulerAngles = new Vector3(0, _fCamAng, 0);
    }

    public void RandomPositionTarget()
    {
        // Random.Range with ints excludes the upper bound, so each magnitude is 5 to 9 and each
        // sign draw is -1, 0 or 1.
        int nRandomX = Random.Range(5, 10); //5~9
        int nRandomZ = Random.Range(5, 10); //5~9
        int p_rRamdom_Nega = Random.Range(-1, 2); //-1~1
        int p_rRamdom_Nega2 = Random.Range(-1, 2); //-1~1

        //-1 or 1
        if (p_rRamdom_Nega > -1)
        {
            // Both 0 and 1 become 1, so each axis is positive with chance 2/3 and negative with
            // chance 1/3.
            p_rRamdom_Nega = 1;
        }

        if (p_rRamdom_Nega2 > -1)
        {
            p_rRamdom_Nega2 = 1;
        }

        // Example: magnitude 7 gives -750 with sign -1 and 650 with sign 1. Each axis therefore
        // lands in 450 to 850 or -950 to -550, at height 2960, level with the cube.
        _trTarget.localPosition = new Vector3(nRandomX * 100 * p_rRamdom_Nega - 50, 2960, nRandomZ * 100 * p_rRamdom_Nega2 - 50);
    }

    public void Success()
    {
        // Called by the cube trigger right after the high score check.
        _RobotConnector.Send_Evevt_Success();
    }

    float Value_Codron2Joy(int p_Joy)
    {
        if (p_Joy > 100)
        {
            p_Joy = p_Joy - 256;
        }
        return p_Joy;
    }

    void LED_M_On_0()
    {
        // Each LED_ helper wraps one Send call with a fixed light index, so it can be scheduled by
        // name through Invoke, which passes no arguments.
        _RobotConnector.Send_OnLEDCode(LED.Light, 0, false, true, true);
    }
    void LED_M_On_1()
    {
        _RobotConnector.Send_OnLEDCode(LED.Light, 1, false, true, true);
    }
    void LED_M_On_2()
    {
        _RobotConnector.Send_OnLEDCode(LED.Light, 2, false, true, true);
    }
    void LED_M_On_3()
    {
        _RobotConnector.Send_OnLEDCode(LED.Light, 3, false, true, true);
    }
    void LED_M_On_4()
    {
        _RobotConnector.Send_OnLEDCode(LED.Light, 4, false, true, true);
    }
    void LED_M_On_5()
    {
        _RobotConnector.Send_OnLEDCode(LED.Light, 5, false, true, true);
    }
    void LED_M_On_6()
    {
        _RobotConnector.Send_OnLEDCode(LED.Light, 6, false, true, true);
    }
    void LED_M_On_7()
    {
        _RobotConnector.Send_OnLEDCode(LED.Light, 7, false, true, true);
    }
    void LED_M_On_8()
    {
        _RobotConnector.Send_OnLEDCode(LED.Light, 8, false, true, true);
    }
    void LED_M_On_9()
    {
        _RobotConnector.Send_OnLEDCode(LED.Light, 9, false, true, true);
    }
    void LED_M_On_10()
    {
        _RobotConnector.Send_OnLEDCode(LED.Light, 10, false, true, true);
    }
    void LED_M_On_11()
    {
        _RobotConnector.Send_OnLEDCode(LED.Light, 11, false, true, true);
    }
    void LED_M_Off_0()
    {
        _RobotConnector.Send_OffLEDCode(LED.Light, 0);
    }
    void LED_M_Off_1()
    {
        _RobotConnector.Send_OffLEDCode(LED.Light, 1);
    }
    void LED_M_Off_2()
    {
        _RobotConnector.Send_OffLEDCode(LED.Light, 2);
    }
    void LED_M_Off_3()
    {
        _RobotConnector.Send_OffLEDCode(LED.Light, 3);
    }
    void LED_M_Off_4()
    {
        _RobotConnector.Send_OffLEDCode(LED.Light, 4);
    }
    void LED_M_Off_5()
    {
        _RobotConnector.Send_OffLEDCode(LED.Light, 5);
    }
    void LED_M_Off_6()
    {
        _RobotConnector.Send_OffLEDCode(LED.Light, 6);
    }
    void LED_M_Off_7()
    {
        _RobotConnector.Send_OffLEDCode(LED.Light, 7);
    }
    void LED_M_Off_8()
    {
        _RobotConnector.Send_OffLEDCode(LED.Light, 8);
    }
    void LED_M_Off_9()
    {
        _RobotConnector.Send_OffLEDCode(LED.Light, 9);
    }
    void LED_M_Off_10()
    {
        _RobotConnector.Send_OffLEDCode(LED.Light, 10);
    }
    void LED_M_Off_11()
    {
        _RobotConnector.Send_OffLEDCode(LED.Light, 11);
    }

    void LED_L_Off_0()
    {
        _RobotConnector.Send_OffLEDCode(LED.JoyL, 0);
    }
    void LED_L_Off_1()
    {
        _RobotConnector.Send_OffLEDCode(LED.JoyL, 1);
    }
    void LED_L_Off_2()
    {
        _RobotConnector.Send_OffLEDCode(LED.JoyL, 2);
    }

    void LED_R_Off_0()
    {
        _RobotConnector.Send_OffLEDCode(LED.JoyR, 0);
    }
    void LED_R_Off_1()
    {
        _RobotConnector.Send_OffLEDCode(LED.JoyR, 1);
    }
    void LED_R_Off_2()
    {
        _RobotConnector.Send_OffLEDCode(LED.JoyR, 2);
    }

    public void U_LED()
    {
        // With no open connection, nothing is queued.
        if (!_RobotConnector._opened)
        {
            return;
        }

        // Queues all twelve main lights 0.01 s apart, turning on 0, 1 and 11 and the rest off. It
        // then has the connector send its main start code at 0.12 s, after the last light. D_LED,
        // L_LED and R_LED use the same schedule with lights 5–7, 8–10 and 2–4 on.
        Invoke("LED_M_On_0", 0f);
        Invoke("LED_M_On_1", 0.01f);
        Invoke("LED_M_Off_2", 0.02f);
        Invoke("LED_M_Off_3", 0.03f);
        Invoke("LED_M_Off_4", 0.04f);
        Invoke("LED_M_Off_5", 0.05f);
        Invoke("LED_M_Off_6", 0.06f);
        Invoke("LED_M_Off_7", 0.07f);
        Invoke("LED_M_Off_8", 0.08f);
        Invoke("LED_M_Off_9", 0.09f);
        Invoke("LED_M_Off_10", 0.10f);
        Invoke("LED_M_On_11", 0.11f);
        _RobotConnector.Invoke("Send_StartLED_MainCode", 0.12f);

    }
    public void D_LED()
    {
        if (!_RobotConnector._opened)
        {
            return;
        }

        Invoke("LED_M_Off_0", 0f);
        Invoke("LED_M_Off_1", 0.01f);
        Invoke("LED_M_Off_2", 0.02f);
        Invoke("LED_M_Off_3", 0.03f);
        Invoke("LED_M_Off_4", 0.04f);
        Invoke("LED_M_On_5", 0.05f);
        Invoke("LED_M_On_6", 0.06f);
        Invoke("LED_M_On_7", 0.07f);
        Invoke("LED_M_Off_8", 0.08f);
        Invoke("LED_M_Off_9", 0.09f);
        Invoke("LED_M_Off_10", 0.10f);
        Invoke("LED_M_Off_11", 0.11f);
        _RobotConnector.Invoke("Send_StartLED_MainCode", 0.12f);

    }
    public void L_LED()
    {
        if (!_RobotConnector._opened)
        {
            return;
        }

        Invoke("LED_M_Off_0", 0f);
        Invoke("LED_M_Off_1", 0.01f);
        Invoke("LED_M_Off_2", 0.02f);
        Invoke("LED_M_Off_3", 0.03f);
        Invoke("LED_M_Off_4", 0.04f);
        Invoke("LED_M_Off_5", 0.05f);
        Invoke("LED_M_Off_6", 0.06f);
        Invoke("LED_M_Off_7", 0.07f);
        Invoke("LED_M_On_8", 0.08f);
        Invoke("LED_M_On_9", 0.09f);
        Invoke("LED_M_On_10", 0.10f);
        Invoke("LED_M_Off_11", 0.11f);
        _RobotConnector.Invoke("Send_StartLED_MainCode", 0.12f);

    }
    public void R_LED()
    {
        if (!_RobotConnector._opened)
        {
            return;
        }

        Invoke("LED_M_Off_0", 0f);
        Invoke("LED_M_Off_1", 0.01f);
        Invoke("LED_M_On_2", 0.02f);
        Invoke("LED_M_On_3", 0.03f);
        Invoke("LED_M_On_4", 0.04f);
        Invoke("LED_M_Off_5", 0.05f);
        Invoke("LED_M_Off_6", 0.06f);
        Invoke("LED_M_Off_7", 0.07f);
        Invoke("LED_M_Off_8", 0.08f);
        Invoke("LED_M_Off_9", 0.09f);
        Invoke("LED_M_Off_10", 0.10f);
        Invoke("LED_M_Off_11", 0.11f);
        _RobotConnector.Invoke("Send_StartLED_MainCode", 0.12f);

    }

    public void Reset_LED()
    {
        if (!_RobotConnector._opened)
        {
            return;
        }

        // Turns off all twelve main lights and then three lights on each joystick side, one every
        // 0.01 s. The three start codes follow at 0.18 to 0.20 s, after the last off at 0.17 s.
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
        // Returns the cube to the start point at height 2960, facing forward. Setting _bIsMove
        // restarts both motion and the timer, and _fTime is zeroed in the same call, so the
        // displayed time restarts on the next Update.
        _trCube.localPosition = new Vector3(0, 2960, 0);
        _trCube.localEulerAngles = Vector3.zero;
        _Game_Maze_Cube._bIsMove = true;
        RandomPositionTarget();
        _fTime = 0;
        _RobotConnector.Send_Evevt_Start();
    }
}
