/*
 * Drives one RGB LED on the robot through the shared connector and mirrors its state in the UI.
 * Three buttons toggle the colour channels. Press_LED flips this LED's on flag in one of three
 * shared arrays on the main IOT screen, chosen by _eIOT and indexed by _nLED_Number. The matching
 * LED_ method then sends an on or off command for channel 0, 1 or 2 and asks the connector for
 * that channel's start code 0.01 s later. Toggle_LED performs that send twenty times over 0.38 s.
 */
using UnityEngine;

public class Each_IOT_LED : MonoBehaviour
{
    /// <summary>
    /// Must have its _main set, because every toggle reads and writes the LED flags through
    /// _main._UI_IOT; its _opened flag decides whether anything is sent.
    /// </summary>
    public RobotConnector _RobotConnector;

    public EIOT _eIOT;

    /// <summary>
    /// Index into the chosen side's flag array, and the LED number sent as a byte, so it must be
    /// within that array's bounds.
    /// </summary>
    public int _nLED_Number;

    public GameObject _goGrpRGB;

    public UISprite _sprR;
    public UISprite _sprG;
    public UISprite _sprB;

    public UISprite _sprLED_Color;

    /// <summary>
    /// Channel choices sent with every on command; all start enabled, which gives white.
    /// </summary>
    public bool _bIs_R = true;
    public bool _bIs_G = true;
    public bool _bIs_B = true;
    
    /// <summary>
    /// Each press flips one channel and shows or hides its sprite; the device gets the new mix only
    /// with the next on command for this LED.
    /// </summary>
    public void Press_R()
    {
        _bIs_R = !_bIs_R;

        _sprR.enabled = _bIs_R;
    }

    public void Press_G()
    {
        _bIs_G = !_bIs_G;

        _sprG.enabled = _bIs_G;
    }

    public void Press_B()
    {
        _bIs_B = !_bIs_B;

        _sprB.enabled = _bIs_B;
    }

    /// <summary>
    /// With every channel off the press is ignored, so the LED is never switched on black. The
    /// display follows Toggle_LED's result: R on, G off, B on lights the swatch as (1, 0, 1) and
    /// hides the selector. A closed connection returns false and shows the LED as off.
    /// </summary>
    public void Press_LED()
    {
        if (_bIs_R == false && _bIs_G == false && _bIs_B == false)
            return;
        
        if(Toggle_LED())
        {
            float r = _bIs_R ? 1f : 0f;
            float g = _bIs_G ? 1f : 0f;
            float b = _bIs_B ? 1f : 0f;
            _sprLED_Color.color = new Color(r, g, b);
            _goGrpRGB.SetActive(false);
        }
        else
        {
            _sprLED_Color.color = new Color(0f, 0f, 0f);
            _goGrpRGB.SetActive(true);
        }
    }

    /// <summary>
    /// Clears this LED's shared flag and resets the swatch to black, but sends no command, so the
    /// device changes only on a later send for this index.
    /// </summary>
    public void Off_LED()
    {
        switch(_eIOT)
        {
            case EIOT.MAIN:
                _RobotConnector._main._UI_IOT._bIsMainLED_On[_nLED_Number] = false;
                break;
            case EIOT.LEFT:
                _RobotConnector._main._UI_IOT._bIsJoyLLED_On[_nLED_Number] = false;
                break;
            case EIOT.RIGHT:
                _RobotConnector._main._UI_IOT._bIsJoyRLED_On[_nLED_Number] = false;
                break;
        }
        _sprLED_Color.color = new Color(0f, 0f, 0f);
        _goGrpRGB.SetActive(true);
    }

