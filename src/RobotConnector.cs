using UnityEngine;
using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Ports;

/// <summary>
/// The link to the controller board on a serial port (115200 baud). Every frame it takes the
/// sensor frames that have arrived and keeps the latest values in the public fields; the Send_*
/// calls write command frames and do nothing while the port is closed. Events are raised on the
/// main thread, from the calls and from Update.
/// Frame: 0xAA 0x55, a type byte, a fixed payload. Board to app 0x01 (15 bytes): LX LY RX RY,
/// button bits (U D L R LB RB from bit 0), roll pitch yaw (int16 little-endian), accX accY accZ,
/// mic. App to board: 0x10 LED on (device, index, r, g, b), 0x11 LED off (device, index), 0x12 LED
/// start (device), 0x13 motion calibrate, 0x20 event (ESendEvent).
/// </summary>
public class RobotConnector : MonoBehaviour
{
	public Main _main;

	/// <summary>
	/// Stick bytes as the board sends them: a signed -100..100 in two's complement (156..255 are
	/// -100..-1). Callers convert.
	/// </summary>
	public int _LX, _LY, _RX, _RY;
	public bool _bBtn_U, _bBtn_D, _bBtn_L, _bBtn_R;
	public bool _bLB, _bRB;
	/// <summary>Signed degrees, 0 at the pose of the last calibration.</summary>
	public int _nMotion_angleRoll, _nMotion_anglePitch, _nMotion_angleYaw;
	/// <summary>0..255, 127 with that axis level.</summary>
	public int _nMotion_accX = 127, _nMotion_accY = 127, _nMotion_accZ = 127;
	public int _nMic;

	public bool _opened = false;
	public string portName = string.Empty;
	public List<string> portNames = new List<string>();

	public event EventHandler OnConnected;
	public event EventHandler OnConnectionFailed;
	public event EventHandler OnDisconnected;
	public event EventHandler OnSearchCompleted;

	const byte START_1 = 0xAA;
	const byte START_2 = 0x55;
	const byte TYPE_SENSOR = 0x01;
	const int SENSOR_SIZE = 15;

	enum ESendType { LED_ON = 0x10, LED_OFF = 0x11, LED_START = 0x12, MOTION_CAL = 0x13, EVENT = 0x20 }
	enum ESendEvent { START = 0, HIT = 1, GET = 2, FAIL = 3, FIRE = 4, SUCCESS = 5 }

	SerialPort _port;
	List<byte> _listReceived = new List<byte>();
	byte[] _byReadBuffer = new byte[1024];

	/// <summary>
	/// .NET lists only ports with a driver; on Linux and macOS the USB serial names in /dev are
	/// added, as Unity's runtime lists them. The event comes once per call, also with no ports.
	/// </summary>
	public void PortSearch()
	{
		portNames.Clear();
		try
		{
			portNames.AddRange(SerialPort.GetPortNames());
			if(Directory.Exists("/dev"))
			{
				foreach(string pattern in new string[] { "ttyUSB*", "ttyACM*" })
				{
					foreach(string name in Directory.GetFiles("/dev", pattern))
					{
						if(!portNames.Contains(name))
							portNames.Add(name);
					}
				}
			}
		}
		catch(Exception)
		{
		}
		if(OnSearchCompleted != null)
			OnSearchCompleted(this, EventArgs.Empty);
	}

	/// <summary>
	/// Opens portName; any failure (no name, no such port, busy) raises OnConnectionFailed instead
	/// of throwing, since the call comes from a button.
	/// </summary>
	public void Connect()
	{
		try
		{
			_port = new SerialPort(portName, 115200);
			_port.WriteTimeout = 1000;
			_port.Open();
		}
		catch(Exception)
		{
			Close_Port();
			if(OnConnectionFailed != null)
				OnConnectionFailed(this, EventArgs.Empty);
			return;
		}
		_listReceived.Clear();
		_opened = true;
		if(OnConnected != null)
			OnConnected(this, EventArgs.Empty);
	}

	/// <summary>
	/// The user's disconnect: safe in every state and raises nothing (Main rescans by itself).
	/// </summary>
	public void Disconnect()
	{
		Close_Port();
	}

	/// <summary>
	/// Closes the port and puts the sensor fields back to rest, so the modes read a board at rest.
	/// </summary>
	void Close_Port()
	{
		_opened = false;
		if(_port != null)
		{
			try
			{
				_port.Close();
			}
			catch(Exception)
			{
			}
			_port = null;
		}
		_LX = _LY = _RX = _RY = 0;
		_bBtn_U = _bBtn_D = _bBtn_L = _bBtn_R = _bLB = _bRB = false;
		_nMotion_angleRoll = _nMotion_anglePitch = _nMotion_angleYaw = 0;
		_nMotion_accX = _nMotion_accY = _nMotion_accZ = 127;
		_nMic = 0;
	}

	void Lose_Connection()
	{
		Close_Port();
		if(OnDisconnected != null)
			OnDisconnected(this, EventArgs.Empty);
	}

