/*
 * Runs a two-player paddle round on a 2D UI. Each frame it moves both bars from either joystick
 * axes or held buttons read off _RobotConnector, and drains a round timer. Ball_Pong instances and
 * spawned Pong_GetPoint effects call back into IncreaseBounce, GetPointEffect and GetPoint_L/R, so
 * the rally count, per-side points and best rally are shared state here. Pressing the D button
 * starts a round through GameReset, which relaunches the balls, zeroes the points, refills the
 * timer and reports a start event. The LED region schedules per-LED on/off commands to the robot
 * with short staggered delays.
 */
using UnityEngine;

public class Game_Pong : MonoBehaviour
{
    public RobotConnector _RobotConnector;

    public Transform _trBar1P, _trBar2P;

    public Ball_Pong _scrBall1, _scrBall2;

    public GameObject _goStartEffect;

    /// <summary>
    /// Remaining round time as a 0..1 fraction that also drives the timer sprite's fill; at the
    /// drain rate in Update_GameTime, 1.0 lasts about 60 seconds.
    /// </summary>
    public float _fTime = 1.0f;

    public float _fStartCheck = 0f;

    public bool _bIsResetRelease = true;

    private void Awake()
    {
        // Only the best-rally label is cleared here; _nBounceHigh itself carries over between
        // rounds because GameReset never touches it.
        _lblBounceHigh.text = string.Empty;
    }

    void Update()
    {
        // Order matters: Update_StartGame reads the D-button state that Update_Check_Btn saved on
        // the previous frame. Update_Check_Btn must stay last for a press to be seen as an edge.
        Update_BarControl();
        Update_GameTime();
        Update_StartGame();
        Update_Check_Btn();
    }
    /// <summary>
    /// Bar heights for button mode, kept within -435..315. Joystick mode bypasses them, so they
    /// resume from their old values when play switches back.
    /// </summary>
    public float _fBar1_Y = -435f, _fBar2_Y = -435f;
    void Update_BarControl()
    {
        // Joystick mode maps the stick straight to a height. Raw 40 gives 10 from
        // Value_Codron2Joy, and -60 + 10 * 15 puts the bar at 90. Raw 216 becomes -40, then -10,
        // which places the bar at -210.
        if (_RobotConnector._main._UI_IOT._bIsJoystickUse)
        {
            _trBar1P.localPosition = new Vector3(
                _trBar1P.localPosition.x,
                -60f + Value_Codron2Joy(_RobotConnector._LY) * 15,
                0f
            );
            _trBar2P.localPosition = new Vector3(
                _trBar2P.localPosition.x,
                -60f + Value_Codron2Joy(_RobotConnector._RY) * 15,
                0f
            );
        }
        else
        {

            // Holding a button raises its bar at 3000 units per second, and releasing it lets the
            // bar fall at the same rate, so the full 750-unit range takes a quarter second.
            if (_RobotConnector._bBtn_L)
            {
                _fBar1_Y += Time.deltaTime * 3000;
            }
            else
            {
                _fBar1_Y -= Time.deltaTime * 3000;
            }
            if (_RobotConnector._bBtn_R)
            {
                _fBar2_Y += Time.deltaTime * 3000;
            }
            else
            {
                _fBar2_Y -= Time.deltaTime * 3000;
            }

            // Clamping after the move keeps the bar inside -435..315 whatever the frame time, so a
            // held button at 315 leaves the bar in place.
            if (_fBar1_Y > 315f) _fBar1_Y = 315f;
            if (_fBar2_Y > 315f) _fBar2_Y = 315f;

            if (_fBar1_Y < -435f) _fBar1_Y = -435f;
            if (_fBar2_Y < -435f) _fBar2_Y = -435f;

            _trBar1P.localPosition = new Vector3(
               _trBar1P.localPosition.x,
               _fBar1_Y,
               0f
           );
            _trBar2P.localPosition = new Vector3(
                _trBar2P.localPosition.x,
                _fBar2_Y,
                0f
            );
        }
    }

    void Update_GameTime()
    {
        if (_fTime <= 0)
        {
            return;
        }
        else
        {
            // The fraction drains by 0.0166 per second, so a full 1.0 empties in about 60 seconds.
            // The last frame can leave it slightly below zero, after which the early return
            // freezes it.
            _fTime -= Time.deltaTime * 0.0166f;
            _sprTime.fillAmount = _fTime;
        }
    }

