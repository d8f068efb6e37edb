/*
 * Saves the map grid and every vehicle's control settings to a text file, and restores them from
 * one. SaveFile builds the text with Convert_DataString and writes it. LoadFile reads a chosen
 * file and passes it to Set_ControlInput, which rebuilds the cells through _Control_Input and
 * replays each control through the SetEachControl_* methods. The text is a run of records, each
 * ended by '@' and made of ':'-separated fields. The loader reads them by fixed position: 100 cell
 * records, then the board, drone, car and ball sections, so writer and reader have to change
 * together.
 */
using UnityEngine;
using UnityEngine.UI;

using System.IO;         // FileStream Class
using System.Text;       //Encoding Class
using SFB;               //Standalone File Browser 
using System;


public class IOManager : MonoBehaviour
{
    /// <summary>
    /// Route to the grid cells, the current-cell selector and the board, drone, car and ball
    /// controllers, which both saving and loading go through.
    /// </summary>
    public Main _Main;
    public Control_Input _Control_Input;

    /// <summary>
    /// Holds the last text produced by SaveFile or read by LoadFile.
    /// </summary>
    public string _strIOData;

    FileStream _fsSave;
    StreamWriter _swSave;

    StreamReader _srLoad;
    /// <summary>
    /// Every '@' record of the last loaded text, cells and control sections alike, indexed the way
    /// Set_ControlInput reads them.
    /// </summary>
    public string[] _strCellDatas;

    //Save the Map Data File
    #region Save
    public void SaveFile()
    {
        // The extension filter is txt; an empty or null path ends the call before anything is
        // written.
        string _path = StandaloneFileBrowser.SaveFilePanel("Save File", string.Empty, string.Empty, "txt");
        if (_path == string.Empty) return;
        if (_path == null) return;

        _strIOData = Convert_DataString();

        // FileMode.Create replaces any existing file. Encoding.Unicode writes UTF-16 with a byte
        // order mark, and the StreamReader in LoadFile uses that mark to detect the encoding.
        _fsSave = new FileStream(_path, FileMode.Create, FileAccess.Write);
        _swSave = new StreamWriter(_fsSave, System.Text.Encoding.Unicode);
        // WriteLine adds a line break after the final '@', so the loaded text splits into one
        // extra trailing record that Set_ControlInput never reads.
        _swSave.WriteLine(_strIOData);
        // Closing the writer also closes _fsSave.
        _swSave.Close();
    }

