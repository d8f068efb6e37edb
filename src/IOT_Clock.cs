/*
 * Runs a two-player clock-setting game over a 60-second match split into 5-second rounds.
 * Update_Game counts the match and round timers down and starts each round through Next_Step.
 * Next_Step scores the previous round with JudgeGame, draws a new target time and shows it on the
 * four 7-segment digits; Win then updates scores and high scores and notifies _RobotConnector.
 * Update_Key reacts only to buttons that were up on the previous frame, using the states
 * Update_Check_Btn stores, so that call has to stay last in Update.
 */
using UnityEngine;

public class IOT_Clock : MonoBehaviour {

    public RobotConnector _RobotConnector;
    public Each_CLock _Each_CLock_L;
    public Each_CLock _Each_CLock_R;

    public Each_7Segment _Each_7Segment_1;
    public Each_7Segment _Each_7Segment_2;
    public Each_7Segment _Each_7Segment_3;
    public Each_7Segment _Each_7Segment_4;

    /// <summary>
    /// Target time of the current round, in units of 360 per hour and 6 per minute, so the 12-hour
    /// dial spans 0 to 4320.
    /// </summary>
    public float _fGameTime;
    
    public Transform _trLimitTime;
    public Transform _trQuizTime;
    public int _nGameStep;

    public Transform _tr12Box;

    public Auto_Alpha _scrGetPoint_L;
    public Auto_Alpha _scrGetPoint_R;

    public int _nScoreL;
    public int _nHighScoreL;
    public int _nScoreR;
    public int _nHighScoreR;

    public UILabel _lblScore_L;
    public UILabel _lblScore_R;
    public UILabel _lblHighScore_L;
    public UILabel _lblHighScore_R;

    public Auto_Alpha _scrRerset;

    public AudioSource _aud_ChangeGame;
    public AudioSource _aud_SetTime;
    public AudioSource _aud_GetPoint;
    public AudioSource _aud_GameOver;


    /// <summary>
    /// While true, the match timers run. It is cleared when the match time reaches 0 and set again
    /// by GameReset.
    /// </summary>
    public bool _nIsGamePlay = true;
    public float _fLimitTime = 60;
    public float _fQuizTime = 5;

    public bool _bIsGame12 = true;

    /// <summary>
    /// Button states from the previous frame, written by Update_Check_Btn and compared in
    /// Update_Key.
    /// </summary>
    public bool _bBtn_U_Check;
    public bool _bBtn_D_Check;
    public bool _bBtn_L_Check;
    public bool _bBtn_R_Check;

    /// <summary>
    /// Joystick setting seen at the last GameReset. The player clocks are reset only when this was
    /// on and the joystick is now off.
    /// </summary>
    public bool _bIsJoystickUse_Check = true;

    private void Start()
    {
        // The high score labels stay empty until the first point is scored.
        _lblHighScore_L.text = string.Empty;
        _lblHighScore_R.text = string.Empty;
    }