    void Update_StartGame()
    {
        // _bBtn_D_Check holds last frame's state, so GameReset runs once, on the frame D goes from
        // released to pressed, and not on every frame it is held.
        if (!_bBtn_D_Check)
        {
            if (_RobotConnector._bBtn_D == true)
            {
                GameReset();
            }
        }
    }
    /// <summary>
    /// Previous-frame snapshots of the four buttons, written at the end of every Update.
    /// </summary>
    public bool _bBtn_U_Check, _bBtn_D_Check, _bBtn_L_Check, _bBtn_R_Check;
    void Update_Check_Btn()
    {
        _bBtn_U_Check = _RobotConnector._bBtn_U;
        _bBtn_D_Check = _RobotConnector._bBtn_D;
        _bBtn_L_Check = _RobotConnector._bBtn_L;
        _bBtn_R_Check = _RobotConnector._bBtn_R;
    }

    public GameObject _goBounceEF;

    public Transform _trEFParent;

    public int _nBounce = 0;

    public UILabel _lblBounce;

    /// <summary>
    /// Clears the label to empty rather than "0", so no rally count shows until the first hit.
    /// </summary>
    public void ResetBounce()
    {
        _nBounce = 0;
        _lblBounce.text = string.Empty;
    }

    /// <summary>
    /// Each call adds one hit, raises the best rally when the current one passes it, and reports a
    /// hit event to the robot.
    /// </summary>
    public void IncreaseBounce()
    {
        _nBounce += 1;
        _lblBounce.text = _nBounce.ToString();
        if (_nBounceHigh < _nBounce)
        {
            _nBounceHigh = _nBounce;
            _lblBounceHigh.text = _nBounceHigh.ToString();
        }

        _RobotConnector.Send_Evevt_Hit();
    }

    public void GetPointEffect(bool p_LR)
    {
        // With no rally there is nothing to award, so no effect is spawned and no Get event is
        // sent.
        if (_nBounce == 0) return;

        // The spawned effect carries the current rally count to a side. _fLR is -1 when p_LR is
        // true and 1 otherwise, and Pong_GetPoint credits the points back through
        // _game_Pong.
        GameObject _tmpEF = (GameObject)Instantiate(_goBounceEF);
        // Parenting before setting the local position and scale makes the effect start where the
        // rally label sits, at unit scale under _trEFParent.
        _tmpEF.transform.parent = _trEFParent;
        _tmpEF.transform.localPosition = _lblBounce.transform.localPosition;
        _tmpEF.transform.localScale = Vector3.one;

        Pong_GetPoint _tmpEFCode = _tmpEF.GetComponent<Pong_GetPoint>();
        if (_tmpEFCode == null)
        {
            // If the prefab has no Pong_GetPoint, the spawned copy is destroyed and the method
            // returns before Send_Evevt_Get, so no event goes out.
            Destroy(_tmpEF);
            return;
        }
        else
        {
            if (p_LR)
            {
                _tmpEFCode._game_Pong = this;
                _tmpEFCode._fLR = -1;
                _tmpEFCode._lblPoint.text = _nBounce.ToString();
                _tmpEFCode._nPoint = _nBounce;
            }
            else
            {
                _tmpEFCode._game_Pong = this;
                _tmpEFCode._fLR = 1;
                _tmpEFCode._lblPoint.text = _nBounce.ToString();
                _tmpEFCode._nPoint = _nBounce;
            }
        }

        _RobotConnector.Send_Evevt_Get();
    }

    public int _nPoint_L = 0;

    public int _nPoint_R = 0;

    public UILabel _lblPoint_L;

    public UILabel _lblPoint_R;

    public Auto_Alpha _scrGetPointEF_L;

    public Auto_Alpha _scrGetPointEF_R;

    /// <summary>
    /// Adds rather than sets, so each awarded rally builds up the side's running total.
    /// </summary>
    public void GetPoint_L(int p_Point)
    {
        _nPoint_L += p_Point;
        _lblPoint_L.text = _nPoint_L.ToString();
    }
    public void GetPoint_R(int p_Point)
    {
        _nPoint_R += p_Point;
        _lblPoint_R.text = _nPoint_R.ToString();
    }

    /// <summary>
    /// Unlike ResetBounce, these labels show "0" after a reset.
    /// </summary>
    public void ResetPoint()
    {
        _nPoint_L = 0;
        _lblPoint_L.text = _nPoint_L.ToString();
        _nPoint_R = 0;
        _lblPoint_R.text = _nPoint_R.ToString();
    }

    public int _nBounceHigh = 0;

