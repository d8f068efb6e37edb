/*
 * Hides a mode switch behind F12, which opens a three-second window where two arrow-key state
 * machines run side by side: Up-Down-Left-Right-Down and Up-Down-Left-Right-Up. Finishing the
 * first puts the drone game in normal mode and hides the keyboard and info UI; finishing the
 * second switches to keyboard mode and shows them. The window closes on timeout, on a second F12
 * or on any completed sequence.
 */
using UnityEngine;

public class LockManager : MonoBehaviour
{
    public Game_Drone _Game_Drone;


    public bool _bIsCommandReady;
    public GameObject _goLockUI;
    public UISprite _spLockCircle;
    /// <summary>
    /// Seconds left in the window, drawn as a ring that empties from 1 to 0.
    /// </summary>
    public float _fCommendTime = 3;

    /// <summary>
    /// Steps 0 to 4 count correct keys, 5 is complete, and -1 means a wrong key. No branch matches
    /// -1, so that machine stays dead until F12 reopens the window.
    /// </summary>
    int _nCommandState_Normal = 0;
    public int _nCommandState_Key = 0;

    public GameObject _goBoardMark;
    public GameObject _goUIKeyboard;
    public GameObject _goUIInfo;
    // Use this for initialization
    void Start ()
    {
        _goLockUI.SetActive(false);

        _goBoardMark.SetActive(false);
        _goUIKeyboard.SetActive(false);
        _goUIInfo.SetActive(false);
    }
	
	// Update is called once per frame
	void Update ()
    {
        Update_Key_F12();
        Update_Countdown();
        Update_CommandCheck_NormalControl();
        Update_CommandCheck_KeyControl();
    }

    // Normal Control Command Up-Down-Left-Right-Down
    // Key Control Command    Up-Down-Left-Right-Up
    void Update_Key_F12()
    {
        if (Input.GetKeyDown(KeyCode.F12))
        {
            // Opening resets the timer and both machines; pressing F12 again closes the window
            // without switching modes.
            if (!_bIsCommandReady)
            {
                _goLockUI.SetActive(true);
                _bIsCommandReady = true;
                _fCommendTime = 3;
                _nCommandState_Normal = 0;
                _nCommandState_Key = 0;
            }
            else
            {
                _goLockUI.SetActive(false);
                _bIsCommandReady = false;
            }
        }
    }

    // Countdown
    void Update_Countdown()
    {
        if (!_bIsCommandReady) return;
        _fCommendTime -= Time.deltaTime;
        _spLockCircle.fillAmount = _fCommendTime / 3;

        if (_fCommendTime < 0)
        {
            _bIsCommandReady = false;
            _goLockUI.SetActive(false);    
        }
    }

    // Check Command Key Sequence
    void Update_CommandCheck_NormalControl()
    {
        if (!_bIsCommandReady) return;
        if (!Input.anyKeyDown) return;
        // The F12 press that opens the window would otherwise count as a wrong first key.
        if (Input.GetKeyDown(KeyCode.F12)) return;

        // States are tested from 4 down to 0 so a machine advanced by this key is not tested again
        // with the same key. Top-down, Up at state 0 would set 1, and the state 1 test would then
        // see "not Down" and set -1.
        if (_nCommandState_Normal == 4 && Input.GetKeyDown(KeyCode.DownArrow))
        {
            // Both sequences share their first four keys, so both machines advance together until
            // the fifth key, which completes one and kills the other.
            _nCommandState_Normal = 5;
        }
        else if (_nCommandState_Normal == 4 && !Input.GetKeyDown(KeyCode.DownArrow))
        {
            _nCommandState_Normal = -1;
        }

        if (_nCommandState_Normal == 3 && Input.GetKeyDown(KeyCode.RightArrow))
        {
            _nCommandState_Normal = 4;
        }
        else if (_nCommandState_Normal == 3 && !Input.GetKeyDown(KeyCode.RightArrow))
        {
            _nCommandState_Normal = -1;
        }

        if (_nCommandState_Normal == 2 && Input.GetKeyDown(KeyCode.LeftArrow))
        {
            _nCommandState_Normal = 3;
        }
        else if (_nCommandState_Normal == 2 && !Input.GetKeyDown(KeyCode.LeftArrow))
        {
            _nCommandState_Normal = -1;
        }

        if (_nCommandState_Normal == 1 && Input.GetKeyDown(KeyCode.DownArrow))
        {
            _nCommandState_Normal = 2;
        }
        else if (_nCommandState_Normal == 1 && !Input.GetKeyDown(KeyCode.DownArrow))
        {
            _nCommandState_Normal = -1;
        }

        if (_nCommandState_Normal == 0 && Input.GetKeyDown(KeyCode.UpArrow))
        {
            _nCommandState_Normal = 1;
        }
        else if (_nCommandState_Normal == 0 && !Input.GetKeyDown(KeyCode.UpArrow))
        {
            _nCommandState_Normal = -1;
        }

        // Completing closes the window, so the keyboard-control check returns early this frame.
        if (_nCommandState_Normal == 5)
        {
            _goLockUI.SetActive(false);
            _bIsCommandReady = false;

            _goBoardMark.SetActive(false);
            _goUIKeyboard.SetActive(false);
            _goUIInfo.SetActive(false);

            _Game_Drone.Mode_Normal();
        }
    }

    // Check Command Key Sequence
    void Update_CommandCheck_KeyControl()
    {
        if (!_bIsCommandReady) return;
        if (!Input.anyKeyDown) return;
        // Same ordering and dead state as the normal check; only the final key (Up) differs.
        if (Input.GetKeyDown(KeyCode.F12)) return;

        if (_nCommandState_Key == 4 && Input.GetKeyDown(KeyCode.UpArrow))
        {
            _nCommandState_Key = 5;
        }
        else if (_nCommandState_Key == 4 && !Input.GetKeyDown(KeyCode.UpArrow))
        {
            _nCommandState_Key = -1;
        }

        if (_nCommandState_Key == 3 && Input.GetKeyDown(KeyCode.RightArrow))
        {
            _nCommandState_Key = 4;
        }
        else if (_nCommandState_Key == 3 && !Input.GetKeyDown(KeyCode.RightArrow))
        {
            _nCommandState_Key = -1;
        }

        if (_nCommandState_Key == 2 && Input.GetKeyDown(KeyCode.LeftArrow))
        {
            _nCommandState_Key = 3;
        }
        else if (_nCommandState_Key == 2 && !Input.GetKeyDown(KeyCode.LeftArrow))
        {
            _nCommandState_Key = -1;
        }

        if (_nCommandState_Key == 1 && Input.GetKeyDown(KeyCode.DownArrow))
        {
            _nCommandState_Key = 2;
        }
        else if (_nCommandState_Key == 1 && !Input.GetKeyDown(KeyCode.DownArrow))
        {
            _nCommandState_Key = -1;
        }

        if (_nCommandState_Key == 0 && Input.GetKeyDown(KeyCode.UpArrow))
        {
            _nCommandState_Key = 1;
        }
        else if (_nCommandState_Key == 0 && !Input.GetKeyDown(KeyCode.UpArrow))
        {
            _nCommandState_Key = -1;
        }

        // Unlike the normal sequence, this one shows the board mark, keyboard and info UI.
        if (_nCommandState_Key == 5)
        {
            _goLockUI.SetActive(false);
            _bIsCommandReady = false;

            _goBoardMark.SetActive(true);
            _goUIKeyboard.SetActive(true);
            _goUIInfo.SetActive(true);

            _Game_Drone.Mode_Keyboard();
        }        
    }
}