    /// <summary>
    /// Splits a time in 360-per-hour units into four digits: 4500 gives hour 12 and minute (4500 %
    /// 360) / 6 = 30, shown as 1, 2, 3, 0. A tens-of-hours digit of 0 is sent as 100 instead, a
    /// value outside 0–9.
    /// </summary>
    public void Set_DigClock(float p_Time)
    {
        int p_L_Hour = Mathf.FloorToInt(p_Time / 360);
        int p_L_Min = Mathf.FloorToInt((p_Time % 360) / 6);
        int p_Hour_10 = Mathf.FloorToInt(p_L_Hour / 10);
        int p_Hour_1 = Mathf.FloorToInt(p_L_Hour % 10);
        int p_Min_10 = Mathf.FloorToInt(p_L_Min / 10);
        int p_Min_1 = Mathf.FloorToInt(p_L_Min % 10);
        if(p_Hour_10 == 0)
        {
            p_Hour_10 = 100;
        }
        _Each_7Segment_1.SetNumber(p_Hour_10);
        _Each_7Segment_2.SetNumber(p_Hour_1);
        _Each_7Segment_3.SetNumber(p_Min_10);
        _Each_7Segment_4.SetNumber(p_Min_1);
    }
    // Update is called once per frame
    void Update () {
        Update_Game();

        Update_Key();

        // This call must run after Update_Key; otherwise the stored state would always equal the
        // current one, and no press would register as new.
        Update_Check_Btn();
	}
    void Update_Game()
    {

        if (_nIsGamePlay)
        {

            _fLimitTime -= Time.deltaTime;
            if (_fLimitTime <= 0)
            {

                // On the final frame, the rest of this block still runs, so JudgeGame below scores
                // the last round exactly once; later frames skip the block.
                _fLimitTime = 0.0f;
                _fQuizTime = 0.0f;
                _nIsGamePlay = false;
                _aud_GameOver.Play();
            }
            _fQuizTime -= Time.deltaTime;
            // The time bars count up from 0 since the round started, and button-mode ties are
            // decided by them.
            _Each_CLock_L._fTimeBar += Time.deltaTime;
            _Each_CLock_R._fTimeBar += Time.deltaTime;

            // Round n starts when the remaining time first drops to 65 - 5n or below (60 s gives
            // round 1, 55 s round 2 … 5 s round 12); at 0 the last round is only judged. The
            // chain is evaluated every frame, but Next_Step ignores any step it has already
            // reached.
            if (_fLimitTime <= 0)
            {
                JudgeGame();
            }
            else if (_fLimitTime <= 5)
            {
                Next_Step(12);
            }
            else if (_fLimitTime <= 10)
            {
                Next_Step(11);
            }
            else if (_fLimitTime <= 15)
            {
                Next_Step(10);
            }
            else if (_fLimitTime <= 20)
            {
                Next_Step(9);
            }
            else if (_fLimitTime <= 25)
            {
                Next_Step(8);
            }
            else if (_fLimitTime <= 30)
            {
                Next_Step(7);
            }
            else if (_fLimitTime <= 35)
            {
                Next_Step(6);
            }
            else if (_fLimitTime <= 40)
            {
                Next_Step(5);
            }
            else if (_fLimitTime <= 45)
            {
                Next_Step(4);
            }
            else if (_fLimitTime <= 50)
            {
                Next_Step(3);
            }
            else if (_fLimitTime <= 55)
            {
                Next_Step(2);
            }
            else if (_fLimitTime <= 60)
            {
                Next_Step(1);
            }
            // The bars scale with the share of time remaining: 30 seconds of match time left gives
            // 0.5.
            _trQuizTime.localScale = new Vector3(_fQuizTime / 5, 1, 1);
            _trLimitTime.localScale = new Vector3(_fLimitTime / 60, 1, 1);

        }
    }
    public void Next_Step(int p_Num)
    {
        // Each step is taken only once, and calls for a step already reached return. Step 1 has no
        // earlier round, so only later steps judge before the new target is drawn.
        if(_nGameStep >= p_Num)
        {
            return;
        }
        if (p_Num > 1)
        {
            JudgeGame();
        }
        
        _fQuizTime = 5;
        _aud_SetTime.Play();
        // Joystick mode draws any point on the 12-hour dial. Button mode draws a whole hour, 0 to
        // 11 times 360, because integer Random.Range excludes its upper bound.
        if (_RobotConnector._main._UI_IOT._bIsJoystickUse)
        {
            _fGameTime = Random.Range(0, 12*360.0f);
        }
        else
        {
            _fGameTime = Random.Range(0, 12) * 360.0f;
        }
        _Each_CLock_L._fTimeBar = 0.0f;
        _Each_CLock_R._fTimeBar = 0.0f;

        // In the 24-hour variant, half the rounds show the target 12 hours later (+4320), so 1080
        // shows as 15:00 instead of 3:00. _fGameTime itself stays within 0–4320 for judging.
        if (_bIsGame12)
        {
            Set_DigClock(_fGameTime);
        }
        else
        {
            int p_Rand = Random.Range(0,2);
            if (p_Rand== 0)
            {
                Set_DigClock(_fGameTime + 4320);
            } else
            {
                Set_DigClock(_fGameTime);
            }
        }
        _nGameStep = p_Num;
        
    }
    public void JudgeGame()
    {
        // Joystick mode measures each clock's distance around the 12-hour dial as the shorter of
        // the direct gap and 4320 minus it, so target 300 against 4200 gives 420 rather than 3900.
        // The nearer clock wins, and equal distances score both. Button mode needs an exact match;
        // if both clocks match, the larger _fTimeBar wins, and if neither matches, nobody scores.
        if (_RobotConnector._main._UI_IOT._bIsJoystickUse)
        {
            float p_Dif_L = 0;
            float p_Dif_R = 0 ;
            float p_DifT_L = 0;
            float p_DifT_R = 0;

            p_Dif_L = Mathf.Abs(_Each_CLock_L._fCurTime - _fGameTime);
            p_DifT_L = (12 * 360.0f) - p_Dif_L;
            if (p_Dif_L <= p_DifT_L)
            {
                p_Dif_L = p_Dif_L;
            }
            else
            {
                p_Dif_L = p_DifT_L;
            }

            p_Dif_R = Mathf.Abs(_Each_CLock_R._fCurTime - _fGameTime);
            p_DifT_R = (12 * 360.0f) - p_Dif_R;
            if (p_Dif_R <= p_DifT_R)
            {
                p_Dif_R = p_Dif_R;
            }
            else
            {
                p_Dif_R = p_DifT_R;
            }
            
            if ( p_Dif_L < p_Dif_R)
            {
                Win(1);
            } else if(p_Dif_L > p_Dif_R)
            {
                Win(2);
            } else
            {
                Win(0);
            }

        }
        else
        {
            // Result
            if (_fGameTime == _Each_CLock_L._fCurTime && _fGameTime != _Each_CLock_R._fCurTime)
            {
                Win(1);
            }
            else if (_fGameTime == _Each_CLock_R._fCurTime && _fGameTime != _Each_CLock_L._fCurTime)
            {
                Win(2);
            }
            else if (_fGameTime == _Each_CLock_R._fCurTime && _fGameTime == _Each_CLock_L._fCurTime)
            {
                if (_Each_CLock_L._fTimeBar > _Each_CLock_R._fTimeBar)
                {
                    Win(1);
                }
                else if (_Each_CLock_R._fTimeBar > _Each_CLock_L._fTimeBar)
                {
                    Win(2);
                }
                else if (_Each_CLock_R._fTimeBar == _Each_CLock_L._fTimeBar)
                {
                    Win(0);
                }
            }
        }
        
    }
    public void Win(int p_Win)
    {
        // 0 scores both players, 1 scores the left, 2 scores the right. Scores show as two digits
        // (7 as "07"); high scores only rise and are not cleared by GameReset. Every call notifies
        // the connector.
        _aud_GetPoint.Play();
        if (p_Win == 0)
        {
            _nScoreL += 1;
            _nScoreR += 1;

            _scrGetPoint_L.StartEffect();
            _scrGetPoint_R.StartEffect();
        }
        else if (p_Win == 1)
        {
            _nScoreL += 1;
            _scrGetPoint_L.StartEffect();
        }
        else if (p_Win == 2)
        {
            _nScoreR += 1;
            _scrGetPoint_R.StartEffect();
        }

        _lblScore_L.text = string.Format("{0:d2}", _nScoreL);
        _lblScore_R.text = string.Format("{0:d2}", _nScoreR);

        if (_nHighScoreL < _nScoreL)
        {
            _nHighScoreL = _nScoreL;
            _lblHighScore_L.text = string.Format("{0:d2}", _nHighScoreL);
        }
        if (_nHighScoreR < _nScoreR)
        {
            _nHighScoreR = _nScoreR;
            _lblHighScore_R.text = string.Format("{0:d2}", _nHighScoreR);
        }

        _RobotConnector.Send_Evevt_Get();
    }
    void Update_Key()
    {
        
        // Down acts only on the frame it goes from released to pressed: it toggles 12/24-hour mode
        // and restarts the match.
        if (!_bBtn_D_Check)
        {
            if (_RobotConnector._bBtn_D)
            {
                _scrRerset.StartEffect();

                _aud_ChangeGame.Play();
                _bIsGame12 = !_bIsGame12;
                if (_bIsGame12)
                {
                    _tr12Box.localPosition = new Vector3(0, 20, 0);
                }
                else
                {
                    _tr12Box.localPosition = new Vector3(0, -20, 0);
                }
                GameReset();
            }
        }
        // Left and Right step each player's hour only outside joystick mode.
        if (!_RobotConnector._main._UI_IOT._bIsJoystickUse)
        {
            if (!_bBtn_L_Check)
            {
                if (_RobotConnector._bBtn_L)
                {
                    _Each_CLock_L.SetHour();
                }
            }
            if (!_bBtn_R_Check)
            {
                if (_RobotConnector._bBtn_R)
                {
                    _Each_CLock_R.SetHour();
                }
            }
        }
   }
    void Update_Check_Btn()
    {
        _bBtn_U_Check = _RobotConnector._bBtn_U;
        _bBtn_D_Check = _RobotConnector._bBtn_D;
        _bBtn_L_Check = _RobotConnector._bBtn_L;
        _bBtn_R_Check = _RobotConnector._bBtn_R;
    }
    /// <summary>
    /// _nGameStep goes back to 0, so the next frame's Update_Game starts round 1 through
    /// Next_Step(1), which also restores the round timer. The player clocks are reset only when the
    /// joystick is now off and was on at the previous reset, or on the first reset. The recorded
    /// mode is updated afterwards.
    /// </summary>
    public void GameReset()
    {
        _fLimitTime = 60;
        _fGameTime = 5;
        _nIsGamePlay = true;
        _nScoreL = 0;
        _nScoreR = 0;

        _lblScore_L.text = "00";
        _lblScore_R.text = "00";
        if (!_RobotConnector._main._UI_IOT._bIsJoystickUse)
        {
            if (_bIsJoystickUse_Check)
            {
                _Each_CLock_L.Reset();
                _Each_CLock_R.Reset();
            }
        }
        // The time bars are collapsed to zero height.
        _Each_CLock_L._trTimeBar.localScale = new Vector3(1, 0, 1);
        _Each_CLock_R._trTimeBar.localScale = new Vector3(1, 0, 1);

        _Each_CLock_L._goJoystick_UI.SetActive(_RobotConnector._main._UI_IOT._bIsJoystickUse);
        _Each_CLock_R._goJoystick_UI.SetActive(_RobotConnector._main._UI_IOT._bIsJoystickUse);
        _bIsJoystickUse_Check = _RobotConnector._main._UI_IOT._bIsJoystickUse;
        _nGameStep = 0;
        _RobotConnector.Send_Evevt_Start();
    }
}
