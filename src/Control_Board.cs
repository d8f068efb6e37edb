/*
 * Drives an on-screen tilting board from controller input. Each frame, Update copies stick,
 * button, motion-angle and mic readings from _RobotConnector into this component's public fields,
 * rescaling the analog ones. Update_Rotation then reads the four Each_Control_Board outputs, takes
 * the minus-side value minus the plus-side value per axis, smooths it in a ring buffer, and writes
 * the result to _trBaseBoard's local Euler angles. UI callbacks select one Each_Control_Board and
 * bind it to a numbered source, cycle the smoothing buffer sizes, or apply a preset.
 * _RobotConnector, _Control_Input and the four control references must be assigned before Update
 * runs, because none of them is null-checked there.
 */
using UnityEngine;

public class Control_Board : MonoBehaviour
{
    /// <summary>
    /// Last Euler angles written to _trBaseBoard: X comes from the Y-axis average and Z from the
    /// X-axis average, while Y stays 0.
    /// </summary>
    [HideInInspector] public Vector3 _v3Angle = Vector3.zero;

    [HideInInspector] public RobotConnector _RobotConnector;
    [HideInInspector] public Control_Input _Control_Input;

    /// <summary>
    /// Stick values after Value_Codron2Joy: a raw reading from -100 to 100 becomes 0 to 1023.
    /// </summary>
    [HideInInspector] public int _nLX;
    [HideInInspector] public int _nLY;

    [HideInInspector] public int _nRX;
    [HideInInspector] public int _nRY;

    [HideInInspector] public bool _bLB;
    [HideInInspector] public bool _bRB;

    /// <summary>
    /// Roll and pitch are clamped, then scaled to 0 to 1023. Yaw uses its own scale in
    /// Value_Codrone2Yaw.
    /// </summary>
    [HideInInspector] public int _nMotion_angleRoll;
    [HideInInspector] public int _nMotion_anglePitch;
    [HideInInspector] public int _nMotion_angleYaw;

    [HideInInspector] public bool _bBtn_U;
    [HideInInspector] public bool _bBtn_D;
    [HideInInspector] public bool _bBtn_L;
    [HideInInspector] public bool _bBtn_R;

    [HideInInspector] public int _nMic;

    /// <summary>
    /// The four controls whose _nFinalOutValue drives the tilt. XM minus XP gives the X axis, and
    /// YM minus YP gives the Y axis.
    /// </summary>
    [HideInInspector] public Each_Control_Board _scrEachControl_XM;
    [HideInInspector] public Each_Control_Board _scrEachControl_XP;
    [HideInInspector] public Each_Control_Board _scrEachControl_YM;
    [HideInInspector] public Each_Control_Board _scrEachControl_YP;

    /// <summary>
    /// Control that the Link_ methods and Unlink_Port act on. Until Select_EachControl runs it is
    /// null, and those methods return without doing anything.
    /// </summary>
    [HideInInspector] public Each_Control_Board _scrCur_EachControl;
    public float _fRotationSpeed = 2;

    public Transform _trBaseBoard;

    //=================================================== BUFFER

    [HideInInspector] public int _nBufferLevel = 1;
    /// <summary>
    /// Ring buffers of recent per-axis differences; their length sets how many frames are averaged.
    /// They start with one slot, so there is no smoothing until Change_BoardBuffer resizes them.
    /// </summary>
    [HideInInspector] public int[] _nAnalog1024_BufferX = new int[1];
    [HideInInspector] public int[] _nAnalog1024_BufferY = new int[1];

    public UILabel _lblBufferLevel;
    int _nBufferCounter;
    /// <summary>
    /// _nAngX and _nAngY hold this frame's raw difference. The _F pair first holds the buffer sum
    /// and then, after the division, the average.
    /// </summary>
    [HideInInspector] public int _nAngX;
    [HideInInspector] public int _nAngY;
    [HideInInspector] public int _nAngX_F;
    [HideInInspector] public int _nAngY_F;

    //=================================================== BUFFER MIC

