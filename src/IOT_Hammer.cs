/*
 * Runs a timed reaction game driven by a robot controller. It builds a column of five bricks and
 * judges the bottom brick (slot 0) each frame against the controller's U, L and R buttons,
 * microphone level and acceleration. A correct input scores, swings the hammer and reports to the
 * controller; pressing a button the brick does not ask for, or letting the 60-second clock run
 * out, ends play. Drop_Brick shifts every slot down one and spawns a new top brick. The D button
 * resets everything and toggles between mode A (every brick step 1) and mode B (random steps up to
 * a score-based level).
 */
using UnityEngine;

public class IOT_Hammer : MonoBehaviour
{
    /// <summary>
    /// Supplies button, microphone and acceleration readings and receives the start, point and fail
    /// events.
    /// </summary>
    public RobotConnector _RobotConnector;

    /// <summary>
    /// Slot 0 is the only brick Update_Play judges; slots 1 to 4 are the queue above it.
    /// </summary>
    public GameObject _goBrick_4;
    public GameObject _goBrick_3;
    public GameObject _goBrick_2;
    public GameObject _goBrick_1;
    public GameObject _goBrick_0;

    public Each_Brick _scrBrick_4;
    public Each_Brick _scrBrick_3;
    public Each_Brick _scrBrick_2;
    public Each_Brick _scrBrick_1;
    public Each_Brick _scrBrick_0;

    public GameObject _pfBrick;
    public Transform _trBrickCaseParent;

    public GameObject _goBrickCase;

    /// <summary>
    /// Button states as they were at the end of the previous frame, so "not Check but pressed now"
    /// marks a fresh press.
    /// </summary>
    public bool _bBtn_U_Check;
    public bool _bBtn_D_Check;
    public bool _bBtn_L_Check;
    public bool _bBtn_R_Check;

    public GameObject _goGameBoxA;
    public GameObject _goGameBoxB;


    public bool _bIsGamePlay;

    public UILabel _lblTime;
    /// <summary>
    /// Seconds left in the round; GameReset sets 60 and Update_Play counts it down only while
    /// _bIsGamePlay is true.
    /// </summary>
    public float _fTime;
    string _strTime_S;
    string _strTime_C;

    public UILabel _lblScore_A;
    public UILabel _lblHighScore_A;
    public UILabel _lblScore_B;
    public UILabel _lblHighScore_B;

    public bool _bIsGameA = true;

    public int _nScore_A;
    public int _nHighScore_A;
    public int _nScore_B;
    public int _nHighScore_B;

    /// <summary>
    /// Upper bound for RandomLevel; only raised in mode B, by GetPoint.
    /// </summary>
    public int _nLevel = 1;

    public Transform _trHammer;
    /// <summary>
    /// Hammer tilt in degrees: GetPoint and GameOver drop it to 0 and Update_Hammer swings it back
    /// to 30.
    /// </summary>
    public float _fHammerAng = 30;

    public AudioSource _aud_BrickDown;
    public AudioSource _aud_Success;
    public AudioSource _aud_Fail;
    public AudioSource _aud_End;
    public AudioSource _aud_GameChange;

    public Auto_Alpha _scrSuccess;

    // Use this for initialization
    void Start()
    {
        _lblScore_A.text = "0";
        _lblHighScore_A.text = string.Empty;

        _lblScore_B.text = "0";
        _lblHighScore_B.text = string.Empty;

        // Mode A is the default, so only box A starts visible.
        _goGameBoxB.SetActive(false);
    }

    // Ready
    public void Ready_Game()
    {
        // Builds the column bottom-up, one brick every 0.1 s, and enables play 0.1 s after the
        // last one. GameReset cancels these pending calls by name, so renaming a method breaks
        // both places.
        Ready_Brick_0();
        Invoke("Ready_Brick_1", 0.1f);
        Invoke("Ready_Brick_2", 0.2f);
        Invoke("Ready_Brick_3", 0.3f);
        Invoke("Ready_Brick_4", 0.4f);
        Invoke("Game_Start", 0.5f);
    }
    void Game_Start()
    {
        _bIsGamePlay = true;
    }
    /// <summary>
    /// All five Ready_Brick methods differ only in slot number: each spawns the prefab at height
    /// 200 inside the current case and always gives step 1, whatever the mode.
    /// </summary>
    void Ready_Brick_4()
    {
        _goBrick_4 = (GameObject)Instantiate(_pfBrick);
        _goBrick_4.transform.parent = _goBrickCase.transform;
        _goBrick_4.transform.localPosition = new Vector3(0, 200, 0);
        _goBrick_4.transform.localScale = Vector3.one;

        _scrBrick_4 = _goBrick_4.GetComponent<Each_Brick>();
        _scrBrick_4._IOT_Hammer = this;
        _scrBrick_4._nBrickNum = 4;
        _scrBrick_4.SetStep(1);
    }

