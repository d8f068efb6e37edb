/*
 * Runs a drone dodging game from the controller readings held in RobotConnector. Each frame it
 * turns stick, button or motion readings into height, yaw and move inputs, and moves the drone in
 * control mode 1 or 3. While _bPlay is set it also spawns walls at a shrinking interval, and it
 * runs the crash camera shake and handles button presses. Walls made here get a reference back, so
 * they can read _bPlay and _bReset and call Crash. Reset_LED turns off every controller LED
 * through delayed sends.
 */
using UnityEngine;

public class Game_Drone : MonoBehaviour
{

    #region RobotConnector 
    public RobotConnector _RobotConnector;
    #endregion;

    #region Keypad

    public bool _bKeyboardMode;

    public float _fTarget_Hight = -486f;
    public float _Cur_Hight = -486f;
    public float _fCurFB = 1079f;
    /// <summary>
    /// Raw height input, held in 1..1023 by Update_InputKey and mapped to _Cur_Hight.
    /// </summary>
    float _fHight;
    int _nKey_W;
    int _nKey_S;
    int _nKey_A;
    int _nKey_D;
    int _nKey_Up;
    int _nKey_Down;
    int _nKey_Left;
    int _nKey_Right;
    int _nKey_Space;

    public UISprite _sprKey_W;
    public UISprite _sprKey_S;
    public UISprite _sprKey_A;
    public UISprite _sprKey_D;
    public UISprite _sprKey_Up;
    public UISprite _sprKey_Down;
    public UISprite _sprKey_Left;
    public UISprite _sprKey_Right;
    public UISprite _sprKey_Space;
    #endregion;

    #region Control
    public bool _bIsControlType1;

    public Transform _trMoveTarget;
    
    public UILabel _lblControlMode;
    #endregion;

    #region Drone_1
    public Transform _trDrone;
    public Transform _trInnerDrone;
    
    public float _fCurLR;
    public float _fCurZ;
    float _fAngLR;
    float _fCurAngLR;
    float _fAngFB;
    float _fCurAngFB;

    /// <summary>
    /// Idle bob offset between 0 and 20; it is recomputed only while every input axis is near zero
    /// and otherwise keeps its last value.
    /// </summary>
    float _fSin;
    #endregion;

    #region Drone_3
    public Transform _trDronDirection;
    public Transform _trDronHight;

    public Transform _trDronX;
    public Transform _trDronY;

    float _fTarget_Xp;
    float _fTarget_Xm;
    float _fTarget_Yp;
    float _fTarget_Ym;
    float _fTarget_Zp;
    float _fTarget_Zm;
    #endregion;

    #region Direction
    public Transform _trDirectionTarget;
    public Transform _trDirectionUI;
    public Transform _trDirectionUIOffset;
    #endregion;

    #region Wall
    public Transform _trWallCase;
    public GameObject _goWall;

    /// <summary>
    /// Six spawn spots in two rows of three columns.
    /// </summary>
    Vector3 _v3WallPos1 = new Vector3(-1400, 512, 0);
    Vector3 _v3WallPos2 = new Vector3(0, 512, 0);
    Vector3 _v3WallPos3 = new Vector3(1400, 512, 0);
    Vector3 _v3WallPos4 = new Vector3(-1400, -512, 0);
    Vector3 _v3WallPos5 = new Vector3(0, -512, 0);
    Vector3 _v3WallPos6 = new Vector3(1400, -512, 0);

    public int _nGameLevel = 1;
    public float _fWallTime;

    public bool _bReset;
    #endregion;

    #region Time
    public UILabel _lblTime;
    public UILabel _lblHighScore;
    public float _fTime;
    public float _fHighScore;

    string _strTime_M;
    string _strTime_S;
    string _strTime_C;
    #endregion;

    #region Damage
    public Transform _trCamera;
    public float _fSineTime;
    #endregion;

    #region GameReset
    public Auto_Alpha _scrRerset;
    #endregion;


    #region Check_Btn
    public bool _bBtn_U_Check;
    public bool _bBtn_D_Check;
    public bool _bBtn_L_Check;
    public bool _bBtn_R_Check;
    public bool _bBtn_L2_Check;
    public bool _bBtn_R2_Check;
    #endregion;

