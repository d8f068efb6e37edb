/*
 * Runs a 60-second driving round from robot readings: each frame counts the timer down, then
 * steers and moves the car, then checks the reset button. The car's heading and speed come from
 * the connector's motion values, or from the joystick's RY axis when the UI has joystick use on.
 * GetPoint_Car raises the score and moves the ball to a new spot. GameReset restores positions,
 * score and timer. Until GameReset first runs, _fTime holds its Inspector value, so a zero there
 * leaves the controls inert.
 */
using UnityEngine;

public class IOT_Drive : MonoBehaviour
{
    public RobotConnector _RobotConnector;
    public Transform _trCam;
    public int _nPoint;
    public GameObject _goCar;
    public Transform _trCar;
    public GameObject _goBG;
    public GameObject _goCarBall;

    public Transform _trWheelFL;
    public Transform _trWheelFR;

    public float _fCarRotate;
    public Transform _trTracePoint;
    public Transform _trCarBall;

    public AudioSource _snd_1Point;
    public AudioSource _snd_Engine;
    public AudioSource _snd_End;
    public AudioSource _snd_Start;

    public UILabel _lblTime;
    public float _fTime;
    string _strTime_M;
    string _strTime_S;
    string _strTime_C;

    public UILabel _lblScore;
    public UILabel _lblHighScore;
    public int _nHighScore;

    public Transform _trWheel;
    public Auto_Alpha _scrRerset;
    public Transform _trSpeed;
    public float _fSpeed;

    public bool _bIsBtnD;

    void Update()
    {
        Update_Time();
        Update_Controll();
        Update_Reset();
    }

    /// <summary>
    /// Clamps the countdown at zero. The isPlaying check makes the engine-to-end sound swap happen
    /// on one frame only. Example: 75.25 s is shown as minutes 01, seconds 15 and hundredths 25,
    /// that is "01:15.25".
    /// </summary>
    public void Update_Time()
    {
        _fTime -= Time.deltaTime;

        if (_fTime <= 0)
        {
            _fTime = 0;
        }

        if (_fTime == 0 && _snd_Engine.isPlaying)
        {
            _snd_Engine.Stop();
            _snd_End.Play();
        }

        _strTime_M = string.Format("{0:d2}", (int)Mathf.Floor(_fTime / 60));
        _strTime_S = string.Format("{0:d2}", (int)Mathf.Floor(_fTime - Mathf.Floor(_fTime / 60) * 60));
        _strTime_C = string.Format("{0:d2}", (int)((_fTime - Mathf.Floor(_fTime)) * 100));
        _lblTime.text = _strTime_M + ":" + _strTime_S + "." + _strTime_C;
    }

