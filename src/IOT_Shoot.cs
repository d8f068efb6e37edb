/*
 * Runs a survival game in which controller tilt steers a play board while bullets spawn at the
 * arena edges, each given the board as its target. A timer counts up while _bPlay is set, and
 * every 10 seconds past 10 raises the level, which sets both how many bullets spawn each second
 * and how fast they move. The U button recalibrates the controller's motion sensor and D restarts
 * the round. Presses are detected against the button states copied at the end of each Update.
 */
using UnityEngine;

public class IOT_Shoot : MonoBehaviour
{
    public RobotConnector _RobotConnector;

    public UILabel _lblTime;
    public UILabel _lblHighScore;
    public float _fTime;
    public float _fHighScore;
    /// <summary>
    /// Starts true, so the timer runs as soon as the scene starts.
    /// </summary>
    public bool _bPlay = true;

    string _strTime_M;
    string _strTime_S;
    string _strTime_C;

    public Transform _trPlayBoard;
    public float _fPos_X;
    public float _fPos_Z;

    public float _fX;
    public float _fY;
    public Transform _trAcc;

    public Auto_Alpha _sprDont_Rotate;
    public Auto_Alpha _scrRerset;



    public Transform _trGround;
    public GameObject _goBulletCase;
    public GameObject _pfBullet;
    public float _fBulletInterval;

    public GameObject _goEF;

    /// <summary>
    /// Bullets spawned per second; their speed is a fifth of this value.
    /// </summary>
    public int _nGameLevel = 1;

    // Use this for initialization
    void Start ()
    {
        _lblHighScore.text = string.Empty;
    }

    // Update is called once per frame
    void Update()
    {
        Update_Game();
        Update_Key();
        Update_Controll();

        // Must stay last so Update_Key sees the previous frame's button states.
        Update_Check_Btn();
    }
    void Update_Game()
    {
        if (!_bPlay) return;
        _fTime += Time.deltaTime;
        // Formats minutes, seconds and hundredths; for example 75.4 shows "01:15.40".
        _strTime_M = string.Format("{0:d2}", (int)Mathf.Floor(_fTime / 60));
        _strTime_S = string.Format("{0:d2}", (int)Mathf.Floor(_fTime - Mathf.Floor(_fTime / 60) * 60));
        _strTime_C = string.Format("{0:d2}", (int)((_fTime - Mathf.Floor(_fTime)) * 100));
        _lblTime.text = (_strTime_M + ":" + _strTime_S + "." + _strTime_C);

        // Below 10 s no branch matches and the level keeps its value, which GameReset sets to 1.
        if (_fTime > 150) _nGameLevel = 15;
        else if (_fTime > 140) _nGameLevel = 14;
        else if (_fTime > 130) _nGameLevel = 13;
        else if (_fTime > 120) _nGameLevel = 12;
        else if (_fTime > 110) _nGameLevel = 11;
        else if (_fTime > 100) _nGameLevel = 10;
        else if (_fTime > 90) _nGameLevel = 9;
        else if (_fTime > 80) _nGameLevel = 8;
        else if (_fTime > 70) _nGameLevel = 7;
        else if (_fTime > 60) _nGameLevel = 6;
        else if (_fTime > 50) _nGameLevel = 5;
        else if (_fTime > 40) _nGameLevel = 4;
        else if (_fTime > 30) _nGameLevel = 3;
        else if (_fTime > 20) _nGameLevel = 2;
        else if (_fTime > 10) _nGameLevel = 1;

        _fBulletInterval += Time.deltaTime;
        if (_fBulletInterval >= 1)
        {
            for (int i = 0; i < _nGameLevel; i++)
            {
                // At 35 s the level is 3, so 3 bullets spawn each second at speed 0.6.
                Spawn_Bullet(_nGameLevel * 0.2f);
            }            
            _fBulletInterval = 0;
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
            _scrRerset.StartEffect();
            GameReset();
        }
    }

    public bool _bBtn_U_Check;
    public bool _bBtn_D_Check;
    public bool _bBtn_L_Check;
    public bool _bBtn_R_Check;
    void Update_Check_Btn()
    {
        this._bBtn_U_Check = this._RobotConnector._bBtn_U;
        this._bBtn_D_Check = this._RobotConnector._bBtn_D;
        this._bBtn_L_Check = this._RobotConnector._bBtn_L;
        this._bBtn_R_Check = this._RobotConnector._bBtn_R;
    }