	void Update()
	{
		if(!_opened)
			return;
		try
		{
			// The count is -1 once the device is gone (unplugged, or the far end closed).
			int count = _port.BytesToRead;
			if(count < 0)
				throw new IOException("The port is gone.");
			while(count > 0)
			{
				int read = _port.Read(_byReadBuffer, 0, Math.Min(count, _byReadBuffer.Length));
				for(int i = 0; i < read; i++)
					_listReceived.Add(_byReadBuffer[i]);
				count -= read;
			}
		}
		catch(Exception)
		{
			Lose_Connection();
			return;
		}
		Read_Frames();
	}

	/// <summary>
	/// Takes every whole frame from the received bytes; bytes before a start pair are skipped and a
	/// partial frame waits for the rest.
	/// </summary>
	void Read_Frames()
	{
		int pos = 0;
		while(_listReceived.Count - pos >= 3)
		{
			if(_listReceived[pos] != START_1 || _listReceived[pos + 1] != START_2 || _listReceived[pos + 2] != TYPE_SENSOR)
			{
				pos++;
				continue;
			}
			if(_listReceived.Count - pos < 3 + SENSOR_SIZE)
				break;
			Set_Sensor(pos + 3);
			pos += 3 + SENSOR_SIZE;
		}
		_listReceived.RemoveRange(0, pos);
	}

	void Set_Sensor(int p_nAt)
	{
		List<byte> b = _listReceived;
		_LX = b[p_nAt];
		_LY = b[p_nAt + 1];
		_RX = b[p_nAt + 2];
		_RY = b[p_nAt + 3];
		int bits = b[p_nAt + 4];
		_bBtn_U = (bits & 0x01) != 0;
		_bBtn_D = (bits & 0x02) != 0;
		_bBtn_L = (bits & 0x04) != 0;
		_bBtn_R = (bits & 0x08) != 0;
		_bLB = (bits & 0x10) != 0;
		_bRB = (bits & 0x20) != 0;
		_nMotion_angleRoll = (short)(b[p_nAt + 5] | b[p_nAt + 6] << 8);
		_nMotion_anglePitch = (short)(b[p_nAt + 7] | b[p_nAt + 8] << 8);
		_nMotion_angleYaw = (short)(b[p_nAt + 9] | b[p_nAt + 10] << 8);
		_nMotion_accX = b[p_nAt + 11];
		_nMotion_accY = b[p_nAt + 12];
		_nMotion_accZ = b[p_nAt + 13];
		_nMic = b[p_nAt + 14];
	}

	/// <summary>
	/// Writes one whole frame; nothing while closed. A write error means the board is gone.
	/// </summary>
	void Send_Frame(ESendType p_eType, params byte[] p_byPayload)
	{
		if(!_opened)
			return;
		byte[] frame = new byte[3 + p_byPayload.Length];
		frame[0] = START_1;
		frame[1] = START_2;
		frame[2] = (byte)p_eType;
		p_byPayload.CopyTo(frame, 3);
		try
		{
			_port.Write(frame, 0, frame.Length);
		}
		catch(Exception)
		{
			Lose_Connection();
		}
	}

	/// <summary>
	/// Sets one LED's colour (each channel on or off); it shows after the device's start code.
	/// p_nDevice is LED.Light/JoyL/JoyR (0 main ring 0..11, 1 left stick 0..2, 2 right stick 0..2);
	/// a call naming only red lights red.
	/// </summary>
	public void Send_OnLEDCode(int p_nDevice, byte p_nIndex, bool p_bR, bool p_bG = false, bool p_bB = false)
	{
		Send_Frame(ESendType.LED_ON, (byte)p_nDevice, p_nIndex, (byte)(p_bR ? 1 : 0), (byte)(p_bG ? 1 : 0), (byte)(p_bB ? 1 : 0));
	}

	public void Send_OffLEDCode(int p_nDevice, byte p_nIndex)
	{
		Send_Frame(ESendType.LED_OFF, (byte)p_nDevice, p_nIndex);
	}

	/// <summary>The three start codes show the LED codes sent before them; callers Invoke them by name.</summary>
	public void Send_StartLED_MainCode()
	{
		Send_Frame(ESendType.LED_START, LED.Light);
	}

	public void Send_StartLED_JoyLCode()
	{
		Send_Frame(ESendType.LED_START, LED.JoyL);
	}

	public void Send_StartLED_JoyRCode()
	{
		Send_Frame(ESendType.LED_START, LED.JoyR);
	}

	/// <summary>The board takes its present pose as angle 0.</summary>
	public void Send_StartMotionCalCode()
	{
		Send_Frame(ESendType.MOTION_CAL);
	}

	public void Send_Evevt_Start()
	{
		Send_Frame(ESendType.EVENT, (byte)ESendEvent.START);
	}

	public void Send_Evevt_Hit()
	{
		Send_Frame(ESendType.EVENT, (byte)ESendEvent.HIT);
	}

	public void Send_Evevt_Get()
	{
		Send_Frame(ESendType.EVENT, (byte)ESendEvent.GET);
	}

	public void Send_Evevt_Fail()
	{
		Send_Frame(ESendType.EVENT, (byte)ESendEvent.FAIL);
	}

	public void Send_Evevt_Fire()
	{
		Send_Frame(ESendType.EVENT, (byte)ESendEvent.FIRE);
	}

	public void Send_Evevt_Success()
	{
		Send_Frame(ESendType.EVENT, (byte)ESendEvent.SUCCESS);
	}
}