    public float _fInput_LX;
    public float _fInput_LY;
    public float _fInput_RX;
    public float _fInput_RY;

    public bool _bPlay = true;

    private void Start()
    {
        _lblHighScore.text = string.Empty;
    }

    /// <summary>
    /// Order matters: inputs are read before the drone moves, and Update_Check_Btn runs last, so
    /// the press checks earlier in the frame compare against the previous frame's buttons.
    /// </summary>
    private void Update()
    {
        Update_InputKey();

        if (_bIsControlType1)
            Update_Control_1();
        else
            Update_Control_3();

        Update_CreateWallPtn();
        Update_Damage();
        Update_ChangeHeadless();
        Update_StartGame();
        Update_Check_Btn();
    }

    #region Cross_UpDate_Func
    void Update_Check_Btn()
    {
        _bBtn_U_Check = _RobotConnector._bBtn_U;
        _bBtn_D_Check = _RobotConnector._bBtn_D;
        _bBtn_L_Check = _RobotConnector._bBtn_L;
        _bBtn_R_Check = _RobotConnector._bBtn_R;
        _bBtn_L2_Check = _RobotConnector._bLB;
        _bBtn_R2_Check = _RobotConnector._bRB;
    }
    /// <summary>
    /// Fires once per new press of LB, because the state stored in the last frame must still be
    /// false.
    /// </summary>
    void Update_ChangeHeadless()
    {
        if (_bBtn_L2_Check == false && _RobotConnector._bLB == true)
            Change_ControlMode();
    }
    /// <summary>
    /// A new press of the D button plays the reset effect and restarts the run.
    /// </summary>
    void Update_StartGame()
    {
        if (_bBtn_D_Check == false && _RobotConnector._bBtn_D == true)
        {
            _scrRerset.StartEffect();
            GameReset();
        }
    }
    void Update_InputKey()
    {
        _fInput_LX = Value_Codron2Joy(_RobotConnector._LX);
        _fInput_LY = Value_Codron2Joy(_RobotConnector._LY);

        _fInput_RX = Value_Codron2Joy(_RobotConnector._RX);
        _fInput_RY = Value_Codron2Joy(_RobotConnector._RY);

        // Without the joystick, U alone climbs at 100 and R alone descends at -100, while both or
        // neither give 0. The motion sensor drives movement: an accY of 137 gives RX = (137 - 127)
        // * 3 = 30.
        if (_RobotConnector._main._UI_IOT._bIsJoystickUse == false)
        {
            _fInput_LX = 0f;
            if (_RobotConnector._bBtn_U && _RobotConnector._bBtn_R == false)
                _fInput_LY = 100f;
            else if(_RobotConnector._bBtn_U == false && _RobotConnector._bBtn_R)
                _fInput_LY = -100f;
            else 
                _fInput_LY = 0f;
            _fInput_RX = (_RobotConnector._nMotion_accY - 127) * 3;
            _fInput_RY = -(_RobotConnector._nMotion_accX - 127) * 3;
        }

        // Height grows by five times LY per second, so holding U raises it 500 per second until it
        // stops at 1023; it never drops below 1.
        _fHight += Time.deltaTime * _fInput_LY * 5f;
        if (_fHight > 1023f)
            _fHight = 1023f;
        else if (_fHight < 1)
            _fHight = 1;

        // _fCurZ is the yaw angle, turning at twice LX per second with no limit.
        _fCurZ += Time.deltaTime * _fInput_LX * 2f;
    }

    #endregion;