    public UILabel _lblBounceHigh;

    public Auto_Alpha _scrResetTimeEF;

    public UISprite _sprTime, _sprResetGame;
    public void ResetBall()
    {
        // Switching the object off and then on re-enables it even when it is already active.
        _goStartEffect.SetActive(false);
        _goStartEffect.SetActive(true);

        // The second ball is activated only when tmpRand10 is 0, a 1 in 10 chance. That ball
        // launches 180 degrees from the first, and its speed is drawn from 50..100 instead
        // of 100..300.
        float tmpRandWait = UnityEngine.Random.Range(1.0f, 4.0f);
        float tmpRandAngle = UnityEngine.Random.Range(30.0f, 150.0f);
        int tmpLeftRight = UnityEngine.Random.Range(0, 2);
        float tmpP = 1;
        float tmpRandSpeed = UnityEngine.Random.Range(100f, 300f);
        int tmpRand10 = UnityEngine.Random.Range(0, 10);

        // tmpP mirrors the angle to a random side, with each side equally likely.
        if (tmpLeftRight == 0) tmpP = -1.0f;
        if (tmpRand10 == 0) tmpRandSpeed = UnityEngine.Random.Range(50f, 100f);

        // Both balls share the same wait and speed. In the usual case the second ball gets false
        // along with the first ball's values. Angles fall in 30..150 or, mirrored, -150..-30.
        _scrBall1.SetBall(true, tmpRandWait, tmpRandAngle * tmpP, tmpRandSpeed);
        if (tmpRand10 == 0) _scrBall2.SetBall(true, tmpRandWait, (tmpRandAngle + 180f) * tmpP, tmpRandSpeed);
        else
            _scrBall2.SetBall(false, tmpRandWait, tmpRandAngle * tmpP, tmpRandSpeed);
        ResetBounce();

    }

    /// <summary>
    /// Treats the raw axis as a byte: values above 100 wrap to negative by subtracting 256, so 255
    /// becomes -1 and 156 becomes -100. The result is then scaled by 0.25.
    /// </summary>
    float Value_Codron2Joy(int p_Joy)
    {
        if (p_Joy > 100)
        {
            p_Joy -= 256;
        }

        return p_Joy * 0.25f;
    }
    #region LEDContorl


