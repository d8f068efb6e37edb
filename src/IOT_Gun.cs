/*
 * Runs a timed shooting round: the gun is aimed by the robot's gyro angles, and shots come from
 * the joystick trigger or button R. Targets appear every 3 seconds. The timer counts up until six
 * hits with no miss, or until the first miss, stops it. Bullets and targets are spawned under one
 * container object, so GameReset clears them all by destroying that container and making a new
 * one. Update calls Update_Check_Btn last. The _bBtn_*_Check flags therefore hold the previous
 * frame's buttons, and each "!check && current" test acts only on the frame a button is pressed.
 */
using UnityEngine;

public class IOT_Gun : MonoBehaviour 
{
    public RobotConnector _RobotConnector;
    public Transform _trGun_Outer;
    public Transform _trGun_Inner;
    public Transform _trBulletPoint;
    public GameObject _goBullet;

    public bool _bIsTriggerOn;

    public GameObject _goBulletCase;
    public Transform _trBullets;
    public int _nBulletNum = 12;
    public int _nBulletNum_Count;

    public UILabel _lblSenstive;

    public float _fX;
    public float _fY;
    public float _fZ;

    public Transform _trTrigger;
    public float _fTriggerAng;

    public Auto_Alpha _Auto_Alpha_Fire;

    public AudioSource _aud_Fire;
    public AudioSource _aud_Reload;
    public AudioSource _aud_Trigger;

    public float _fRecoil;

    //------------------------------------

    public float _fTargetCreateTime;
    public GameObject _goTarget_Gun;

    public Transform _trLine_Start;
    public Transform _trLine_End;
    public LineRenderer _linLine;
    public Transform _trLaserBall;
    public Auto_Alpha _sprDont_Rotate;

    //------------------------------------
    
    public UILabel _lblBullet_Hit;
    public UILabel _lblBullet_Miss;

    public bool _bPlay = true;
    public UILabel _lblTime;
    public UILabel _lblHighScore;
    public float _fTime;
    public float _fHighScore;
    string _strTime_M;
    string _strTime_S;
    string _strTime_C;

    public int _nFirePoint;
    public int _nHitPoint;
    public int _nMissPoint;
    //------------------------------------
    public float _fSenstive = 1;
    public int _nChangeSenstive = 60;

    public bool _bBtn_U_Check;
    public bool _bBtn_D_Check;
    public bool _bBtn_L_Check;
    public bool _bBtn_R_Check;
    
    void Start()
    {
        _lblHighScore.text = string.Empty;
    }

    public void Change_Senstive()
    {
        // The percentage from 0 to 100 scales the gyro angles. For example, 60 gives a factor of
        // 1.8 and 100 gives 3.
        _fSenstive = _nChangeSenstive * 0.03f;
        _lblSenstive.text = _nChangeSenstive.ToString() + " %";
    }

    public void Fire()
    {
        // The shot is counted before the UI update, so the miss label's denominator includes this
        // shot.
        _nFirePoint ++;
        Change_Bullet_UI();

        _Auto_Alpha_Fire.StartEffect();

        GameObject _newObj = (GameObject)Instantiate(_goBullet);
        _newObj.transform.parent = _goBulletCase.transform;

        _newObj.transform.localScale = new Vector3(50, 50, 50);

        _newObj.transform.position = _trBulletPoint.position;
        _newObj.transform.eulerAngles = _trBulletPoint.eulerAngles;
        
        Each_GunBullet _Each_GunBullet = _newObj.GetComponent<Each_GunBullet>();
        // Gives the bullet a back-reference so it can report to this gun.
        _Each_GunBullet._IOT_Gun = this;

        _aud_Fire.Play();
        // Pushes the inner gun back 100 units along z. Update_GunAction eases it back toward 0.
        _fRecoil = -100;

        _RobotConnector.Send_Evevt_Fire();
    }
    
    //------------------------ 매 씬 업데이트 -------------------------------------------

    public Vector3[] _v3Line = new Vector3[2];
    public RaycastHit _rayHit = new RaycastHit();

    void Update()
    {
        Update_Laser();

        Update_Trigger();
        Update_GunAction();
        Update_Key();
        Update_Create_Target();
        Update_Timer();
        Update_Check_Btn();
    }

    void Update_Laser()
    {
        // Casts 20 units along the laser start's forward axis. On a hit, the line end and the ball
        // go to the hit point. Otherwise the line is extended far out and the ball is moved away
        // to a fixed position.
        if (Physics.Raycast(_trLine_Start.position, _trLine_Start.forward, out _rayHit, 20))            
        {
            _trLine_End.position = _rayHit.point;
            _trLaserBall.position = _rayHit.point;
        }
        else
        {           
            _trLine_End.localPosition = new Vector3(0, -33, 5250);
            _trLaserBall.position = new Vector3(0, -33, -2000);
        }

        _v3Line[0].Set(_trLine_Start.position.x, _trLine_Start.position.y, _trLine_Start.position.z);
        _v3Line[1].Set(_trLine_End.position.x, _trLine_End.position.y, _trLine_End.position.z);
        _linLine.SetPositions(_v3Line);
    }