    public void Update_Control_1()
    {
        if (_fHight == 0f)
            _fHight = 1f;
        
        // Maps height 1..1023 to about -484..1512; for example, 512 gives 514.
        _Cur_Hight = 2000f * _fHight / 1024f - 486f;

        if (Mathf.Abs(_fInput_LY) < 10f && Mathf.Abs(_fInput_LX) < 10f && Mathf.Abs(_fInput_RY) < 10f && Mathf.Abs(_fInput_RX) < 10f)
            _fSin = (Mathf.Sin(Time.time * 5f) + 1) * 10f;

        // In this mode the left-right and forward values are per-frame offsets placed on
        // _trMoveTarget. The drone copies that target's world x and z and is then clamped to x
        // within ±2000 and z within 1079..5079.
        _fCurLR = Time.deltaTime * _fInput_RX * 7f;
        _fAngLR = _fInput_RX * 0.2f;

        // 전후진
        _fCurFB = Time.deltaTime * _fInput_RY * 7f;
        _fAngFB = _fInput_RY * 0.2f;

        // Height eases toward the target plus the bob, closing the gap at ten times its size per
        // second.
        _trDrone.localPosition = new Vector3(_trDrone.localPosition.x, _trDrone.localPosition.y + (_Cur_Hight + _fSin - _trDrone.localPosition.y) * Time.deltaTime * 10f, _trDrone.localPosition.z);

        _trMoveTarget.localPosition = new Vector3(_fCurLR, 0f, _fCurFB);

        // 이동
        _trDrone.position = new Vector3(_trMoveTarget.position.x, _trDrone.position.y, _trMoveTarget.position.z);

        if (_trDrone.localPosition.x > 2000f)
            _trDrone.localPosition = new Vector3(2000f, _trDrone.localPosition.y, _trDrone.localPosition.z);
        else if (_trDrone.localPosition.x < -2000f)
            _trDrone.localPosition = new Vector3(-2000f, _trDrone.localPosition.y, _trDrone.localPosition.z);

        if (_trDrone.localPosition.z > 5079f)
            _trDrone.localPosition = new Vector3(_trDrone.localPosition.x, _trDrone.localPosition.y, 5079f);
        else if (_trDrone.localPosition.z < 1079f)
            _trDrone.localPosition = new Vector3(_trDrone.localPosition.x, _trDrone.localPosition.y, 1079f);

        
        // Tilt follows the stick at rate 5; yaw goes on the outer transform and tilt on the inner
        // one.
        _fCurAngLR += (_fAngLR - _fCurAngLR) * Time.deltaTime * 5f;
        _fCurAngFB += (_fAngFB - _fCurAngFB) * Time.deltaTime * 5f;

        _trDrone.localEulerAngles = new Vector3(0f, _fCurZ, 0f);
        _trInnerDrone.localEulerAngles = new Vector3(_fCurAngFB, 0f, -_fCurAngLR);

        _trDrone.localEulerAngles = new Vector3(0f, _trDrone.localEulerAngles.y, 0f);
    }

    public void Update_Control_3()
    {
        if (_fHight == 0f)
            _fHight = 1f;      

        _Cur_Hight = 2000f * _fHight / 1024f - 486f;

        if (Mathf.Abs(_fInput_LY) < 10f && Mathf.Abs(_fInput_LX) < 10f && Mathf.Abs(_fInput_RY) < 10f && Mathf.Abs(_fInput_RX) < 10f)
            _fSin = (Mathf.Sin(Time.time * 5f) + 1) * 10f;

        // Mode 3 accumulates absolute targets at 10 units per second per input step, clamped to
        // the same area as mode 1, and the drone eases toward them on all three axes.
        _fCurLR = _fCurLR + Time.deltaTime * _fInput_RX * 10f;
        _fAngLR = _fInput_RX * 0.2f;

        if (_fCurLR > 2000f)
            _fCurLR = 2000f;
        else if (_fCurLR < -2000f)
            _fCurLR = -2000f;
        
        // 전후진
        _fCurFB = _fCurFB + Time.deltaTime * _fInput_RY * 10f;
        _fAngFB = _fInput_RY * 0.2f;

        if (_fCurFB > 5079f)
            _fCurFB = 5079f;
        else if (_fCurFB < 1079f)
            _fCurFB = 1079f;

        _trDrone.localPosition = new Vector3(_trDrone.localPosition.x + (_fCurLR - _trDrone.localPosition.x) * Time.deltaTime * 10f, _trDrone.localPosition.y + (_Cur_Hight + _fSin - _trDrone.localPosition.y) * Time.deltaTime * 10f, _trDrone.localPosition.z + (_fCurFB - _trDrone.localPosition.z) * Time.deltaTime * 10f);

        _fCurAngLR += (_fAngLR - _fCurAngLR) * Time.deltaTime * 5f;
        _fCurAngFB += (_fAngFB - _fCurAngFB) * Time.deltaTime * 5f;

        // Here yaw goes on the inner transform and tilt on the outer one, the reverse of mode 1.
        _trInnerDrone.localEulerAngles = new Vector3(0f, _fCurZ, 0f);
        _trDrone.localEulerAngles = new Vector3(_fCurAngFB, 0f, -_fCurAngLR);

        _trInnerDrone.localEulerAngles = new Vector3(0f, _trInnerDrone.localEulerAngles.y, 0f);
    }