    [HideInInspector] public int _nBufferLevel_Mic = 1;
    [HideInInspector] public int[] _nAnalog1024_Buffer_Mic = new int[1];

    public UILabel _lblBufferLevel_Mic;
    int _nBufferCounter_Mic;
    /// <summary>
    /// Holds the sum of the mic buffer; _nMic receives the averaged value.
    /// </summary>
    [HideInInspector] public int _nMic_F;

    //=================================================== START
    void Start()
    {
    }

    //=================================================== SELECT EACH CONTROL
    public void Select_EachControl(Each_Control_Board p_Scr)
    {
        // Hide the previous selection mark before replacing the selection. p_Scr must not be null,
        // because its mark is enabled without a check.
        if (_scrCur_EachControl != null)
        {
            _scrCur_EachControl._UISprSelectMark.enabled = false;
        }

        _scrCur_EachControl = p_Scr;

        _scrCur_EachControl._UISprSelectMark.enabled = true;
    }

    //=================================================== UNLINK PORT
    public void Unlink_Port()
    {
        // Unlink_Port shows "?" as the port name and releases the selected control's binding.
        if (_scrCur_EachControl == null)
        { return; }

        _scrCur_EachControl._UILblPortName.text = "?";
        _scrCur_EachControl.Unlink();
    }

    //=================================================== Link A
    public void Link_A_LX()
    {
        // Each Link_A_ method unlinks the selected control, labels it and binds an analog source
        // index. The indices run 0 to 7 in the order Left X, Left Y, Right X, Right Y, Roll,
        // Pitch, Yaw, Mic, and the index and label are the only differences between the methods.
        if (_scrCur_EachControl == null)
        { return; }

        _scrCur_EachControl.Unlink();
        _scrCur_EachControl._UILblPortName.text = "Left X";
        _scrCur_EachControl.Set_Analog(0);
    }
    public void Link_A_LY()
    {
        if (_scrCur_EachControl == null)
        { return; }

        _scrCur_EachControl.Unlink();
        _scrCur_EachControl._UILblPortName.text = "Left Y";
        _scrCur_EachControl.Set_Analog(1);
    }
    public void Link_A_RX()
    {
        if (_scrCur_EachControl == null)
        { return; }

        _scrCur_EachControl.Unlink();
        _scrCur_EachControl._UILblPortName.text = "Right X";
        _scrCur_EachControl.Set_Analog(2);
    }
    public void Link_A_RY()
    {
        if (_scrCur_EachControl == null)
        { return; }

        _scrCur_EachControl.Unlink();
        _scrCur_EachControl._UILblPortName.text = "Right Y";
        _scrCur_EachControl.Set_Analog(3);
    }
    public void Link_A_Roll()
    {
        if (_scrCur_EachControl == null)
        { return; }

        _scrCur_EachControl.Unlink();
        _scrCur_EachControl._UILblPortName.text = "Roll";
        _scrCur_EachControl.Set_Analog(4);
    }
    public void Link_A_Pitch()
    {
        if (_scrCur_EachControl == null)
        { return; }

        _scrCur_EachControl.Unlink();
        _scrCur_EachControl._UILblPortName.text = "Pitch";
        _scrCur_EachControl.Set_Analog(5);
    }
    public void Link_A_Yaw()
    {
        if (_scrCur_EachControl == null)
        { return; }

        _scrCur_EachControl.Unlink();
        _scrCur_EachControl._UILblPortName.text = "Yaw";
        _scrCur_EachControl.Set_Analog(6);
    }
    public void Link_A_Mic()
    {
        if (_scrCur_EachControl == null)
        { return; }

        _scrCur_EachControl.Unlink();
        _scrCur_EachControl._UILblPortName.text = "Mic";
        _scrCur_EachControl.Set_Analog(7);
    }