    /// <summary>
    /// Records come out in this order: one per entry of _scrBG_Cell, then each vehicle's per-port
    /// records followed by one settings record. With 100 cells, that puts cells at 0–99, board at
    /// 100–104, drone at 105–114, car at 115–123 and ball at 124–128, which are the indexes
    /// Set_ControlInput reads. Each helper result and each settings record ends with its own '@'.
    /// </summary>
    public string Convert_DataString()
    {
        string _String = string.Empty;

        foreach (Each_BGCell _scr in _Control_Input._scrBG_Cell)
        {
            // Six fields: position number, object enum name, level, rotation, game element enum
            // name, and _nSetTimer read through the cell's _Control_Input. The loader places
            // records by their order, not by the position field, and uses the timer field only on
            // TIMER cells.
            _String += _scr._nPositionNumber.ToString() + ":" + _scr._eCurObject.ToString() + ":" + _scr._nLevel.ToString() + ":" + _scr._fRotation.ToString() + ":" + _scr._eCurGameElement.ToString() + ":" + _scr._Control_Input._nSetTimer.ToString();
            _String += "@";
        }
        // Board section: ports XM, XP, YM and YP, then a two-field record of buffer level and mic
        // buffer level.
        _String += ReadEachControl_Board(_Control_Input._Control_Board._scrEachControl_XM) + ReadEachControl_Board(_Control_Input._Control_Board._scrEachControl_XP) + ReadEachControl_Board(_Control_Input._Control_Board._scrEachControl_YM) + ReadEachControl_Board(_Control_Input._Control_Board._scrEachControl_YP) +_Control_Input._Control_Board._nBufferLevel.ToString()+":"+_Control_Input._Control_Board._nBufferLevel_Mic.ToString() +"@";
        // Drone section: nine port records (U, D, TL, TR, F, B, L, R, Cannon), then absolute flag,
        // bullet max, one-shot flag, bullet interval and mic buffer level, with flags written as 1
        // or 0.
        _String += ReadEachControl_Drone(_Control_Input._Control_Drone._scrEachControl_U) + ReadEachControl_Drone(_Control_Input._Control_Drone._scrEachControl_D) + ReadEachControl_Drone(_Control_Input._Control_Drone._scrEachControl_TL) + ReadEachControl_Drone(_Control_Input._Control_Drone._scrEachControl_TR) + ReadEachControl_Drone(_Control_Input._Control_Drone._scrEachControl_F) + ReadEachControl_Drone(_Control_Input._Control_Drone._scrEachControl_B) + ReadEachControl_Drone(_Control_Input._Control_Drone._scrEachControl_L) + ReadEachControl_Drone(_Control_Input._Control_Drone._scrEachControl_R) + ReadEachControl_Drone(_Control_Input._Control_Drone._scrEachControl_Cannon) + (_Control_Input._Control_Drone._bIsAbsolute ? "1":"0") + ":" + _Control_Input._Control_Drone._nBulletMax.ToString() + ":"+ (_Control_Input._Control_Drone._bIsOneShot ?"1":"0") + ":" + _Control_Input._Control_Drone._nBulletInterval.ToString() + ":" +_Control_Input._Control_Drone._nBufferLevel_Mic.ToString()+"@";
        // Car section: eight port records, then wheel-mode flag, ball-guide flag and mic buffer
        // level.
        _String += ReadEachControl_Car(_Control_Input._Control_Car._scrEachControl_TL) + ReadEachControl_Car(_Control_Input._Control_Car._scrEachControl_TR) + ReadEachControl_Car(_Control_Input._Control_Car._scrEachControl_F) + ReadEachControl_Car(_Control_Input._Control_Car._scrEachControl_B) + ReadEachControl_Car(_Control_Input._Control_Car._scrEachControl_LF) + ReadEachControl_Car(_Control_Input._Control_Car._scrEachControl_RF) + ReadEachControl_Car(_Control_Input._Control_Car._scrEachControl_LB) + ReadEachControl_Car(_Control_Input._Control_Car._scrEachControl_RB) + (_Control_Input._Control_Car._bWheelMode ?"1":"0") +":" +(_Control_Input._Control_Car._bIsSetBallGuide ? "1" : "0")+ ":"+_Control_Input._Control_Car._nBufferLevel_Mic.ToString()+"@";
        // Ball section: four port records, then slide value and mic buffer level.
        _String += ReadEachControl_Ball(_Control_Input._Control_Ball._scrEachControl_F) + ReadEachControl_Ball(_Control_Input._Control_Ball._scrEachControl_B) + ReadEachControl_Ball(_Control_Input._Control_Ball._scrEachControl_L) + ReadEachControl_Ball(_Control_Input._Control_Ball._scrEachControl_R) + _Control_Input._Control_Ball._nBallSlide.ToString() + ":"+ _Control_Input._Control_Ball._nBufferLevel_Mic.ToString()+"@";



        return _String;
    }