    void Update_Trigger()
    {
        if (_RobotConnector._main._UI_IOT._bIsJoystickUse)
        {
            // The more negative of the two stick axes sets the trigger angle. For example, LY 200
            // becomes -56, giving an angle of -22.4, which the line below turns into a +22.4
            // degree rotation.
            if (Value_Codron2Joy(_RobotConnector._LY) < 0 || Value_Codron2Joy(_RobotConnector._RY) < 0)       //트리거 당기기
            {
                if (Value_Codron2Joy(_RobotConnector._LY) < Value_Codron2Joy(_RobotConnector._RY))
                {
                    _fTriggerAng = Value_Codron2Joy(_RobotConnector._LY) * 0.4f;
                }
                else
                {
                    _fTriggerAng = Value_Codron2Joy(_RobotConnector._RY) * 0.4f;
                }
            }
            else
            {
                _fTriggerAng = 0;
            }

            _trTrigger.localEulerAngles = new Vector3(-_fTriggerAng, 0, 0);       //트리거 당기기
            
            //--------------------------------------------트리거 발동기
            if (!_bIsTriggerOn)
            {
                // Fires once when either stick goes below -90. It re-arms only when both are back
                // above -10. This gap stops one pull from firing repeatedly.
                if (Value_Codron2Joy(_RobotConnector._LY) < -90 || Value_Codron2Joy(_RobotConnector._RY) < -90) 
                {
                    _bIsTriggerOn = true;
                    Fire();
                }

            }
            if (Value_Codron2Joy(_RobotConnector._LY) > -10 && Value_Codron2Joy(_RobotConnector._RY) > -10)
            {
                _bIsTriggerOn = false;
            }

            //---------------------------------------------트리거 발동기
        }
        else
        {
            // Without the joystick, each new press of R fires one shot.
            if (!_bBtn_R_Check && _RobotConnector._bBtn_R)
            {
                Fire();
            }
        }
    }

    void Update_Key()
    {
        if (!_bBtn_U_Check && _RobotConnector._bBtn_U)
        {
            Reset_Gyro();
        }

        if (!_bBtn_D_Check && _RobotConnector._bBtn_D)
        {
            GameReset();
        }

        // With the joystick, L and R step sensitivity down or up by 10 within 0 to 100. Without
        // it, L alone cycles upward and wraps from 100 to 0.
        if (_RobotConnector._main._UI_IOT._bIsJoystickUse)
        {
            if (!_bBtn_L_Check && _RobotConnector._bBtn_L)
            {
                if (_nChangeSenstive > 0)
                {
                    _nChangeSenstive -= 10;
                    Change_Senstive();
                }
            }
            else if (!_bBtn_R_Check && _RobotConnector._bBtn_R && _nChangeSenstive < 100)
            {
                _nChangeSenstive += 10;
                Change_Senstive();
            }
        }
        else if (!_bBtn_L_Check && _RobotConnector._bBtn_L)
        {
            _nChangeSenstive += 10;

            if (_nChangeSenstive > 100)
            {
                _nChangeSenstive = 0;
            }

            Change_Senstive();
        }
    }

    public void Reload()
    {
        // Refills to 12 only when the count is exactly zero, then starts the LED sweep.
        if (_nBulletNum == 0)
        {
            _nBulletNum = 12;
            Set_LED();
            _aud_Reload.Play();
        }
    }

  
    private void Reset_Gyro()
    {
        // Without an open connection, nothing is sent and no effect is shown.
        if (!_RobotConnector._opened)
            return;

        _sprDont_Rotate.StartEffect();
        _RobotConnector.Send_StartMotionCalCode();
    }

    void Update_GunAction()
    {
        _fX = -_RobotConnector._nMotion_anglePitch * _fSenstive;
        _fY = _RobotConnector._nMotion_angleYaw * _fSenstive;
        _fZ = -_RobotConnector._nMotion_angleRoll * _fSenstive;

        // After scaling by sensitivity, each axis is clamped to plus or minus 80 degrees.
        if (_fX > 80)
        {
            _fX = 80;
        }
        else if (_fX < -80)
        {
            _fX = -80;
        }

        if (_fY > 80)
        {
            _fY = 80;
        }
        else if (_fY < -80)
        {
            _fY = -80;
        }

        if (_fZ > 80)
        {
            _fZ = 80;
        }
        else if (_fZ < -80)
        {
            _fZ = -80;
        }

        _trGun_Outer.localEulerAngles = new Vector3(_fX, _fY, _fZ);

        if (_fRecoil < 1)
        {
            // Each frame closes a deltaTime * 10 fraction of the distance to 0. At 60 fps, -100
            // becomes about -83.3. A long frame can overshoot past zero, and a value of 1 or more
            // is then snapped to 0 on the next frame.
            _fRecoil += Time.deltaTime * (- _fRecoil * 10);
        }
        else
        {
            _fRecoil = 0;
        }

        _trGun_Inner.localPosition = new Vector3(0, 0 ,_fRecoil);
    }
   