    public void Update_Controll()
    {
        if (_fTime <= 0)
            return;

        // Subtracting 127 centres the tilt reading, so a reading of 127 gives straight wheels and
        // each step away turns them 1.5 degrees.
        _trWheelFL.localEulerAngles = new Vector3(0, (_RobotConnector._nMotion_accY - 127) * 1.5f, 90);

        _trWheelFR.localEulerAngles = new Vector3(0, (_RobotConnector._nMotion_accY - 127) * 1.5f, 90);

        // Turning uses 131 as its neutral point, not 127, and is scaled by _fSpeed. This is the
        // speed from the previous frame, since it is updated below, so a stopped car does not
        // turn.
        _fCarRotate += (float)(_RobotConnector._nMotion_accY - 131) * Time.deltaTime * _fSpeed * 5;

        _trWheel.localEulerAngles = new Vector3(0, 0, - (_RobotConnector._nMotion_accY - 127) * 2);

        if (_RobotConnector._main._UI_IOT._bIsJoystickUse)
        {
            if (_RobotConnector._RY <= 100)
            {
                // Raw values up to 100 are forward. Higher values wrap through 256 to negative, so
                // 200 gives (200 - 256) * 0.01 = -0.56.
                _fSpeed = _RobotConnector._RY * 0.01f;
            }
            else
            {
                _fSpeed = (_RobotConnector._RY - 256) * 0.01f;
            }
        }
        else
        {
            // For example, accZ 140 gives (140 - 127) * 0.05 = 0.65. Readings 20 or more away from
            // 127 hit the clamp of -1 to 1.
            _fSpeed = (_RobotConnector._nMotion_accZ - 127) * 0.05f;

            if (_fSpeed > 1)
            {
                _fSpeed = 1;
            }
            else if (_fSpeed < -1)
            {
                _fSpeed = -1;
            }
        }

        // Holds the car still for the first 0.4 s after GameReset sets the timer to 60, while the
        // start sound plays.
        if (_fTime > 59.6f)
        {
            _fSpeed = 0;
        }

        // Pitch grows with the absolute speed, from 0.4 when stopped to 1.0 at speed 1.
        _snd_Engine.pitch = 0.4f + Mathf.Abs(_fSpeed) * 0.6f;

        _trSpeed.localScale = new Vector3(1, _fSpeed, 1);

        _trCar.localEulerAngles = new Vector3(0, _fCarRotate, 0);
        _trCar.Translate(0, 0, Time.deltaTime * 0.06f * _fSpeed);

        // Keeps the car inside a square of plus or minus 48 on x and z. The clamp also forces y
        // back to -1060, which GameReset uses too.
        if (_trCar.localPosition.x > 48)
        {
            _trCar.localPosition = new Vector3(48, -1060, _trCar.localPosition.z);
        }
        else if (_trCar.localPosition.x < -48)
        {
            _trCar.localPosition = new Vector3(-48, -1060, _trCar.localPosition.z);
        }

        if (_trCar.localPosition.z > 48)
        {
            _trCar.localPosition = new Vector3(_trCar.localPosition.x, -1060, 48);
        }
        else if (_trCar.localPosition.z < -48)
        {
            _trCar.localPosition = new Vector3(_trCar.localPosition.x, -1060, -48);
        }

        // Moves the camera a deltaTime * 10 fraction of the way toward the trace point each frame,
        // so it follows with a lag. Its yaw is blended halfway toward the car's.
        _trCam.position = _trCam.position + (_trTracePoint.position - _trCam.position) * Time.deltaTime * 10;
        _trCam.eulerAngles = new Vector3(0, Mathf.LerpAngle(_trCam.eulerAngles.y, _trCar.eulerAngles.y, 0.5f), 0);
    }

    public void Update_Reset()
    {
        // Edge detection: a reset fires once per press of D. _bIsBtnD re-arms only after the
        // button reads released.
        if (_bIsBtnD == false && _RobotConnector._bBtn_D == true)
        {
            _bIsBtnD = true;
            GameReset();
            _scrRerset.StartEffect();
        }

        else if (_bIsBtnD == true && _RobotConnector._bBtn_D == false)
        {
            _bIsBtnD = false;
        }
    }
    
    public void GetPoint_Car()
    {
        _nPoint ++;
        _lblScore.text = _nPoint.ToString();

        if (_nHighScore < _nPoint)
        {
            _nHighScore = _nPoint;
            _lblHighScore.text = _nHighScore.ToString();
        }

        _snd_1Point.Play();

        // Places the ball at random inside the same plus or minus 48 area the car is clamped to,
        // slightly above the car's height.
        _trCarBall.localPosition = new Vector3(Random.Range(-48f, 48f), -1058.5f, Random.Range(-48f, 48f));

        _RobotConnector.Send_Evevt_Get();
    }
    
    public void GameReset()
    {
        _goCar.SetActive(true);
        _goBG.SetActive(true);
        _goCarBall.SetActive(true);      
        
        _trCar.localPosition = new Vector3(0, -1060, 0);
        _fCarRotate = 0;
        _trCar.localEulerAngles = Vector3.zero;

        _nPoint = 0;

        _trCam.position = _trTracePoint.position;
        _trCam.eulerAngles = _trTracePoint.eulerAngles;

        _trCarBall.localPosition = new Vector3(0, -1058.5f, 25);

        _fTime = 60;

        _lblScore.text = _nPoint.ToString();

        // A high score of zero means none has been set yet, so the label stays blank.
        if (_nHighScore == 0)
        {
            _lblHighScore.text = string.Empty;
        }
        else
        {
            _lblHighScore.text = _nHighScore.ToString();
        }

        // Stopping before Play restarts the engine loop from the beginning even if it is still
        // playing.
        _snd_Engine.Stop();
        _snd_Engine.Play();
        _snd_Start.Play();

        _RobotConnector.Send_Evevt_Start();
    }
}