    /// <summary>
    /// Switching into mode 3 seeds its targets from the current position, so the drone eases from
    /// where it is rather than toward older targets.
    /// </summary>
    public void Change_ControlMode()
    {
        _bIsControlType1 = !_bIsControlType1;
        if(_bIsControlType1)
        {
            _lblControlMode.text = "1";
        }
        else
        {
            _lblControlMode.text = "3";

            _fCurLR = _trDrone.localPosition.x;
            _fCurFB = _trDrone.localPosition.z;
        }
    }


    #region Wall_CRT
    void Update_CreateWallPtn()
    {
        if (_bPlay == false)
            return;

        _fTime += Time.deltaTime;
        // Shows the run time as minutes, seconds and hundredths; 75.5 s reads 01:15.50.
        _strTime_M = string.Format("{0:d2}", (int)Mathf.Floor(_fTime / 60));
        _strTime_S = string.Format("{0:d2}", (int)Mathf.Floor(_fTime - (int)Mathf.Floor(_fTime / 60) * 60));
        _strTime_C = string.Format("{0:d2}", (int)((_fTime - (int)Mathf.Floor(_fTime)) * 100f));
        _lblTime.text = _strTime_M + ":" + _strTime_S + "." + _strTime_C;

        _fWallTime += Time.deltaTime;
        // The spawn interval is 3 minus 0.05 times the run time, for example 2 s at 20 s, and it
        // reaches its floor of 0.3 s at 54 s.
        if (_fWallTime > 3f - _fTime * 0.05f && _fWallTime > 0.3f)
        {
            // Spawning clears _bReset, which stops older walls from rising away after a reset.
            _bReset = false;
            _fWallTime = 0f;

            // The integer Range excludes 6, so each of the six positions is equally likely.
            int nRandPtn = Random.Range(0, 6);
            switch (nRandPtn)
            {
                case 0:
                    InstantiateWall().localPosition = _v3WallPos1;
                    break;

                case 1:
                    InstantiateWall().localPosition = _v3WallPos2;
                    break;

                case 2:
                    InstantiateWall().localPosition = _v3WallPos3;
                    break;

                case 3:
                    InstantiateWall().localPosition = _v3WallPos4;
                    break;

                case 4:
                    InstantiateWall().localPosition = _v3WallPos5;
                    break;

                case 5:
                    InstantiateWall().localPosition = _v3WallPos6;
                    break;

                default:
                    InstantiateWall().localPosition = _v3WallPos1;
                    break;
            }
        }
    }

    Transform InstantiateWall()
    {
        // Gives the wall's script this game so it can check play and reset state and report a
        // crash. The wall is then parented under the wall case at unit scale.
        GameObject go = Instantiate(_goWall);
        Each_Wall scr = go.GetComponentInChildren<Each_Wall>();
        if (scr != null)
            scr._Game_Drone = this;
        go.transform.parent = _trWallCase;
        go.transform.localScale = Vector3.one;
        return go.transform;
    }

    /// <summary>
    /// Stops the timer, spawning and wall movement, records the score, starts a shake value of 2
    /// and sends the fail event.
    /// </summary>
    public void Crash()
    {
        _bPlay = false;
        Change_HighScore();
        _fSineTime = 2f;
        _RobotConnector.Send_Evevt_Fail();
    }
    #endregion

    void Update_Damage()
    {
        if (_fSineTime <= 0f)
            return;
        // The shake value falls by 2 per second, so shaking lasts about one second, with an
        // amplitude of 20 times the value around a height of 300.
        _fSineTime -= Time.deltaTime * 2f;
        _trCamera.localPosition = new Vector3(Mathf.Sin(Time.time * 100f) * _fSineTime * 20f, Mathf.Sin(Time.time * 122f) * _fSineTime * 20f + 300f, Mathf.Sin(Time.time * 155f) * _fSineTime * 20f);
    }