    //-----------------------

    public void Update_Create_Target()
    {
        _fTargetCreateTime += Time.deltaTime;

        if (_fTargetCreateTime > 3)
        {
            // Targets go into the same container as bullets, so GameReset removes them too.
            GameObject _newTarget = (GameObject)Instantiate(_goTarget_Gun);
            _newTarget.transform.parent = _goBulletCase.transform;
            _fTargetCreateTime = 0;
        }
    }

    //---------------------------
    public void Update_Timer()
    {
        if (!_bPlay)
            return;

        // Counts up, unlike the driving timer, and uses the same "MM:SS.cc" format. It stops once
        // _bPlay is cleared by a success or a miss.
        _fTime += Time.deltaTime;

        _strTime_M = string.Format("{0:d2}", (int)Mathf.Floor(_fTime / 60));
        _strTime_S = string.Format("{0:d2}", (int)Mathf.Floor(_fTime - Mathf.Floor(_fTime / 60) * 60));
        _strTime_C = string.Format("{0:d2}", (int)((_fTime - Mathf.Floor(_fTime)) * 100));
        _lblTime.text = _strTime_M + ":" + _strTime_S + "." + _strTime_C;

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
        if (p_Joy > 100)
        {
            // Values above 100 are read as negative by wrapping through 256: 200 becomes -56 and
            // 255 becomes -1. Values up to 100 pass through unchanged.
            p_Joy -= 256;
        }

        return p_Joy;
    }

    public void Set_LED()
    {
        if (!_RobotConnector._opened)
            return;

        // Walks LED indices 0 to 11, one every 0.01 s through Invoke. Indices below _nBulletNum
        // are lit and the rest turned off. After index 11 the counter returns to 0 and the main
        // LED code is sent.
        if (_nBulletNum_Count < _nBulletNum)
        {
            _RobotConnector.Send_OnLEDCode(0, (byte)_nBulletNum_Count, true, true, true);
        }
        else
        {
            _RobotConnector.Send_OffLEDCode(0, (byte)_nBulletNum_Count);
        }

        _nBulletNum_Count++;

        if (_nBulletNum_Count < 12)
        {
            Invoke("Set_LED", 0.01f);
        }
        else
        {
            _nBulletNum_Count = 0;
            _RobotConnector.Send_StartLED_MainCode();
        }
    }

    public void Change_Bullet_UI()
    {
        _lblBullet_Hit.text = _nHitPoint + " / 6";
        _lblBullet_Miss.text = _nMissPoint + " / " + _nFirePoint;

        // Success needs exactly 6 hits with no misses. The best time is checked at that moment,
        // and the timer stops so later shots do not count the success again.
        if (_bPlay && _nHitPoint == 6 && _nMissPoint == 0)
        {
            _bPlay = false;
            Change_HighScore();

            _RobotConnector.Send_Evevt_Success();
        }
    }

    public void Change_HighScore()
    {
        // A lower time is better. A stored zero means no best time exists yet, so the first
        // success always sets it. The label copies the formatted time at the moment of success.
        if (_fTime < _fHighScore || _fHighScore == 0)
        {
            _fHighScore = _fTime;

            _lblHighScore.text = _lblTime.text;
        }
    }

    public void Hit()
    {
        _nHitPoint += 1;
        Change_Bullet_UI();
        _RobotConnector.Send_Evevt_Get();
    }

    public void Miss()
    {
        // The fail event is sent only for the first miss of a round that has fewer than six hits.
        if (_nHitPoint < 6 && _nMissPoint == 0)
        {
            _RobotConnector.Send_Evevt_Fail();
        }
               
        _nMissPoint += 1;
        Change_Bullet_UI();

        // Any miss ends timing and blanks the time. A success recorded earlier keeps its
        // high-score label.
        _bPlay = false;
        _lblTime.text = "__:__.__";
    }

    public void GameReset()
    {
        // Dropping the old container removes every bullet and target spawned under it. The new
        // container is placed at the origin of _trBullets with unit scale.
        Destroy(_goBulletCase);
        _goBulletCase = new GameObject("BulletCase");     
        _goBulletCase.transform.parent = _trBullets;
        _goBulletCase.transform.localPosition = Vector3.zero;
        _goBulletCase.transform.localScale = Vector3.one;

        _nBulletNum = 12;
        _nBulletNum_Count = 0;

        Change_Senstive();

        // Change_Bullet_UI runs after the counters are zeroed, so it shows "0 / 6" and "0 / 0" and
        // cannot report a success.
        _bPlay = true; 
        _fTime = 0;

        _nFirePoint = 0;
        _nHitPoint = 0;
        _nMissPoint = 0;

        Change_Bullet_UI();

        _RobotConnector.Send_Evevt_Start();
    }
}
