/*
 * Runs a balloon-pumping game. Each frame it reads either a joystick axis or a Z acceleration
 * value from _RobotConnector, turns it into a handle height, and inflates the balloon by how much
 * that height changed since the last frame. The balloon slowly deflates, and past scale 15 it
 * pops. A pop records the elapsed time if it beats the best, sends the balloon back to slide in
 * again, and reports success. The clock only runs while the balloon is above its resting scale, so
 * the score is the time taken to pump it from rest to bursting.
 */
using UnityEngine;

public class Game_Pump : MonoBehaviour
{
    public RobotConnector _RobotConnector;

    public GameObject _goBalloon, _goHandle;

    public AudioSource _snd_Pop;

    /// <summary>
    /// Handle value from the previous frame; inflation comes from the change against it, so moving
    /// the handle either way pumps.
    /// </summary>
    private float _fCheckMove = 0;
    private float _fBalloonScale = 1f;

    public Transform _trBalloon, _trEffect;
    public GameObject _goEffect;

    public Transform _trBoard;

    public float _fAccZ;
    private void Start()
    {
        _lblHighScore.enabled = false;
        // Starting at x -1500 lets Update_StartBalloon slide the balloon in, reaching 0 in a
        // quarter second at 6000 units per second.
        _trBalloon.localPosition = new Vector3(-1500f, _trBalloon.localPosition.y, _trBalloon.localPosition.z);
    }
    private void Update()
    {
        Update_StartBalloon();

        Update_Pump();
        Update_Time();
    }

    void Update_StartBalloon()
    {
        if (_trBalloon.localPosition.x < 0)
        {
            _trBalloon.localPosition = new Vector3(_trBalloon.localPosition.x + Time.deltaTime * 6000f, _trBalloon.localPosition.y, _trBalloon.localPosition.z);
        }
        else
        {
            _trBalloon.localPosition = new Vector3(0, _trBalloon.localPosition.y, _trBalloon.localPosition.z);
        }
    }


    public UISprite _sprLED1,
    _sprLED2,
    _sprLED3,
    _sprLED4,
    _sprLED5,
    _sprLED6,
    _sprLED7,
    _sprLED8;

    void Update_Pump()
    {
        if (_RobotConnector._main._UI_IOT._bIsJoystickUse)
        {
            // The change in handle height drives inflation: moving from 20 to 40 adds |20 - 40| *
            // 0.01 = 0.2 to the scale.
            _fBalloonScale += Mathf.Abs(
           (Mathf.Abs(_fCheckMove))
           -
           (Mathf.Abs(Value_Codron2Joy(_RobotConnector._RY)))
           ) * 0.01f;

            _fCheckMove = Value_Codron2Joy(_RobotConnector._RY);

            _goHandle.transform.localPosition = new Vector3(
                _goHandle.transform.localPosition.x,
                -433f + Value_Codron2Joy(_RobotConnector._RY),
                _goHandle.transform.localPosition.z
                );
        }
        else
        {
            // Acceleration is clamped to 80..180 and shifted by -160. The low side is then
            // compressed and the high side stretched, so the handle spans 0..40. accZ 120 gives
            // -40, then (80 - 40) / 4 = 10; accZ 170 gives 10, doubled to 20.
            _fAccZ = _RobotConnector._nMotion_accZ;
            if (_fAccZ < 80)
            {
                _fAccZ = 80;
            }
            else if (_fAccZ > 180)
            {
                _fAccZ = 180;
            }

            _fAccZ -= 160;
            if (_fAccZ < 0)
            {
                _fAccZ = (80 + _fAccZ) / 4;
            }
            else if (_fAccZ >= 0)
            {
                _fAccZ *= 2;
            }

            _fBalloonScale += Mathf.Abs(
           (Mathf.Abs(_fCheckMove))
           -
           (Mathf.Abs(_fAccZ))
           ) * 0.01f;

            _fCheckMove = _fAccZ;

            _goHandle.transform.localPosition = new Vector3(
                _goHandle.transform.localPosition.x,
                -433f + _fAccZ,
                _goHandle.transform.localPosition.z
                );
        }

        // Deflates by one scale unit per second with a floor of exactly 1, which Update_Time uses
        // to detect a balloon at rest.
        _fBalloonScale -= Time.deltaTime;
        if (_fBalloonScale < 1f)
        {
            _fBalloonScale = 1f;
        }
        else if (_fBalloonScale > 15f)
        {
            GameObject _tmpEF = (GameObject)Instantiate(_goEffect);
            _tmpEF.transform.position = _trEffect.position;

            _snd_Pop.Play();

            _fBalloonScale = 1f;
            // Called before _fTime is zeroed so the best time reflects this pop. _lblTime still
            // holds text formatted from this same _fTime on the previous frame.
            Change_HighScore();

            _fTime = 0f;
            _trBalloon.localPosition = new Vector3(-1500f, _trBalloon.localPosition.y, _trBalloon.localPosition.z);

            Pop();
        }

        _goBalloon.transform.localScale = Vector3.one * _fBalloonScale;
    }