    public void Change_HighScore()
    {
        // A zero high score counts as no score yet, so the first crash always records.
        if (_fTime > _fHighScore || _fHighScore == 0f)
        {
            _fHighScore = _fTime;
            _lblHighScore.text = _lblTime.text;
        }
    }

    public void Mode_Keyboard()
    {
        _bKeyboardMode = true;
        ResetDron();
    }

    public void Mode_Normal()
    {
        _bKeyboardMode = false;
        // Normal mode always falls back to control mode 3.
        _bIsControlType1 = false;
        _lblControlMode.text = "3";
        ResetDron();
    }

    public void ResetDron()
    {
        _fCurLR = 0f;
        _Cur_Hight = -486f;
        _fCurFB = 1079f;
        _fCurZ = 0f;
        // A height input of 0 is raised to 1 by the next Update_InputKey.
        _fHight = 0f;
        _trDrone.localPosition = new Vector3(0, _Cur_Hight, _fCurFB );
    }

    float Value_Codron2Joy(int p_Joy)
    {
        // Readings above 100 are read as negative byte values: 250 becomes -6, while 100 stays
        // 100.
        if (p_Joy > 100)
            p_Joy -= 256;
        return p_Joy;
    }

    /// <summary>
    /// One method per channel and index, so each send can be scheduled by name through Invoke.
    /// </summary>
    void LED_M_Off_0() { _RobotConnector.Send_OffLEDCode(0, 0);     }
    void LED_M_Off_1() { _RobotConnector.Send_OffLEDCode(0, 1);     }
    void LED_M_Off_2() { _RobotConnector.Send_OffLEDCode(0, 2);     }
    void LED_M_Off_3() { _RobotConnector.Send_OffLEDCode(0, 3);     }
    void LED_M_Off_4() { _RobotConnector.Send_OffLEDCode(0, 4);     }
    void LED_M_Off_5() { _RobotConnector.Send_OffLEDCode(0, 5);     }
    void LED_M_Off_6() { _RobotConnector.Send_OffLEDCode(0, 6);     }
    void LED_M_Off_7() { _RobotConnector.Send_OffLEDCode(0, 7);     }
    void LED_M_Off_8() { _RobotConnector.Send_OffLEDCode(0, 8);     }
    void LED_M_Off_9() { _RobotConnector.Send_OffLEDCode(0, 9);     }
    void LED_M_Off_10() { _RobotConnector.Send_OffLEDCode(0, 10);   }
    void LED_M_Off_11() { _RobotConnector.Send_OffLEDCode(0, 11);   }

    void LED_L_Off_0() { _RobotConnector.Send_OffLEDCode(1, 0);     }
    void LED_L_Off_1() { _RobotConnector.Send_OffLEDCode(1, 1);     }
    void LED_L_Off_2() { _RobotConnector.Send_OffLEDCode(1, 2);     }
   
    void LED_R_Off_0() { _RobotConnector.Send_OffLEDCode(2, 0);     }
    void LED_R_Off_1() { _RobotConnector.Send_OffLEDCode(2, 1);     }
    void LED_R_Off_2() { _RobotConnector.Send_OffLEDCode(2, 2);     }

    public void Reset_LED()
    {
        // Sends nothing while the connection is closed. Otherwise it turns off main LEDs 0..11,
        // then left and right LEDs 0..2, one every 0.01 s, and sends the three start codes
        // afterwards.
        if (_RobotConnector._opened == false)
            return;

        Invoke("LED_M_Off_0", 0.0f);
        Invoke("LED_M_Off_1", 0.01f);
        Invoke("LED_M_Off_2", 0.02f);
        Invoke("LED_M_Off_3", 0.03f);
        Invoke("LED_M_Off_4", 0.04f);
        Invoke("LED_M_Off_5", 0.05f);
        Invoke("LED_M_Off_6", 0.06f);
        Invoke("LED_M_Off_7", 0.07f);
        Invoke("LED_M_Off_8", 0.08f);
        Invoke("LED_M_Off_9", 0.09f);
        Invoke("LED_M_Off_10", 0.1f);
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
        ResetDron();
        _fTime = 0;
        _nGameLevel = 1;
        _fWallTime = 0;
        // _bReset makes existing walls rise out and be destroyed until the next wall spawns.
        _bReset = true;
        _bPlay = true;
        _RobotConnector.Send_Evevt_Start();
    }
}