    /// <summary>
    /// Each helper sends one LED command. The first argument is 0, 1 or 2 for the M, L or R in the
    /// method name, and the second is its trailing number. The helpers take no parameters so Invoke
    /// can call them by name.
    /// </summary>
    void LED_M_On_0()
    {
        _RobotConnector.Send_OnLEDCode(0, 0, true);
    }
    void LED_M_On_1()
    {
        _RobotConnector.Send_OnLEDCode(0, 1, true);
    }
    void LED_M_On_2()
    {
        _RobotConnector.Send_OnLEDCode(0, 2, true);
    }
    void LED_M_On_3()
    {
        _RobotConnector.Send_OnLEDCode(0, 3, true);
    }
    void LED_M_On_4()
    {
        _RobotConnector.Send_OnLEDCode(0, 4, true);
    }
    void LED_M_On_5()
    {
        _RobotConnector.Send_OnLEDCode(0, 5, true);
    }
    void LED_M_On_6()
    {
        _RobotConnector.Send_OnLEDCode(0, 6, true);
    }
    void LED_M_On_7()
    {
        _RobotConnector.Send_OnLEDCode(0, 7, true);
    }
    void LED_M_On_8()
    {
        _RobotConnector.Send_OnLEDCode(0, 8, true);
    }
    void LED_M_On_9()
    {
        _RobotConnector.Send_OnLEDCode(0, 9, true);
    }
    void LED_M_On_10()
    {
        _RobotConnector.Send_OnLEDCode(0, 10, true);
    }
    void LED_M_On_11()
    {
        _RobotConnector.Send_OnLEDCode(0, 11, true);
    }
    void LED_L_On_0()
    {
        _RobotConnector.Send_OnLEDCode(1, 0, true);
    }
    void LED_L_On_1()
    {
        _RobotConnector.Send_OnLEDCode(1, 1, true);
    }
    void LED_L_On_2()
    {
        _RobotConnector.Send_OnLEDCode(1, 2, true);
    }
    void LED_R_On_0()
    {
        _RobotConnector.Send_OnLEDCode(2, 0, true);
    }
    void LED_R_On_1()
    {
        _RobotConnector.Send_OnLEDCode(2, 1, true);
    }
    void LED_R_On_2()
    {
        _RobotConnector.Send_OnLEDCode(2, 2, true);
    }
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
    /// Nothing is sent unless the connector reports _opened. Commands go out 0.01 s apart: main
    /// 7..11, then left 0..2, then the connector's main and left start methods run by name.
    /// </summary>
    public void L_On_LED()
    {
        if (!_RobotConnector._opened) return;

        // Invoke looks up methods by string, so renaming any LED helper or connector method breaks
        // these calls without a compile error.
        Invoke("LED_M_On_7", 0.0f);
        Invoke("LED_M_On_8", 0.01f);
        Invoke("LED_M_On_9", 0.02f);
        Invoke("LED_M_On_10", 0.03f);
        Invoke("LED_M_On_11", 0.04f);
        Invoke("LED_L_On_0", 0.05f);
        Invoke("LED_L_On_1", 0.06f);
        Invoke("LED_L_On_2", 0.07f);

        _RobotConnector.Invoke("Send_StartLED_MainCode", 0.08f);
        _RobotConnector.Invoke("Send_StartLED_JoyLCode", 0.09f);

        // Cancelling the pending switch-off before scheduling a new one keeps the left LEDs lit
        // until one second after the latest call.
        CancelInvoke("L_Off_LED");

        Invoke("L_Off_LED", 1.0f);
    }
    /// <summary>
    /// Mirrors L_On_LED for the right side, lighting main 1..5 and right 0..2.
    /// </summary>
    public void R_On_LED()
    {
        if (!_RobotConnector._opened) return;

        Invoke("LED_M_On_1", 0.0f);
        Invoke("LED_M_On_2", 0.01f);
        Invoke("LED_M_On_3", 0.02f);
        Invoke("LED_M_On_4", 0.03f);
        Invoke("LED_M_On_5", 0.04f);
        Invoke("LED_R_On_0", 0.05f);
        Invoke("LED_R_On_1", 0.06f);
        Invoke("LED_R_On_2", 0.07f);

        _RobotConnector.Invoke("Send_StartLED_MainCode", 0.08f);
        _RobotConnector.Invoke("Send_StartLED_JoyRCode", 0.09f);

        CancelInvoke("R_Off_LED");

        Invoke("R_Off_LED", 1.0f);
    }
    /// <summary>
    /// Switches off the same eight LEDs that L_On_LED lights; it also runs on its own one second
    /// after each L_On_LED call.
    /// </summary>
    public void L_Off_LED()
    {
        if (!_RobotConnector._opened) return;

        Invoke("LED_M_Off_7", 0.0f);
        Invoke("LED_M_Off_8", 0.01f);
        Invoke("LED_M_Off_9", 0.02f);
        Invoke("LED_M_Off_10", 0.03f);
        Invoke("LED_M_Off_11", 0.04f);
        Invoke("LED_L_Off_0", 0.05f);
        Invoke("LED_L_Off_1", 0.06f);
        Invoke("LED_L_Off_2", 0.07f);

        _RobotConnector.Invoke("Send_StartLED_MainCode", 0.08f);
        _RobotConnector.Invoke("Send_StartLED_JoyLCode", 0.09f);
    }
    public void R_Off_LED()
    {
        if (!_RobotConnector._opened) return;

        Invoke("LED_M_Off_1", 0.0f);
        Invoke("LED_M_Off_2", 0.01f);
        Invoke("LED_M_Off_3", 0.02f);
        Invoke("LED_M_Off_4", 0.03f);
        Invoke("LED_M_Off_5", 0.04f);
        Invoke("LED_R_Off_0", 0.05f);
        Invoke("LED_R_Off_1", 0.06f);
        Invoke("LED_R_Off_2", 0.07f);

        _RobotConnector.Invoke("Send_StartLED_MainCode", 0.08f);
        _RobotConnector.Invoke("Send_StartLED_JoyRCode", 0.09f);
    }
    /// <summary>
    /// Switches off all 18 LEDs 0.01 s apart, covering main 0..11 and both side groups, then runs
    /// all three start methods on the connector.
    /// </summary>
    public void Reset_LED()
    {
        if (!_RobotConnector._opened) return;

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
    /// The best rally is left as is; ResetBall also clears the current rally count.
    /// </summary>
    public void GameReset()
    {
        ResetBall();
        ResetPoint();
        _scrResetTimeEF.StartEffect();
        _fTime = 1.0f;

        _RobotConnector.Send_Evevt_Start();
    }
}