    //=================================================== Link D
    public void Link_D_Btn_SL()
    {
        // Digital bindings continue the same numbering at 8 to 13: L SBtn, R SBtn, Btn L, Btn R,
        // Btn U, Btn D.
        if (_scrCur_EachControl == null)
        { return; }

        _scrCur_EachControl.Unlink();
        _scrCur_EachControl._UILblPortName.text = "L SBtn";
        _scrCur_EachControl.Set_Digital(8);
    }
    public void Link_D_Btn_SR()
    {
        if (_scrCur_EachControl == null)
        { return; }

        _scrCur_EachControl.Unlink();
        _scrCur_EachControl._UILblPortName.text = "R SBtn";
        _scrCur_EachControl.Set_Digital(9);
    }
    public void Link_D_Btn_L()
    {
        if (_scrCur_EachControl == null)
        { return; }

        _scrCur_EachControl.Unlink();
        _scrCur_EachControl._UILblPortName.text = "Btn L";
        _scrCur_EachControl.Set_Digital(10);
    }
    public void Link_D_Btn_R()
    {
        if (_scrCur_EachControl == null)
        { return; }

        _scrCur_EachControl.Unlink();
        _scrCur_EachControl._UILblPortName.text = "Btn R";
        _scrCur_EachControl.Set_Digital(11);
    }
    public void Link_D_Btn_U()
    {
        if (_scrCur_EachControl == null)
        { return; }

        _scrCur_EachControl.Unlink();
        _scrCur_EachControl._UILblPortName.text = "Btn U";
        _scrCur_EachControl.Set_Digital(12);
    }
    public void Link_D_Btn_D()
    {
        if (_scrCur_EachControl == null)
        { return; }

        _scrCur_EachControl.Unlink();
        _scrCur_EachControl._UILblPortName.text = "Btn D";
        _scrCur_EachControl.Set_Digital(13);
    }

    //=================================================== UPDATE
    void Update()
    {
        // Input fields are refreshed before the rotation step, so both steps in a frame see the
        // same connector snapshot.
        Update_InputData();

        Update_Rotation();
    }

    //=================================================== UPDATE INPUT DATA
    void Update_InputData()
    {
        // Each analog reading goes through a converter that puts it on a common scale of about 0
        // to 1023.
        _nLX = Value_Codron2Joy(_RobotConnector._LX);
        _nLY = Value_Codron2Joy(_RobotConnector._LY);

        _nRX = Value_Codron2Joy(_RobotConnector._RX);
        _nRY = Value_Codron2Joy(_RobotConnector._RY);

        _bLB = _RobotConnector._bLB;
        _bRB = _RobotConnector._bRB;

        _nMotion_angleRoll = Value_Codrone2RP(_RobotConnector._nMotion_angleRoll);
        _nMotion_anglePitch = Value_Codrone2RP(_RobotConnector._nMotion_anglePitch);
        _nMotion_angleYaw = Value_Codrone2Yaw(_RobotConnector._nMotion_angleYaw);

        _bBtn_U = _RobotConnector._bBtn_U;
        _bBtn_D = _RobotConnector._bBtn_D;
        _bBtn_L = _RobotConnector._bBtn_L;
        _bBtn_R = _RobotConnector._bBtn_R;

        //--------------- MIC
        _nAnalog1024_Buffer_Mic[_nBufferCounter_Mic] = Value_Codrone2Mic(_RobotConnector._nMic);
        // Write the new sample, then advance the write index and wrap it to 0 after the last slot.
        // Once the buffer is full, the oldest sample is always the next one overwritten.
        _nBufferCounter_Mic++; if (_nBufferCounter_Mic > _nAnalog1024_Buffer_Mic.Length - 1) { _nBufferCounter_Mic = 0; }
        _nMic_F = 0;
        for (int i = 0; i < _nAnalog1024_Buffer_Mic.Length; i++)
        {
            _nMic_F += _nAnalog1024_Buffer_Mic[i];
        }

        // Integer average over the whole buffer. For example, samples 400 and 403 in a 2-slot
        // buffer sum to 803, and 401.5 is truncated to 401.
        _nMic = (int)((float)_nMic_F / (float)_nAnalog1024_Buffer_Mic.Length);
    }
    //=================================================== CHARGE BUFFER LEVEL MIC
    public void Change_MicBuffer()
    {
        // Cycles 1 to 2 to 3 and back to 1. Any other value is left unchanged but still used to
        // size the buffer.
        if (_nBufferLevel_Mic == 1)
        { _nBufferLevel_Mic = 2; }
        else if (_nBufferLevel_Mic == 2)
        { _nBufferLevel_Mic = 3; }
        else if (_nBufferLevel_Mic == 3)
        { _nBufferLevel_Mic = 1; }

        _lblBufferLevel_Mic.text = _nBufferLevel_Mic.ToString();
        // Level cubed plus one gives 2, 9 or 28 slots. The new array is zero-filled, so the
        // average ramps up from 0 over the first Length frames.
        _nAnalog1024_Buffer_Mic = new int[(_nBufferLevel_Mic * _nBufferLevel_Mic * _nBufferLevel_Mic) + 1];
        // The write index must restart at 0 because the new array can be shorter than the old one.
        // An index of 20 left over from a 28-slot buffer would overrun a 2-slot buffer.
        _nBufferCounter_Mic = 0;
    }