    /// <summary>
    /// Returns false without touching any flag when the connection is closed or _eIOT matches no
    /// case. Otherwise it flips the flag, sends once at once and queues 19 more sends 0.02 s apart.
    /// Each queued call reads the flag when it runs, so toggling again within 0.38 s changes what
    /// the pending sends carry. Returns the new flag value.
    /// </summary>
    public bool Toggle_LED()
    {
        if (_RobotConnector._opened == false)
            return false;

        switch(_eIOT)
        {
            case EIOT.MAIN:
                _RobotConnector._main._UI_IOT._bIsMainLED_On[_nLED_Number] = !_RobotConnector._main._UI_IOT._bIsMainLED_On[_nLED_Number];
                LED_Main();
                Invoke("LED_Main", 0.02f);
                Invoke("LED_Main", 0.04f);
                Invoke("LED_Main", 0.06f);
                Invoke("LED_Main", 0.08f);
                Invoke("LED_Main", 0.10f);
                Invoke("LED_Main", 0.12f);
                Invoke("LED_Main", 0.14f);
                Invoke("LED_Main", 0.16f);
                Invoke("LED_Main", 0.18f);
                Invoke("LED_Main", 0.20f);
                Invoke("LED_Main", 0.22f);
                Invoke("LED_Main", 0.24f);
                Invoke("LED_Main", 0.26f);
                Invoke("LED_Main", 0.28f);
                Invoke("LED_Main", 0.30f);
                Invoke("LED_Main", 0.32f);
                Invoke("LED_Main", 0.34f);
                Invoke("LED_Main", 0.36f);
                Invoke("LED_Main", 0.38f);
                return _RobotConnector._main._UI_IOT._bIsMainLED_On[_nLED_Number];
            case EIOT.LEFT:
                _RobotConnector._main._UI_IOT._bIsJoyLLED_On[_nLED_Number] = !_RobotConnector._main._UI_IOT._bIsJoyLLED_On[_nLED_Number];
                LED_Left();
                Invoke("LED_Left", 0.02f);
                Invoke("LED_Left", 0.04f);
                Invoke("LED_Left", 0.06f);
                Invoke("LED_Left", 0.08f);
                Invoke("LED_Left", 0.10f);
                Invoke("LED_Left", 0.12f);
                Invoke("LED_Left", 0.14f);
                Invoke("LED_Left", 0.16f);
                Invoke("LED_Left", 0.18f);
                Invoke("LED_Left", 0.20f);
                Invoke("LED_Left", 0.22f);
                Invoke("LED_Left", 0.24f);
                Invoke("LED_Left", 0.26f);
                Invoke("LED_Left", 0.28f);
                Invoke("LED_Left", 0.30f);
                Invoke("LED_Left", 0.32f);
                Invoke("LED_Left", 0.34f);
                Invoke("LED_Left", 0.36f);
                Invoke("LED_Left", 0.38f);
                return _RobotConnector._main._UI_IOT._bIsJoyLLED_On[_nLED_Number];
            case EIOT.RIGHT:
                _RobotConnector._main._UI_IOT._bIsJoyRLED_On[_nLED_Number] = !_RobotConnector._main._UI_IOT._bIsJoyRLED_On[_nLED_Number];
                LED_Right();
                Invoke("LED_Right", 0.02f);
                Invoke("LED_Right", 0.04f);
                Invoke("LED_Right", 0.06f);
                Invoke("LED_Right", 0.08f);
                Invoke("LED_Right", 0.10f);
                Invoke("LED_Right", 0.12f);
                Invoke("LED_Right", 0.14f);
                Invoke("LED_Right", 0.16f);
                Invoke("LED_Right", 0.18f);
                Invoke("LED_Right", 0.20f);
                Invoke("LED_Right", 0.22f);
                Invoke("LED_Right", 0.24f);
                Invoke("LED_Right", 0.26f);
                Invoke("LED_Right", 0.28f);
                Invoke("LED_Right", 0.30f);
                Invoke("LED_Right", 0.32f);
                Invoke("LED_Right", 0.34f);
                Invoke("LED_Right", 0.36f);
                Invoke("LED_Right", 0.38f);
                return _RobotConnector._main._UI_IOT._bIsJoyRLED_On[_nLED_Number];
        }
        return false;
    }
    /// <summary>
    /// Sends channel 0 on with the current colour mix or off, according to the flag at call time,
    /// then has the connector send the main start code 0.01 s later.
    /// </summary>
    void LED_Main()
    {
        if(_RobotConnector._main._UI_IOT._bIsMainLED_On[_nLED_Number])
        {
            _RobotConnector.Send_OnLEDCode(0, (byte)_nLED_Number, _bIs_R, _bIs_G, _bIs_B);
        }
        else
        {
            _RobotConnector.Send_OffLEDCode(0, (byte)_nLED_Number);
        }

        _RobotConnector.Invoke("Send_StartLED_MainCode", 0.01f);
    }

    /// <summary>
    /// Same as LED_Main for channel 1, using the left flag array and the left start code.
    /// </summary>
    void LED_Left()
    {
        if (_RobotConnector._main._UI_IOT._bIsJoyLLED_On[_nLED_Number])
        {
            _RobotConnector.Send_OnLEDCode(1, (byte)_nLED_Number, _bIs_R, _bIs_G, _bIs_B);
        }
        else
        {
            _RobotConnector.Send_OffLEDCode(1, (byte)_nLED_Number);
        }

        _RobotConnector.Invoke("Send_StartLED_JoyLCode", 0.01f);
    }

    /// <summary>
    /// Same for channel 2, with the right flags and the right start code.
    /// </summary>
    void LED_Right()
    {
        if (_RobotConnector._main._UI_IOT._bIsJoyRLED_On[_nLED_Number])
        {
            _RobotConnector.Send_OnLEDCode(2, (byte)_nLED_Number, _bIs_R, _bIs_G, _bIs_B);
        }
        else
        {
            _RobotConnector.Send_OffLEDCode(2, (byte)_nLED_Number);
        }

        _RobotConnector.Invoke("Send_StartLED_JoyRCode", 0.01f);
    }
}