    /// <summary>
    /// Writes one nine-field port record with flags as 1 or 0: label text, digital flag, selected
    /// pin, reverse flag, use-digital flag, the up, middle and down slider values, and power. The
    /// label text must not contain ':' or '@', since those are the separators, and the
    /// SetEachControl_* readers skip any record without exactly nine fields. The Drone, Car and
    /// Ball helpers below write the same layout from their own types.
    /// </summary>
    string ReadEachControl_Board(Each_Control_Board p_Scr)
    {
        string _String;
        _String = p_Scr._UILblPortName.text + ":" + ( p_Scr._bIsDigital ? "1" : "0") + ":" + p_Scr._nSelectPin.ToString() + ":" + (p_Scr._bIsReverse ? "1" : "0") + ":" + (p_Scr._bUseDigital?"1":"0") + ":" + p_Scr._UISlUp.value.ToString() + ":" + p_Scr._UISlMiddle.value.ToString() + ":" + p_Scr._UISlDown.value.ToString() + ":" + p_Scr._nPower.ToString() + "@";
        return _String;
    }
    string ReadEachControl_Drone(Each_Control_Drone p_Scr)
    {
        string _String;
        _String = p_Scr._UILblPortName.text + ":" + (p_Scr._bIsDigital ? "1" : "0") + ":" + p_Scr._nSelectPin.ToString() + ":" + (p_Scr._bIsReverse ? "1" : "0") + ":" + (p_Scr._bUseDigital ? "1" : "0") + ":" + p_Scr._UISlUp.value.ToString() + ":" + p_Scr._UISlMiddle.value.ToString() + ":" + p_Scr._UISlDown.value.ToString() + ":" + p_Scr._nPower.ToString() + "@";
        return _String;
    }
    string ReadEachControl_Car(Each_Control_Car p_Scr)
    {
        string _String;
        _String = p_Scr._UILblPortName.text + ":" + (p_Scr._bIsDigital ? "1" : "0") + ":" + p_Scr._nSelectPin.ToString() + ":" + (p_Scr._bIsReverse ? "1" : "0") + ":" + (p_Scr._bUseDigital ? "1" : "0") + ":" + p_Scr._UISlUp.value.ToString() + ":" + p_Scr._UISlMiddle.value.ToString() + ":" + p_Scr._UISlDown.value.ToString() + ":" + p_Scr._nPower.ToString() + "@";
        return _String;
    }
    string ReadEachControl_Ball(Each_Control_Ball p_Scr)
    {
        string _String;
        _String = p_Scr._UILblPortName.text + ":" + (p_Scr._bIsDigital ? "1" : "0") + ":" + p_Scr._nSelectPin.ToString() + ":" + (p_Scr._bIsReverse ? "1" : "0") + ":" + (p_Scr._bUseDigital ? "1" : "0") + ":" + p_Scr._UISlUp.value.ToString() + ":" + p_Scr._UISlMiddle.value.ToString() + ":" + p_Scr._UISlDown.value.ToString() + ":" + p_Scr._nPower.ToString() + "@";
        return _String;
    }
    #endregion
    //Load the Map Data File
    #region Load
    public void LoadFile()
    {
        // Multi-select is enabled, but only the first path is loaded; an empty array, or an empty
        // or null first path, ends the call.
        string[] _path = StandaloneFileBrowser.OpenFilePanel("Open File", string.Empty, "txt", true);
        if (_path.Length == 0) return;
        if (_path[0] == string.Empty) return;
        if (_path[0] == null) return;

        // The reader detects the UTF-16 byte order mark written by SaveFile.
        _srLoad = new StreamReader(_path[0]);
        _strIOData = _srLoad.ReadToEnd();
        _srLoad.Close();
        Set_ControlInput(_strIOData);
    }
    /// <summary>
    /// Restores the cells first and then every control section, reading records by fixed index in
    /// the order Convert_DataString writes them. A cell record without six fields stops cell
    /// restoration there, but records 100–128 are still applied before 'Parsing Error' is logged.
    /// Text with fewer than 129 records throws IndexOutOfRangeException. An unknown enum name or a
    /// non-numeric field throws from Enum.Parse or the numeric Parse calls.
    /// </summary>
    public void Set_ControlInput(string p_strIOData)
    {
        bool _isError = false;
        _strCellDatas = p_strIOData.Split('@');
        // Exactly the first 100 records are cells, and record i goes to _scrBG_Cell[i]; the saved
        // position in field 0 is never read.
        for (int i = 0; i < 100; i++)
        {
            string[] _strCellData = _strCellDatas[i].Split(':');

            // The first short cell record breaks the loop, so the cells after it keep whatever
            // they held before.
            if (_strCellData.Length != 6)
            {
                _isError = true;
                break;
            }
            // The target cell is selected through _curScrBG_Cell before the placement call, and
            // the Set_* calls below reach it through the same field.
            _Control_Input._curScrBG_Cell = _Control_Input._scrBG_Cell[i];
            
            EObject _eCurOobject = (EObject)Enum.Parse(typeof(EObject), _strCellData[1]);
            // Board, drone, car and ball restore only the object. A bowling pin also restores
            // rotation (parsed as an int here) and game element. A timer restores the shared
            // _nSetTimer. Any other type goes through Create_Object and restores height from the
            // level field, plus rotation and game element.
            switch (_eCurOobject)
            {
                case EObject.BOARD:
                    _Control_Input.Put_Object(_eCurOobject);
                    break;
                case EObject.DRONE:
                    _Control_Input.Put_Object(_eCurOobject);
                    break;
                case EObject.CAR:
                    _Control_Input.Put_Object(_eCurOobject);
                    break;
                case EObject.BOWLINGPIN:
                    _Control_Input.Put_Object(_eCurOobject);
                    _Control_Input._curScrBG_Cell.Set_Rotation(int.Parse(_strCellData[3]));
                    _Control_Input._curScrBG_Cell.Set_GameElement((EGameElement)Enum.Parse(typeof(EGameElement), _strCellData[4]));
                    break;
                case EObject.BALL:
                    _Control_Input.Put_Object(_eCurOobject);
                    break;
                case EObject.TIMER:
                    _Control_Input.Put_Object(_eCurOobject);
                    // Every cell record carries the timer value, but only a TIMER cell applies it.
                    _Control_Input._nSetTimer = int.Parse(_strCellData[5]);
                    _Control_Input.SetTimer();
                    break;
                default:
                    _Control_Input.Create_Object(_eCurOobject);
                    _Control_Input._curScrBG_Cell.Set_Hight(int.Parse(_strCellData[2]));
                    _Control_Input._curScrBG_Cell.Set_Rotation(float.Parse(_strCellData[3]));
                    _Control_Input._curScrBG_Cell.Set_GameElement((EGameElement)Enum.Parse(typeof(EGameElement), _strCellData[4]));
                    break;
            }
        }
        

        // Records 100–103 are the board ports XM, XP, YM and YP, and 104 holds the board's buffer
        // levels; each port setter checks the field count itself.
        SetEachControl_Board(_Control_Input._Control_Board._scrEachControl_XM, _strCellDatas[100].Split(':'));
        SetEachControl_Board(_Control_Input._Control_Board._scrEachControl_XP, _strCellDatas[101].Split(':'));
        SetEachControl_Board(_Control_Input._Control_Board._scrEachControl_YM, _strCellDatas[102].Split(':'));
        SetEachControl_Board(_Control_Input._Control_Board._scrEachControl_YP, _strCellDatas[103].Split(':'));
        SetEachControl_Board_Sub(_strCellDatas[104].Split(':'));

        // Records 105–113 are the drone ports, and 114 is the drone's settings record.
        SetEachControl_Drone(_Control_Input._Control_Drone._scrEachControl_U, _strCellDatas[105].Split(':'));
        SetEachControl_Drone(_Control_Input._Control_Drone._scrEachControl_D, _strCellDatas[106].Split(':'));
        SetEachControl_Drone(_Control_Input._Control_Drone._scrEachControl_TL, _strCellDatas[107].Split(':'));
        SetEachControl_Drone(_Control_Input._Control_Drone._scrEachControl_TR, _strCellDatas[108].Split(':'));
        SetEachControl_Drone(_Control_Input._Control_Drone._scrEachControl_F, _strCellDatas[109].Split(':'));
        SetEachControl_Drone(_Control_Input._Control_Drone._scrEachControl_B, _strCellDatas[110].Split(':'));
        SetEachControl_Drone(_Control_Input._Control_Drone._scrEachControl_L, _strCellDatas[111].Split(':'));
        SetEachControl_Drone(_Control_Input._Control_Drone._scrEachControl_R, _strCellDatas[112].Split(':'));
        SetEachControl_Drone(_Control_Input._Control_Drone._scrEachControl_Cannon, _strCellDatas[113].Split(':'));
        SetEachControl_Drone_Sub(_strCellDatas[114].Split(':'));

        // Records 115–122 are the car ports, and 123 is the car's settings record.
        SetEachControl_Car(_Control_Input._Control_Car._scrEachControl_TL, _strCellDatas[115].Split(':'));
        SetEachControl_Car(_Control_Input._Control_Car._scrEachControl_TR, _strCellDatas[116].Split(':'));
        SetEachControl_Car(_Control_Input._Control_Car._scrEachControl_F, _strCellDatas[117].Split(':'));
        SetEachControl_Car(_Control_Input._Control_Car._scrEachControl_B, _strCellDatas[118].Split(':'));
        SetEachControl_Car(_Control_Input._Control_Car._scrEachControl_LF, _strCellDatas[119].Split(':'));
        SetEachControl_Car(_Control_Input._Control_Car._scrEachControl_RF, _strCellDatas[120].Split(':'));
        SetEachControl_Car(_Control_Input._Control_Car._scrEachControl_LB, _strCellDatas[121].Split(':'));
        SetEachControl_Car(_Control_Input._Control_Car._scrEachControl_RB, _strCellDatas[122].Split(':'));
        SetEachControl_Car_Sub(_strCellDatas[123].Split(':'));

        // Records 124–127 are the ball ports, and 128 is the ball's settings record.
        SetEachControl_Ball(_Control_Input._Control_Ball._scrEachControl_F, _strCellDatas[124].Split(':'));
        SetEachControl_Ball(_Control_Input._Control_Ball._scrEachControl_B, _strCellDatas[125].Split(':'));
        SetEachControl_Ball(_Control_Input._Control_Ball._scrEachControl_L, _strCellDatas[126].Split(':'));
        SetEachControl_Ball(_Control_Input._Control_Ball._scrEachControl_R, _strCellDatas[127].Split(':'));
        SetEachControl_Ball_Sub(_strCellDatas[128].Split(':'));

        // The flag covers only the cell records, and it is reported after all control sections
        // have already been applied.
        if (_isError)
        {
            Debug.Log("Parsing Error");
        }
    }