    public void Update_Controll()
    {
        // The axis readings are centred on 127; the offset is clamped to ±30 and shown on _trAcc,
        // with X and Y swapped and X negated.
        _fX = _RobotConnector._nMotion_accX - 127;
        _fY = _RobotConnector._nMotion_accY - 127;
        if (_fX >= 30) _fX = 30;
        else if (_fX <= -30) _fX = -30;
        if (_fY >= 30) _fY = 30;
        else if (_fY <= -30) _fY = -30;
        _trAcc.localPosition = new Vector3(_fY, -_fX, 0);

        // The indicator moves even when play has stopped; the board does not.
        if (!_bPlay) return;
        // Tilt Y moves the board along X and tilt X along negative Z, at up to 30 * 20 = 600 units
        // per second, clamped to ±845 by ±420.
        _fPos_X = _trPlayBoard.localPosition.x + _fY * Time.deltaTime * 20;
        _fPos_Z = _trPlayBoard.localPosition.z - _fX * Time.deltaTime * 20;
        if (_fPos_X >= 845) _fPos_X = 845;
        else if (_fPos_X <= -845) _fPos_X = -845;
        if (_fPos_Z >= 420) _fPos_Z = 420;
        else if (_fPos_Z <= -420) _fPos_Z = -420;
        _trPlayBoard.localPosition = new Vector3(_fPos_X, _trPlayBoard.localPosition.y, _fPos_Z);
    }

    public void Spawn_Bullet(float p_Speed)
    {
        GameObject _goNew = (GameObject)Instantiate(_pfBullet);
        _goNew.name = "Bullet";
        _goNew.transform.parent = _goBulletCase.transform;
        _goNew.transform.localScale = Vector3.one;
        Each_Bullet2 _scrNew = _goNew.GetComponent<Each_Bullet2>();
        _scrNew._IOT_Shoot = this;
        _scrNew._trTarget = _trPlayBoard;
        _scrNew._fSpeed = p_Speed;

        // Picks a random point in the ±930 by ±530 rectangle, then pins one coordinate to an edge.
        // Random.Range(1, 5) yields 1 to 4, so one of four sides is chosen evenly.
        float _fBulletPos_X = Random.Range(-930f, 930f);
        float _fBulletPos_Z = Random.Range(-530f, 530f);
        switch (Random.Range(1, 5))
        {
            case 1:
                _fBulletPos_X = -930;
                break;
            case 2:
                _fBulletPos_X = 930;
                break;
            case 3:
                _fBulletPos_Z = -530;
                break;
            case 4:
                _fBulletPos_Z = 530;
                break;
            default:
                _fBulletPos_X = -930;
                break;
        }
        _goNew.transform.localPosition = new Vector3(_fBulletPos_X, 6, _fBulletPos_Z);        
    }

    public void Change_HighScore()
    {
        // The longest survival time wins. A zero high score counts as unset, so the first call
        // always records. The label text is copied so the display matches the stored time.
        if (_fTime > _fHighScore || _fHighScore == 0)
        {
            _fHighScore = _fTime;
            _lblHighScore.text = _lblTime.text;
        }
    }

    public void GameOver()
    {
        // Only sends the fail event; _bPlay and the timer are left as they are here.
        _RobotConnector.Send_Evevt_Fail();
    }

    void Reset_Gyro()
    {
        // Calibration is only sent on an open connection, and the "don't rotate" effect is shown
        // first.
        if (!_RobotConnector._opened) return;
        _sprDont_Rotate.StartEffect();
        _RobotConnector.Send_StartMotionCalCode();
    }

    public void GameReset()
    {
        _bPlay = true;
        _fTime = 0;
        _fBulletInterval = 0;
        _nGameLevel = 1;

        _trPlayBoard.localPosition = new Vector3(0, _trPlayBoard.localPosition.y, 0);
        _fPos_X = 0;
        _fPos_Z = 0;

        // Destroying the case discards every live bullet; new bullets go into the fresh case
        // placed at height 6 under the ground.
        Destroy(_goBulletCase);
        _goBulletCase = new GameObject();
        _goBulletCase.name = "BulletCase";
        _goBulletCase.transform.parent = _trGround;
        _goBulletCase.transform.localPosition = new Vector3(0, 6, 0);
        _goBulletCase.transform.localScale = Vector3.one;

        _RobotConnector.Send_Evevt_Start();
    }
}