    public float _fTime = 0f;
    string _strTime_M;
    string _strTime_S;
    string _strTime_C;
    public UILabel _lblTime;
    public void Update_Time()
    {
        _fTime += Time.deltaTime;
        if (_fTime >= 3600f)
        {
            _fTime = 0f;
        }

        // The exact comparison works because Update_Pump clamps the scale to exactly 1f, so a
        // resting balloon keeps the clock at zero.
        if (_fBalloonScale == 1)
        {
            _fTime = 0;
        }

        //mm:ss.00
        _strTime_M = string.Format("{0:d2}", (int)Mathf.Floor(_fTime / 60f));
        // For 75.437 s, minutes are 1, seconds are floor(75.437 - 60) = 15 and hundredths are
        // (int)(0.437 * 100) = 43, shown as "01:15.43".
        _strTime_S = string.Format("{0:d2}", (int)Mathf.Floor(_fTime - Mathf.Floor(_fTime / 60f) * 60f));
        _strTime_C = string.Format("{0:d2}", (int)((_fTime - Mathf.Floor(_fTime)) * 100));

        _lblTime.text = _strTime_M + ":" + _strTime_S + "." + _strTime_C;
    }

    public float _fHighScore = 0f;
    public UILabel _lblHighScore;

    public void Change_HighScore()
    {
        // Lower is better, and 0 means no best time yet, so the first pop always records.
        if (_fTime < _fHighScore || _fHighScore == 0f)
        {
            _lblHighScore.enabled = true;
            _fHighScore = _fTime;
            _lblHighScore.text = _lblTime.text;
        }
    }

    //气球吹爆
    public void Pop()
    {
        _RobotConnector.Send_Evevt_Success();
    }

    /// <summary>
    /// Raw bytes above 100 wrap to negative, then the value is shifted by 100 and divided by 5: raw
    /// 0 gives 20, raw 100 gives 40, and raw 156 becomes -100 and gives 0.
    /// </summary>
    float Value_Codron2Joy(int p_Joy)
    {
        if (p_Joy > 100)
        {
            p_Joy -= 256;
        }

        return (p_Joy + 100) / 5f;
    }
    #region LEDContorl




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
    /// <summary>
    /// Needs an open connection. It switches off all 18 LEDs 0.01 s apart, then runs the
    /// connector's three start methods by name.
    /// </summary>
    public void Reset_LED()
    {
        if (!_RobotConnector._opened) return;

        Invoke("LED_M_Off_0", 0.00f);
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




    #endregion

    /// <summary>
    /// The best time is kept between rounds, and the balloon returns to x -1500 so it slides in
    /// again.
    /// </summary>
    public void GameReset()
    {
        _trBalloon.localPosition = new Vector3(-1500f, _trBalloon.localPosition.y, _trBalloon.localPosition.z);
        _fTime = 0f;
        _fBalloonScale = 1f;
        _goBalloon.transform.localScale = Vector3.one;

        _RobotConnector.Send_Evevt_Start();
    }
}