    //=================================================== UPDATE ROTATION
    void Update_Rotation()
    {
        // Before start, the buffers and the board's angle stay exactly as they were.
        if (_Control_Input._bIsStart == false)
        { return; }

        // Opposite-side outputs cancel each other. With XM at 300 and XP at 100, _nAngX is 200;
        // equal outputs give 0.
        _nAngX = (_scrEachControl_XM._nFinalOutValue - _scrEachControl_XP._nFinalOutValue);
        _nAngY = (_scrEachControl_YM._nFinalOutValue - _scrEachControl_YP._nFinalOutValue);

        _nAnalog1024_BufferX[_nBufferCounter] = _nAngX;
        _nAnalog1024_BufferY[_nBufferCounter] = _nAngY;
        // Same wrapping ring buffer as the mic path. X and Y share one write index, so both
        // buffers must always have the same length.
        _nBufferCounter++; if (_nBufferCounter > _nAnalog1024_BufferX.Length - 1) { _nBufferCounter = 0; }

        _nAngX_F = 0;
        _nAngY_F = 0;
        for (int i = 0; i < _nAnalog1024_BufferX.Length; i++)
        {
            _nAngX_F += _nAnalog1024_BufferX[i];
            _nAngY_F += _nAnalog1024_BufferY[i];
        }

        // The cast truncates toward zero, so an average of -2.5 becomes -2.
        _nAngX_F = (int)((float)_nAngX_F / (float)_nAnalog1024_BufferX.Length);
        _nAngY_F = (int)((float)_nAngY_F / (float)_nAnalog1024_BufferY.Length);

        // With the board disabled, all four outputs and both averages are zeroed, so the board
        // levels out. This frame's raw difference has already been stored in the buffers, though.
        if (_Control_Input._bIsBoard == false)
        {
            _scrEachControl_XM._nFinalOutValue = 0;
            _scrEachControl_XP._nFinalOutValue = 0;
            _scrEachControl_YM._nFinalOutValue = 0;
            _scrEachControl_YP._nFinalOutValue = 0;

            _nAngX_F = 0;
            _nAngY_F = 0;
        }

        // Each output unit is 0.45 degrees. An average of 200 tilts 90 degrees, and a negative
        // average tilts the other way.
        _v3Angle = new Vector3(_nAngY_F * 0.45f, 0, _nAngX_F * 0.45f);

        _trBaseBoard.localEulerAngles = _v3Angle;
    }

    //=================================================== CHARGE BUFFER LEVEL
    public void Change_BoardBuffer()
    {
        // Same 1-2-3 cycle as the mic buffer. Callers that want a particular level must seed the
        // level below it.
        if (_nBufferLevel == 1)
        { _nBufferLevel = 2; }
        else if (_nBufferLevel == 2)
        { _nBufferLevel = 3; }
        else if (_nBufferLevel == 3)
        { _nBufferLevel = 1; }

        _lblBufferLevel.text = _nBufferLevel.ToString();
        // Both buffers are resized together so the shared write index stays valid for each of
        // them.
        _nAnalog1024_BufferX = new int[(_nBufferLevel * _nBufferLevel * _nBufferLevel) + 1];
        _nAnalog1024_BufferY = new int[(_nBufferLevel * _nBufferLevel * _nBufferLevel) + 1];
        _nBufferCounter = 0;
    }

