using UnityEngine;

/// <summary>
/// The monitor panel: the stick/motion choice that every mode reads, and the LED buttons (one
/// Each_IOT_LED per board LED) with their stored on/off states.
/// </summary>
public class UI_IOT : MonoBehaviour
{
	public RobotConnector _RobotConnector;

	/// <summary>
	/// True: the modes are played with the sticks; false: with the buttons and the motion sensor,
	/// which every board has.
	/// </summary>
	public bool _bIsJoystickUse = false;
	public UILabel _lblJoystickUse;

	/// <summary>Indexed by Each_IOT_LED._nLED_Number: main ring 0..11, each stick 0..2.</summary>
	public bool[] _bIsMainLED_On = new bool[12];
	public bool[] _bIsJoyLLED_On = new bool[3];
	public bool[] _bIsJoyRLED_On = new bool[3];

	/// <summary>The panel's LED buttons: main ring 0..11, then left stick 0..2, then right stick 0..2.</summary>
	public Each_IOT_LED[] _scrEach_IOT_LED = new Each_IOT_LED[18];

	public void Change_Joystick()
	{
		_bIsJoystickUse = !_bIsJoystickUse;
		_lblJoystickUse.text = _bIsJoystickUse ? "JOYSTICK" : "MOTION";
	}

	/// <summary>
	/// On entering monitor mode: the games lit the board behind the panel's back, so every button
	/// starts off again. Sends nothing.
	/// </summary>
	public void Reset()
	{
		foreach(Each_IOT_LED led in _scrEach_IOT_LED)
			led.Off_LED();
	}

	/// <summary>
	/// On connect: the panel starts off and so does every LED of the board.
	/// </summary>
	public void All_Off()
	{
		Reset();
		for(int i = 0; i < _bIsMainLED_On.Length; i++)
			_RobotConnector.Send_OffLEDCode(LED.Light, (byte)i);
		for(int i = 0; i < _bIsJoyLLED_On.Length; i++)
			_RobotConnector.Send_OffLEDCode(LED.JoyL, (byte)i);
		for(int i = 0; i < _bIsJoyRLED_On.Length; i++)
			_RobotConnector.Send_OffLEDCode(LED.JoyR, (byte)i);
		_RobotConnector.Send_StartLED_MainCode();
		_RobotConnector.Send_StartLED_JoyLCode();
		_RobotConnector.Send_StartLED_JoyRCode();
	}
}