    void Ready_Brick_3()
    {
        _goBrick_3 = (GameObject)Instantiate(_pfBrick);
        _goBrick_3.transform.parent = _goBrickCase.transform;
        _goBrick_3.transform.localPosition = new Vector3(0, 200, 0);
        _goBrick_3.transform.localScale = Vector3.one;

        _scrBrick_3 = _goBrick_3.GetComponent<Each_Brick>();
        _scrBrick_3._IOT_Hammer = this;
        _scrBrick_3._nBrickNum = 3;
        _scrBrick_3.SetStep(1);
    }

    void Ready_Brick_2()
    {
        _goBrick_2 = (GameObject)Instantiate(_pfBrick);
        _goBrick_2.transform.parent = _goBrickCase.transform;
        _goBrick_2.transform.localPosition = new Vector3(0, 200, 0);
        _goBrick_2.transform.localScale = Vector3.one;

        _scrBrick_2 = _goBrick_2.GetComponent<Each_Brick>();
        _scrBrick_2._IOT_Hammer = this;
        _scrBrick_2._nBrickNum = 2;
        _scrBrick_2.SetStep(1);
    }

    void Ready_Brick_1()
    {
        _goBrick_1 = (GameObject)Instantiate(_pfBrick);
        _goBrick_1.transform.parent = _goBrickCase.transform;
        _goBrick_1.transform.localPosition = new Vector3(0, 200, 0);
        _goBrick_1.transform.localScale = Vector3.one;

        _scrBrick_1 = _goBrick_1.GetComponent<Each_Brick>();
        _scrBrick_1._IOT_Hammer = this;
        _scrBrick_1._nBrickNum = 1;
        _scrBrick_1.SetStep(1);
    }
    
    void Ready_Brick_0()
    {
        _goBrick_0 = (GameObject)Instantiate(_pfBrick);
        _goBrick_0.transform.parent = _goBrickCase.transform;
        _goBrick_0.transform.localPosition = new Vector3(0, 200, 0);
        _goBrick_0.transform.localScale = Vector3.one;

        _scrBrick_0 = _goBrick_0.GetComponent<Each_Brick>();
        _scrBrick_0._IOT_Hammer = this;
        _scrBrick_0._nBrickNum = 0;
        _scrBrick_0.SetStep(1);
    }

    public int RandomLevel()
    {
        // The integer overload excludes its upper bound, so with _nLevel 3 this returns 1, 2 or 3.
        return Random.Range(1, _nLevel + 1);
    }

    //Drop
    public void Drop_Brick()
    {
        // Slots are shifted from the bottom up so each slot copies the slot above before that slot
        // is overwritten; going top-down would leave every slot holding the new brick.
        Next_Brick_0();
        Next_Brick_1();
        Next_Brick_2();
        Next_Brick_3();
        Next_Brick_4();
    }