    //=================================================== CHARGE TO OFFICIAL OPTION
    public void AutoSetting()
    {
        //---------------------------------- joystick
        if (_RobotConnector._main._UI_IOT._bIsJoystickUse)
        {
            // Joystick preset: XM and XP both read Left X, and YM and YP both read Left Y. Each
            // pair differs only in its reverse flag, so the subtraction in Update_Rotation turns
            // one stick axis into a signed tilt.
            _scrEachControl_XM._UILblPortName.text = "Left X";
            _scrEachControl_XM.Set_Analog(0);
            // The flag is toggled only when it differs from the target, so running the preset
            // twice leaves the same state. Here XM ends reversed and XP ends not reversed.
            if (_scrEachControl_XM._bIsReverse == false)
            {
                _scrEachControl_XM.Toggle_InputValue();
            }
            // _bUseDigital is cleared before Change_Analog, and _nPower is set before
            // Change_Power, so each change call sees the new value.
            _scrEachControl_XM._bUseDigital = false;
            _scrEachControl_XM.Change_Analog();
            _scrEachControl_XM._UISlUp.value = 0.55f;
            _scrEachControl_XM._UISlDown.value = 1;
            _scrEachControl_XM._nPower = 2;
            _scrEachControl_XM.Change_Power();

            _scrEachControl_XP._UILblPortName.text = "Left X";
            _scrEachControl_XP.Set_Analog(0);
            // XP's flag is toggled only when it is set, so XP always ends not reversed.
            if (_scrEachControl_XP._bIsReverse == true)
            {
                _scrEachControl_XP.Toggle_InputValue();
            }
            _scrEachControl_XP._bUseDigital = false;
            _scrEachControl_XP.Change_Analog();
            _scrEachControl_XP._UISlUp.value = 0.55f;
            _scrEachControl_XP._UISlDown.value = 1;
            _scrEachControl_XP._nPower = 2;
            _scrEachControl_XP.Change_Power();

            _scrEachControl_YM._UILblPortName.text = "Left Y";
            // In joystick mode, YM ends not reversed and YP ends reversed, the opposite of the Y
            // pair in the motion preset.
            _scrEachControl_YM.Set_Analog(1);
            if (_scrEachControl_YM._bIsReverse == true)
            {
                _scrEachControl_YM.Toggle_InputValue();
            }
            _scrEachControl_YM._bUseDigital = false;
            _scrEachControl_YM.Change_Analog();
            _scrEachControl_YM._UISlUp.value = 0.55f;
            _scrEachControl_YM._UISlDown.value = 1;
            _scrEachControl_YM._nPower = 2;
            _scrEachControl_YM.Change_Power();

            _scrEachControl_YP._UILblPortName.text = "Left Y";
            _scrEachControl_YP.Set_Analog(1);
            if (_scrEachControl_YP._bIsReverse == false)
            {
                _scrEachControl_YP.Toggle_InputValue();
            }
            _scrEachControl_YP._bUseDigital = false;
            _scrEachControl_YP.Change_Analog();
            _scrEachControl_YP._UISlUp.value = 0.55f;
            _scrEachControl_YP._UISlDown.value = 1;
            _scrEachControl_YP._nPower = 2;
            _scrEachControl_YP.Change_Power();

        }

        //---------------------------------- motion
        else
        {
            // Motion preset: the X pair reads Roll and the Y pair reads Pitch, with power 4
            // instead of 2. XM and YM end reversed, while XP and YP end not reversed.
            _scrEachControl_XM._UILblPortName.text = "Roll";
            _scrEachControl_XM.Set_Analog(4);
            if (_scrEachControl_XM._bIsReverse == false)
            {
                _scrEachControl_XM.Toggle_InputValue();
            }
            _scrEachControl_XM._bUseDigital = false;
            _scrEachControl_XM.Change_Analog();
            _scrEachControl_XM._UISlUp.value = 0.55f;
            _scrEachControl_XM._UISlDown.value = 1;
            _scrEachControl_XM._nPower = 4;
            _scrEachControl_XM.Change_Power();

            _scrEachControl_XP._UILblPortName.text = "Roll";
            _scrEachControl_XP.Set_Analog(4);
            if (_scrEachControl_XP._bIsReverse == true)
            {
                _scrEachControl_XP.Toggle_InputValue();
            }
            _scrEachControl_XP._bUseDigital = false;
            _scrEachControl_XP.Change_Analog();
            _scrEachControl_XP._UISlUp.value = 0.55f;
            _scrEachControl_XP._UISlDown.value = 1;
            _scrEachControl_XP._nPower = 4;
            _scrEachControl_XP.Change_Power();

            _scrEachControl_YM._UILblPortName.text = "Pitch";
            _scrEachControl_YM.Set_Analog(5);
            if (_scrEachControl_YM._bIsReverse == false)
            {
                _scrEachControl_YM.Toggle_InputValue();
            }
            _scrEachControl_YM._bUseDigital = false;
            _scrEachControl_YM.Change_Analog();
            _scrEachControl_YM._UISlUp.value = 0.55f;
            _scrEachControl_YM._UISlDown.value = 1;
            _scrEachControl_YM._nPower = 4;
            _scrEachControl_YM.Change_Power();

            _scrEachControl_YP._UILblPortName.text = "Pitch";
            _scrEachControl_YP.Set_Analog(5);
            if (_scrEachControl_YP._bIsReverse == true)
            {
                _scrEachControl_YP.Toggle_InputValue();
            }
            _scrEachControl_YP._bUseDigital = false;
            _scrEachControl_YP.Change_Analog();
            _scrEachControl_YP._UISlUp.value = 0.55f;
            _scrEachControl_YP._UISlDown.value = 1;
            _scrEachControl_YP._nPower = 4;
            _scrEachControl_YP.Change_Power();

        }

        // Change_BoardBuffer advances the level before sizing, so seeding 1 gives level 2 with 9
        // slots.
        _nBufferLevel = 1;
        Change_BoardBuffer();
    }