    #endregion
    /// <summary>
    /// Empties the same 100 cells the loader fills, selecting each one through _curScrBG_Cell and
    /// creating EObject.NONE in it.
    /// </summary>
    public void Clear_All()
    {
        for (int i = 0; i < 100; i++)
        {

            _Control_Input._curScrBG_Cell = _Control_Input._scrBG_Cell[i];
            _Control_Input.Create_Object(EObject.NONE);
            
        }
    }
    /// <summary>
    /// Unlink runs before any check, so a record with the wrong field count or a pin of -1 leaves
    /// the port unlinked instead of keeping its previous link. Otherwise, field 1 decides whether
    /// the pin is reassigned as digital or analog. The reverse toggle and the use-digital switch
    /// run only when their flags are 1, and then the sliders and power are restored. The Drone, Car
    /// and Ball setters below follow the same steps.
    /// </summary>
    void SetEachControl_Board(Each_Control_Board p_Scr, string[] p_String)
    {
        p_Scr.Unlink();
        if (p_String.Length != 9)
        {
            return;
        }
        // A pin of -1 marks a port with no pin, and none of the record's other fields are applied.
        if (int.Parse(p_String[2]) == -1)
        {
            return;
        }
        p_Scr._UILblPortName.text = p_String[0];
        if (p_String[1] == "1")
        {
            p_Scr.Set_Digital(int.Parse(p_String[2]));
        }
        else
        {
            p_Scr.Set_Analog(int.Parse(p_String[2]));
        }
        if (p_String[3] == "1")
        {
            p_Scr.Toggle_InputValue();
        }
        if (p_String[4] == "1")
        {
            p_Scr._bUseDigital = true;
            p_Scr.Change_Digital();
        }
        p_Scr._UISlUp.value = float.Parse(p_String[5]);
        p_Scr._UISlMiddle.value = float.Parse(p_String[6]);
        p_Scr._UISlDown.value = float.Parse(p_String[7]);
        // Power is set one below the saved value, with 0 wrapped to 5, before Change_Power runs:
        // saved 3 gives 2, and saved 1 gives 5.
        p_Scr._nPower = int.Parse(p_String[8])-1;
        if (p_Scr._nPower == 0)
        {
            p_Scr._nPower = 5;
        }
        p_Scr.Change_Power();
        
    }
    /// <summary>
    /// Both buffer levels are set one below the saved value, with 0 wrapped to 3, before their
    /// change calls: saved 2 gives 1, and saved 1 gives 3. Unlike the port setters, this method
    /// does not check the field count.
    /// </summary>
    void SetEachControl_Board_Sub(string[] p_String)
    {
        
        _Control_Input._Control_Board._nBufferLevel = int.Parse(p_String[0])-1;
        if (_Control_Input._Control_Board._nBufferLevel == 0)
        {
            _Control_Input._Control_Board._nBufferLevel = 3;
        }
        _Control_Input._Control_Board.Change_BoardBuffer();
        _Control_Input._Control_Board._nBufferLevel_Mic = int.Parse(p_String[1])-1;
        if (_Control_Input._Control_Board._nBufferLevel_Mic == 0)
        {
            _Control_Input._Control_Board._nBufferLevel_Mic = 3;
        }
        _Control_Input._Control_Board.Change_MicBuffer();

    }
    /// <summary>
    /// Same steps as SetEachControl_Board, for a drone port.
    /// </summary>
    void SetEachControl_Drone(Each_Control_Drone p_Scr, string[] p_String)
    {
        p_Scr.Unlink();
        if (p_String.Length != 9)
        {
            return;
        }
        if (int.Parse(p_String[2]) == -1)
        {
            return;
        }
        p_Scr._UILblPortName.text = p_String[0];
        if (p_String[1] == "1")
        {
            p_Scr.Set_Digital(int.Parse(p_String[2]));
        }
        else
        {
            p_Scr.Set_Analog(int.Parse(p_String[2]));
        }
        if (p_String[3] == "1")
        {
            p_Scr.Toggle_InputValue();
        }
        if (p_String[4] == "1")
        {
            p_Scr._bUseDigital = true;
            p_Scr.Change_Digital();
        }
        p_Scr._UISlUp.value = float.Parse(p_String[5]);
        p_Scr._UISlMiddle.value = float.Parse(p_String[6]);
        p_Scr._UISlDown.value = float.Parse(p_String[7]);
        p_Scr._nPower = int.Parse(p_String[8]) - 1;
        if (p_Scr._nPower == 0)
        {
            p_Scr._nPower = 5;
        }
        p_Scr.Change_Power();
    }
    /// <summary>
    /// Applies the five settings in their saved order; each is written to _Control_Drone and then
    /// followed by its change call.
    /// </summary>
    void SetEachControl_Drone_Sub(string[] p_String)
    {
        if (p_String[0] == "1")
        {
            _Control_Input._Control_Drone._bIsAbsolute = false;     // is inversed !! Changing function will toggle is abosolute value
        }
        else
        {
            _Control_Input._Control_Drone._bIsAbsolute = true;
        }
        _Control_Input._Control_Drone.ChangeControlType();

        // Bullet max and interval are stored exactly as saved, without the one-below offset used
        // for power and buffer levels, before their _NextStep calls.
        _Control_Input._Control_Drone._nBulletMax = int.Parse(p_String[1]);
        _Control_Input._Control_Drone.SetBulletMax_NextStep();

        // The one-shot flag is stored opposite to the saved value before ChangeShotMode, following
        // the same pattern as the absolute flag.
        if(p_String[2] == "1")
        {
            _Control_Input._Control_Drone._bIsOneShot = false;
        }
        else
        {
            _Control_Input._Control_Drone._bIsOneShot = true;
        }
        _Control_Input._Control_Drone.ChangeShotMode();

        _Control_Input._Control_Drone._nBulletInterval = int.Parse(p_String[3]);
        _Control_Input._Control_Drone.ChangeInterval_NextStep();

        // The mic buffer uses the same one-below rule as the board: saved 1 gives 3.
        _Control_Input._Control_Drone._nBufferLevel_Mic = int.Parse(p_String[4]) - 1;
        if (_Control_Input._Control_Drone._nBufferLevel_Mic == 0)
        {
            _Control_Input._Control_Drone._nBufferLevel_Mic = 3;
        }
        _Control_Input._Control_Drone.Change_MicBuffer();
    }
    /// <summary>
    /// Same steps as SetEachControl_Board, for a car port.
    /// </summary>
    void SetEachControl_Car(Each_Control_Car p_Scr, string[] p_String)
    {
        p_Scr.Unlink();
        if (p_String.Length != 9)
        {
            return;
        }
        if (int.Parse(p_String[2]) == -1)
        {
            return;
        }
        p_Scr._UILblPortName.text = p_String[0];
        if (p_String[1] == "1")
        {
            p_Scr.Set_Digital(int.Parse(p_String[2]));
        }
        else
        {
            p_Scr.Set_Analog(int.Parse(p_String[2]));
        }
        if (p_String[3] == "1")
        {
            p_Scr.Toggle_InputValue();
        }
        if (p_String[4] == "1")
        {
            p_Scr._bUseDigital = true;
            p_Scr.Change_Digital();
        }
        p_Scr._UISlUp.value = float.Parse(p_String[5]);
        p_Scr._UISlMiddle.value = float.Parse(p_String[6]);
        p_Scr._UISlDown.value = float.Parse(p_String[7]);
        p_Scr._nPower = int.Parse(p_String[8]) - 1;
        if (p_Scr._nPower == 0)
        {
            p_Scr._nPower = 5;
        }
        p_Scr.Change_Power();
    }
    /// <summary>
    /// Both flags are stored opposite to the saved value before their change calls, and the mic
    /// buffer uses the one-below rule with 0 wrapped to 3.
    /// </summary>
    void SetEachControl_Car_Sub(string[] p_String)
    {
        if (p_String[0] == "1")
        {
            _Control_Input._Control_Car._bWheelMode = false;     // is inversed !! Changing function will toggle BallMode
        }
        else
        {
            _Control_Input._Control_Car._bWheelMode = true;
        }
        _Control_Input._Control_Car.ChangeControlType();

        if (p_String[1] == "1")
        {
            _Control_Input._Control_Car._bIsSetBallGuide = false;     // is inversed !! Changing function will toggle ball
        }
        else
        {
            _Control_Input._Control_Car._bIsSetBallGuide = true;
        }
        _Control_Input._Control_Car.SetBallGuide();

        _Control_Input._Control_Car._nBufferLevel_Mic = int.Parse(p_String[2])-1;
        if (_Control_Input._Control_Car._nBufferLevel_Mic == 0)
        {
            _Control_Input._Control_Car._nBufferLevel_Mic = 3;
        }
        _Control_Input._Control_Car.Change_MicBuffer();
    }
    /// <summary>
    /// Same steps as SetEachControl_Board, for a ball port.
    /// </summary>
    void SetEachControl_Ball(Each_Control_Ball p_Scr, string[] p_String)
    {
        p_Scr.Unlink();
        if (p_String.Length != 9)
        {
            return;
        }
        if (int.Parse(p_String[2]) == -1)
        {
            return;
        }
        p_Scr._UILblPortName.text = p_String[0];
        if (p_String[1] == "1")
        {
            p_Scr.Set_Digital(int.Parse(p_String[2]));
        }
        else
        {
            p_Scr.Set_Analog(int.Parse(p_String[2]));
        }
        if (p_String[3] == "1")
        {
            p_Scr.Toggle_InputValue();
        }
        if (p_String[4] == "1")
        {
            p_Scr._bUseDigital = true;
            p_Scr.Change_Digital();
        }
        p_Scr._UISlUp.value = float.Parse(p_String[5]);
        p_Scr._UISlMiddle.value = float.Parse(p_String[6]);
        p_Scr._UISlDown.value = float.Parse(p_String[7]);
        p_Scr._nPower = int.Parse(p_String[8]) - 1;
        if (p_Scr._nPower == 0)
        {
            p_Scr._nPower = 5;
        }
        p_Scr.Change_Power();
    }
    void SetEachControl_Ball_Sub(string[] p_String)
    {
        // Slide is set one above the saved value, with 4 wrapped to 1, before ChangeSlide: saved 1
        // gives 2, and saved 3 gives 1. The mic buffer below uses the one-below rule.
        _Control_Input._Control_Ball._nBallSlide = int.Parse(p_String[0])+1;
        if (_Control_Input._Control_Ball._nBallSlide == 4)
        {
            _Control_Input._Control_Ball._nBallSlide = 1;
        }
        _Control_Input._Control_Ball.ChangeSlide(); 
        _Control_Input._Control_Ball._nBufferLevel_Mic = int.Parse(p_String[1])-1;
        if (_Control_Input._Control_Ball._nBufferLevel_Mic == 0)
        {
            _Control_Input._Control_Ball._nBufferLevel_Mic = 3;
        }
        _Control_Input._Control_Ball.Change_MicBuffer();
    }
}