    // Next
    void Next_Brick_4()
    {
        _goBrick_4 = (GameObject)Instantiate(_pfBrick);
        _goBrick_4.transform.parent = _goBrickCase.transform;
        // New bricks enter at height 135 (45 * 3), not the 200 used while readying.
        _goBrick_4.transform.localPosition = new Vector3(0, 45 * 3, 0);
        _goBrick_4.transform.localScale = Vector3.one;

        _scrBrick_4 = _goBrick_4.GetComponent<Each_Brick>();
        _scrBrick_4._IOT_Hammer = this;
        _scrBrick_4._nBrickNum = 4;
        if (_bIsGameA)
        {
            _scrBrick_4.SetStep(1);
        }
        else
        {
            // In mode B a new brick gets a random step between 1 and the current _nLevel.
            _scrBrick_4.SetStep(RandomLevel());
        }
        // Every shifted brick is marked not ready, so Update_Play ignores slot 0 until its
        // _bIsReady is true again.
        _scrBrick_4._bIsReady = false;
    }
    /// <summary>
    /// Takes over the brick from the slot above and renumbers it; it spawns nothing.
    /// </summary>
    void Next_Brick_3()
    {
        _goBrick_3 = _goBrick_4;
        _scrBrick_3 = _scrBrick_4;
        _scrBrick_3._nBrickNum = 3;
        _scrBrick_3._bIsReady = false;
    }
    void Next_Brick_2()
    {
        _goBrick_2 = _goBrick_3;
        _scrBrick_2 = _scrBrick_3;
        _scrBrick_2._nBrickNum = 2;
        _scrBrick_2._bIsReady = false;
    }
    void Next_Brick_1()
    {
        _goBrick_1 = _goBrick_2;
        _scrBrick_1 = _scrBrick_2;
        _scrBrick_1._nBrickNum = 1;
        _scrBrick_1._bIsReady = false;
    }
    void Next_Brick_0()
    {
        _goBrick_0 = _goBrick_1;
        _scrBrick_0 = _scrBrick_1;
        _scrBrick_0._nBrickNum = 0;
        _scrBrick_0._bIsReady = false;        
    }
	// Update
	void Update ()
    {
        // Update_Check_Btn must run after Update_Play and Update_Reset: both compare the live
        // buttons with the previous frame's copy, and copying first would make every press
        // invisible.
        Update_Play();
        Update_Reset();
        Update_Check_Btn();
        Update_Hammer();
    }
    void Update_Check_Btn()
    {
        this._bBtn_U_Check = this._RobotConnector._bBtn_U;
        this._bBtn_D_Check = this._RobotConnector._bBtn_D;
        this._bBtn_L_Check = this._RobotConnector._bBtn_L;
        this._bBtn_R_Check = this._RobotConnector._bBtn_R;
    }
    public void Update_Play()
    {
        if (!_bIsGamePlay) return;

        _fTime -= Time.deltaTime;
        // Keeps only seconds and hundredths; for example 42.378 shows "42.37".
        _strTime_S = string.Format("{0:d2}", (int)Mathf.Floor(_fTime - Mathf.Floor(_fTime / 60) * 60));
        _strTime_C = string.Format("{0:d2}", (int)((_fTime - Mathf.Floor(_fTime)) * 100));
        _lblTime.text = (_strTime_S + "." + _strTime_C);

        // Time-out ends play without the fail event.
        if (_fTime <= 0)
        {
            _lblTime.text = "00.00";
            GameOver(true);
        }

        // Slot 0 is empty until Ready_Brick_0 has run.
        if ((_scrBrick_0) == null) return;

        if (_scrBrick_0._bIsReady)
        {
            // Pressing a button the brick does not require, before it has been scored, fails it
            // (combo 2) and ends the game. D is not judged here because it is the reset button.
            if (_scrBrick_0._nComboSuccess == 0
                && _scrBrick_0._nIsBtn_U == 0 && !_bBtn_U_Check && _RobotConnector._bBtn_U)
            {
                _scrBrick_0._nComboSuccess = 2;
                GameOver(false);
            }        
            if (_scrBrick_0._nComboSuccess == 0
                && _scrBrick_0._nIsBtn_L == 0 && !_bBtn_L_Check && _RobotConnector._bBtn_L)
            {
                _scrBrick_0._nComboSuccess = 2;
                GameOver(false);
            }       
            if (_scrBrick_0._nComboSuccess == 0
                && _scrBrick_0._nIsBtn_R == 0 && !_bBtn_R_Check && _RobotConnector._bBtn_R)
            {
                _scrBrick_0._nComboSuccess = 2;
                GameOver(false);
            }

            // Fresh presses are recorded on the brick and are only ever set to 1 here.
            if (!_bBtn_U_Check && _RobotConnector._bBtn_U) _scrBrick_0._nInpBtn_U = 1;
            if (!_bBtn_L_Check && _RobotConnector._bBtn_L) _scrBrick_0._nInpBtn_L = 1;
            if (!_bBtn_R_Check && _RobotConnector._bBtn_R) _scrBrick_0._nInpBtn_R = 1;

            // Microphone above 100 or any acceleration axis above 167 counts as that input.
            if (_RobotConnector._nMic > 100) _scrBrick_0._nInpMic = 1;
            if(_RobotConnector._nMotion_accX > 167 || _RobotConnector._nMotion_accY > 167 || _RobotConnector._nMotion_accZ > 167) _scrBrick_0._nInpShake = 1;

            // The three button inputs must match the required flags exactly, while microphone and
            // shake only matter when the brick asks for them. A brick whose flags are all zero
            // therefore passes as soon as it is ready.
            if (_scrBrick_0._nIsBtn_U == _scrBrick_0._nInpBtn_U
                && _scrBrick_0._nIsBtn_L == _scrBrick_0._nInpBtn_L
                && _scrBrick_0._nIsBtn_R == _scrBrick_0._nInpBtn_R)
            {
                if (_scrBrick_0._nIsMic == _scrBrick_0._nInpMic
                    || _scrBrick_0._nIsMic == 0)
                {
                    if (_scrBrick_0._nIsShake == _scrBrick_0._nInpShake
                        || _scrBrick_0._nIsShake == 0)
                    {
                        // Combo 0 means not yet judged; setting 1 keeps one brick from scoring
                        // twice, and a failed brick (2) cannot score.
                        if (_scrBrick_0._nComboSuccess == 0)
                        {
                            GetPoint();
                            _scrBrick_0._nComboSuccess = 1;
                        }
                    }
                }
            }
        }
    }