    //=================================================== ALL CLEAR
    public void AllClear()
    {
        // Releases all four bindings. Seeding 3 then makes Change_BoardBuffer wrap to level 1 with
        // 2 slots.
        _scrEachControl_XM.Unlink();
        _scrEachControl_XP.Unlink();
        _scrEachControl_YM.Unlink();
        _scrEachControl_YP.Unlink();

        _nBufferLevel = 3;
        Change_BoardBuffer();
    }

    //=================================================== CHANGE VALUE SET
    int Value_Codron2Joy(int p_Joy)
    {
        // Readings above 100 are treated as signed bytes, so 255 becomes -1 and 156 becomes -100.
        if (p_Joy > 100)
        {
            p_Joy = p_Joy - 256;
        }
        // -100 maps to 0, 100 maps to 1023, and 0 lands at about 511 or 512.
        return (int)Mathf.Round((((p_Joy + 100) * 5.115f)));
    }

    int Value_Codrone2RP(int p_RP)
    {
        // Out-of-range angles are clamped to ±100 before the same 0 to 1023 scaling as the sticks.
        if (p_RP > 100)
        {
            p_RP = 100;
        }
        else if (p_RP < -100)
        {
            p_RP = -100;
        }

        return (int)Mathf.Round((((p_RP + 100) * 5.115f)));
    }

    int Value_Codrone2Yaw(int p_Yaw)
    {
        // No clamp is applied: -179 maps to 0, 180 rounds to 1024, and values outside that span
        // fall outside it.
        return (int)Mathf.Round((((p_Yaw + 179) * 2.852367f)));
    }

    int Value_Codrone2Mic(int p_Mic)
    {
        // Plain scaling with rounding: a reading of 100 gives 416.
        return (int)Mathf.Round((p_Mic * 4.1585364f));
    }
}