    public void Update_Hammer()
    {
        _trHammer.localEulerAngles = new Vector3(0, 0, _fHammerAng);
        // At 400 degrees per second a swing from 0 returns to 30 in 0.075 s; the second check
        // clamps the overshoot.
        if (_fHammerAng < 30) _fHammerAng += Time.deltaTime * 400;
        if (_fHammerAng >= 30) _fHammerAng = 30;
    }

    public void GetPoint()
    {
        _scrSuccess.StartEffect();
        _aud_Success.Stop();
        _aud_Success.Play();
        _fHammerAng = 0;
        if (_bIsGameA)
        {
            _nScore_A += 1;
            _lblScore_A.text = _nScore_A.ToString();
            if (_nHighScore_A < _nScore_A)
            {
                _nHighScore_A = _nScore_A;
                _lblHighScore_A.text = _nHighScore_A.ToString();
            }
            // Mode A never raises the level, so Next_Brick always gives step 1.
            _nLevel = 1;
        }
        else
        {
            _nScore_B += 1;
            _lblScore_B.text = _nScore_B.ToString();
            if (_nHighScore_B < _nScore_B)
            {
                _nHighScore_B = _nScore_B;
                _lblHighScore_B.text = _nHighScore_B.ToString();
            }

            // The level rises once for every 10 points above 10, up to 12: a score of 25 gives
            // level 3, and 111 or more gives 12.
            if (_nScore_B > 110) _nLevel = 12;
            else if (_nScore_B > 100) _nLevel = 11;
            else if (_nScore_B >  90) _nLevel = 10;
            else if (_nScore_B >  80) _nLevel = 9;
            else if (_nScore_B >  70) _nLevel = 8;
            else if (_nScore_B >  60) _nLevel = 7;
            else if (_nScore_B >  50) _nLevel = 6;
            else if (_nScore_B >  40) _nLevel = 5;
            else if (_nScore_B >  30) _nLevel = 4;
            else if (_nScore_B >  20) _nLevel = 3;
            else if (_nScore_B >  10) _nLevel = 2;
            else _nLevel = 1;
        }

        _RobotConnector.Send_Evevt_Get();
    }

    public void Update_Reset()
    {
        // A fresh D press restarts the round, then flips the mode and which game box is shown.
        // High scores are kept.
        if (!_bBtn_D_Check && _RobotConnector._bBtn_D)
        {
            GameReset();
            _bIsGameA = !_bIsGameA;
            _goGameBoxA.SetActive(_bIsGameA);
            _goGameBoxB.SetActive(!_bIsGameA);

            _aud_GameChange.Play();
        }
    }

    public void GameOver(bool p_End)
    {
        // p_End true means the clock ran out; false means a wrong button, which also sends the
        // fail event.
        if (p_End) _aud_End.Play();
        else
        {
            _aud_Fail.Play();
            _RobotConnector.Send_Evevt_Fail();
        }
        _fHammerAng = 0;
        _bIsGamePlay = false;
    }

    public void GameReset()
    {
        _bIsGamePlay = false;
        _nLevel = 1;
        _fTime = 60;
        _nScore_A = 0;
        _lblScore_A.text = "0";
        _nScore_B = 0;
        _lblScore_B.text = "0";

        // Destroying the case discards every brick under it; a new empty case at (0, 272, 200)
        // receives the next column.
        Destroy(_goBrickCase);
        _goBrickCase = new GameObject();
        _goBrickCase.name = "BrickCase";
        _goBrickCase.transform.parent = _trBrickCaseParent;
        _goBrickCase.transform.localPosition = new Vector3(0, 45 * 6 + 2, 200);
        _goBrickCase.transform.localScale = Vector3.one;

        // Stops a ready sequence still in progress from adding stale bricks or starting play
        // early. Ready_Brick_0 runs directly, so there is nothing of it to cancel.
        CancelInvoke("Ready_Brick_1");
        CancelInvoke("Ready_Brick_2");
        CancelInvoke("Ready_Brick_3");
        CancelInvoke("Ready_Brick_4");
        CancelInvoke("Game_Start");

        Ready_Game();
        // Ready_Game only schedules its calls, so play resumes 0.5 s after this event is sent.
        _RobotConnector.Send_Evevt_Start();
    }
}
