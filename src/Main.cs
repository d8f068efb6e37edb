/*
 * Runs the main screen: it ties the RobotConnector's events to the port list and the connect and
 * disconnect buttons, opens and closes the game and simulation menu groups, and switches between
 * sixteen modes by activating one entry of _goMode and resetting that mode's script. Connecting is
 * gated by _bProhibitionTime, which Search_Ports sets and OnSearchCompleted clears 0.1 s later, so
 * a port is connected only after the list has been rebuilt. A disconnect, from the button or from
 * the connector's event, shows the Connect button again and searches for ports after 0.2 s. Each
 * Mode_ method also sets the overlay panels and the load/save group, and returns early when its
 * mode is already current. A click below the top 70 pixels closes both menu groups.
 */
using UnityEngine;
using System;

public class Main : MonoBehaviour
{
	public RobotConnector _RobotConnector;
	public UIPopupList _UIPortList;
	public UISprite _UISprConnectBtn;
	public GameObject _BtnConnect;
	public GameObject _BtnDisconnect;
	/// <summary>
	/// True from Search_Ports until 0.1 s after OnSearchCompleted; Connect_Port does nothing while
	/// it is set, so a click during a port search is dropped, not queued.
	/// </summary>
	bool _bProhibitionTime = false; // 접속 금지 시간
	
	public GameObject _goGrp_Game;
	public GameObject _goGrp_Simulation;
	/// <summary>
	/// Track whether each menu group is open so Category_Game and Category_Simulation can toggle;
	/// only the Open and Close methods change them.
	/// </summary>
	bool _bIsOpen_GrpGame = false;
	bool _bIsOpen_GrpSimulation = false;
	
	public UI_IOT _UI_IOT; //< IOT 기기
	public Game_Pong _scrGamePong; //< 게임 - PONG
	public Game_Fighter _scrGameFighter; //< 게임 - FIGHTER
	public Game_Shuriken _scrGameShuriken; //< 게임 - SHURIKEN
	public Game_Maze _scrGame_Maze; //< 게임 - MAZE
	public Game_Pump _scrGame_Pump; //< 게임 - PUMP
	public Game_Drone _scrGame_Drone; //< 게임- DRONE
	
	public Simulation_Maze _scrSimulation_Maze; //< 시뮬레이션 - MAZE
	public Simulation_Line _scrSimulation_Line; //< 시뮬레이션 - LINE
	public Simulation_Cliff _scrSimulation_Cliff; //< 시뮬레이션 - CLIFF
	
	public Control_Input _scrControl_Input;
	public IOT_Gun _scrIOTGun; //< IOT 기기- GUN
	public IOT_Drive _scrIOTDrive; //< IOT 기기
	public IOT_Hammer _scrIOTHammer; //< IOT 기기
	public IOT_Clock _scrIOTClock; //< IOT 기기
	public IOT_Shoot _scrIOTShoot; //< IOT 기기
	
	public UISprite _sprGamePongDisable;
	
	/// <summary>
	/// Mode roots by index: 0 monitor, 1 to 6 the games, 7 to 9 the simulations, 10 control input,
	/// 11 to 15 the IOT devices. Every Mode_ method deactivates each slot and then indexes up to
	/// 15, so the array needs at least 16 entries, all assigned.
	/// </summary>
	public GameObject[] _goMode = new GameObject[16];
	/// <summary>
	/// The mode now shown; each Mode_ method compares against it and skips its reset when asked for
	/// the same mode again.
	/// </summary>
	public EMode _eCurMode;
	
	/// <summary>
	/// Overlay panels set by every Mode_ method: the Maze pair shows only in Mode_Simulation_Maze,
	/// the Line trio only in Mode_Simulation_Line, the Cliff panel only in Mode_Simulation_Cliff,
	/// and _goControlUI_BR, _T, _TR and _C only in Mode_Control_Input; the timer panel is only ever
	/// hidden here.
	/// </summary>
	public GameObject _goMazeUI_TL;
	public GameObject _goMazeUI_TR;
	public GameObject _goLineUI_TL;
	public GameObject _goLineUI_TR;
	public GameObject _goLineUI_BR;
	public GameObject _goCliffUI_TL;
	public GameObject _goControlUI_BR;
	public GameObject _goControlUI_TL;
	public GameObject _goControlUI_T;
	public GameObject _goControlUI_TR;
	public GameObject _goControlUI_C;
	public GameObject _goTimerUI_C;
	public GameObject _goBulletNumUI_BL;
	
	/// <summary>
	/// True while windowed; ChangeWindowFull flips it and picks the resolution from it.
	/// </summary>
	public bool bIsWindow = true;
	void Awake()
	{
		// Start windowed at 1024 by 600, the same size ChangeWindowFull returns to.
		Screen.SetResolution(1024, 600, false);
	}
	public void ChangeWindowFull()
	{
		bIsWindow = !bIsWindow;
		if(bIsWindow)
		{
			
			Screen.SetResolution(1024, 600, false);
		}
		else
		{
			// Full screen takes the monitor's current resolution instead of a fixed size.
			Screen.SetResolution(Screen.currentResolution.width, Screen.currentResolution.height, true);
		}
	}
	public void DeviceManager()
	{
		// Opens the Windows Device Manager; Start hides this button on macOS and Linux, where that
		// command is not available.
		System.Diagnostics.Process.Start("devmgmt.msc");
	}
	void Start()
	{
		// Subscribe before Search_Ports so the search's completion event has a handler to fill the
		// port list.
		_RobotConnector.OnConnected += OnConnected;
		_RobotConnector.OnConnectionFailed += OnConnectionFailed;
		_RobotConnector.OnDisconnected += OnDisconnected;
		_RobotConnector.OnSearchCompleted += OnSearchCompleted;
		
		Search_Ports();
		
		// Nothing is connected yet, so Connect is shown and Disconnect hidden.
		ToggleConnectingUI(true);
		
		// The load/save group is hidden again on the next line as well, because Mode_Monitor
		// returns before hiding it when _eCurMode already holds MONITOR.
		Mode_Monitor();
		_goLoadSave.SetActive(false);
		
		// Only the macOS and Linux platforms listed hide the device manager button; every other
		// platform keeps it.
		switch(Application.platform)
		{
		case RuntimePlatform.OSXEditor:
		case RuntimePlatform.OSXPlayer:
		case RuntimePlatform.OSXDashboardPlayer:
		case RuntimePlatform.LinuxPlayer:
			_goBtnDeviceManager.SetActive(false);
			break;
		default:
			break;
		}
	}
	
	public void Search_Ports()
	{
		// Connect_Port stays blocked until OnSearchCompleted has refilled the list and cleared
		// this flag.
		_bProhibitionTime = true;
		_RobotConnector.PortSearch();
	}
	/// <summary>
	/// Reached only through Invoke by name from OnSearchCompleted, so renaming it breaks that call
	/// without a compile error.
	/// </summary>
	void Clear_ProhibitionTime()
	{
		_bProhibitionTime = false;
	}
	
	public void Connect_Port()
	{
		// Both menus close even when the connect attempt is then skipped.
		CloseCategory_Game();
		CloseCategory_Simulation();
		
		if(_bProhibitionTime)
			return;
		
		_RobotConnector.portName = _UIPortList.value;
		// The port list holds an empty item when the last search found no port, so nothing is
		// connected then.
		if(_RobotConnector.portName == string.Empty)
		{
			return;
		}
			
		_RobotConnector.Connect();
		// The buttons flip as soon as Connect is called, without waiting for the OnConnected
		// event.
		ToggleConnectingUI(false);
	}
	public void Disconnect_Port()
	{
		CloseCategory_Game();
		CloseCategory_Simulation();
		
		_RobotConnector.Disconnect();
		// Search again after 0.2 s through Invoke by name; Search_Ports also sets
		// _bProhibitionTime, so Connect stays blocked until the new list arrives.
		Invoke("Search_Ports", 0.2f);
		ToggleConnectingUI(true);
	}
	
	/// <summary>
	/// True shows Connect and hides Disconnect, false does the reverse, so exactly one of the two
	/// buttons is active.
	/// </summary>
	void ToggleConnectingUI(bool p_Con)
	{
		_BtnConnect.SetActive(p_Con);
		_BtnDisconnect.SetActive(!p_Con);
	}
	
	
	/// <summary>
	/// These three open a fixed web page in the system browser.
	/// </summary>
	public void WWW_TorteTix()
	{
		Application.OpenURL("http://www.vendor-one.example");
	}
	public void WWW_DalrinexArduino()
	{
		Application.OpenURL("http://board-site.example");
	}
	public void WWW_SyneTia()
	{
		Application.OpenURL("http://www.partner-site.example");
	}
	
	
	public void AppQuit()
	{
		Application.Quit();
	}
	
	
	/// <summary>
	/// Toggles the game group; opening it closes the simulation group, so these methods never leave
	/// both groups open.
	/// </summary>
	public void Category_Game()
	{
		if(_bIsOpen_GrpGame)
		{
			CloseCategory_Game();
		}
		else
		{
			OpenCategory_Game();
		}
	}
	public void OpenCategory_Game()
	{
		_bIsOpen_GrpGame = true;
		_goGrp_Game.SetActive(true);
		CloseCategory_Simulation();
	}
	public void CloseCategory_Game()
	{
		_bIsOpen_GrpGame = false;
		_goGrp_Game.SetActive(false);
		// Deactivates the group and sets its local y to -30 and z to 0, keeping x, so the next
		// open shows it from that position.
		_goGrp_Game.transform.localPosition = new Vector3(_goGrp_Game.transform.localPosition.x, -30.0f, 0.0f);
	}
	
	
	public void Category_Simulation()
	{
		if(_bIsOpen_GrpSimulation)
		{
			CloseCategory_Simulation();
		}
		else
		{
			OpenCategory_Simulation();
		}
	}
	public void OpenCategory_Simulation()
	{
		_bIsOpen_GrpSimulation = true;
		_goGrp_Simulation.SetActive(true);
		CloseCategory_Game();
	}
	public void CloseCategory_Simulation()
	{
		_bIsOpen_GrpSimulation = false;
		_goGrp_Simulation.SetActive(false);
		// Same position reset as CloseCategory_Game.
		_goGrp_Simulation.transform.localPosition = new Vector3(_goGrp_Simulation.transform.localPosition.x, -30.0f, 0.0f);
	}
	
	
	/// <summary>
	/// Monitor view closes both menus, shows slot 0, hides every overlay and calls _UI_IOT.Reset
	/// instead of a GameReset.
	/// </summary>
	public void Mode_Monitor()
	{
		CloseCategory_Game();
		CloseCategory_Simulation();
		// Already in monitor view: nothing is hidden or reset again.
		if(_eCurMode == EMode.MONITOR)
			return;
		_eCurMode = EMode.MONITOR;
		
		// Hide every mode root before enabling the chosen one, so only one stays active.
		foreach(GameObject go in _goMode)
			go.SetActive(false);
		
		_goMode[0].SetActive(true);
		
		_goMazeUI_TL.SetActive(false);
		_goMazeUI_TR.SetActive(false);
		
		_goLineUI_TL.SetActive(false);
		_goLineUI_TR.SetActive(false);
		_goLineUI_BR.SetActive(false);
		
		_goCliffUI_TL.SetActive(false);
		
		_goControlUI_BR.SetActive(false);
		_goControlUI_TL.SetActive(false);
		_goControlUI_T.SetActive(false);
		_goControlUI_TR.SetActive(false);
		_goControlUI_C.SetActive(false);
		
		_goTimerUI_C.SetActive(false);
		_goBulletNumUI_BL.SetActive(false);
		
		_UI_IOT.Reset();
		
		_goLoadSave.SetActive(false);
	}
	/// <summary>
	/// This and the five game modes below close only the game menu, show slots 1 to 6, call that
	/// game's GameReset and hide every overlay and the load/save group.
	/// </summary>
	public void Mode_Game_Pong()
	{
		CloseCategory_Game();
		// Choosing the game already shown does not restart it; GameReset runs only on a real
		// switch.
		if(_eCurMode == EMode.GAME_PONG)
			return;
		_eCurMode = EMode.GAME_PONG;
		
		foreach(GameObject go in _goMode)
			go.SetActive(false);
		
		_goMode[1].SetActive(true);
		_scrGamePong.GameReset();
		
		_goMazeUI_TL.SetActive(false);
		_goMazeUI_TR.SetActive(false);
		
		_goLineUI_TL.SetActive(false);
		_goLineUI_TR.SetActive(false);
		_goLineUI_BR.SetActive(false);
		
		_goCliffUI_TL.SetActive(false);
		
		_goControlUI_BR.SetActive(false);
		_goControlUI_TL.SetActive(false);
		_goControlUI_T.SetActive(false);
		_goControlUI_TR.SetActive(false);
		_goControlUI_C.SetActive(false);
		
		_goTimerUI_C.SetActive(false);
		_goBulletNumUI_BL.SetActive(false);
		
		_goLoadSave.SetActive(false);
	}
	public void Mode_Game_Fighter()
	{
		CloseCategory_Game();
		if(_eCurMode == EMode.GAME_FIGHTER)
			return;
		_eCurMode = EMode.GAME_FIGHTER;
		
		foreach(GameObject go in _goMode)
			go.SetActive(false);
		
		_goMode[2].SetActive(true);
		_scrGameFighter.GameReset();
		
		_goMazeUI_TL.SetActive(false);
		_goMazeUI_TR.SetActive(false);
		
		_goLineUI_TL.SetActive(false);
		_goLineUI_TR.SetActive(false);
		_goLineUI_BR.SetActive(false);
		
		_goCliffUI_TL.SetActive(false);
		
		_goControlUI_BR.SetActive(false);
		_goControlUI_TL.SetActive(false);
		_goControlUI_T.SetActive(false);
		_goControlUI_TR.SetActive(false);
		_goControlUI_C.SetActive(false);
		
		_goTimerUI_C.SetActive(false);
		_goBulletNumUI_BL.SetActive(false);
		
		_goLoadSave.SetActive(false);
	}
	public void Mode_Game_Shuriken()
	{
		CloseCategory_Game();
		if(_eCurMode == EMode.GAME_SHURIKEN)
			return;
		_eCurMode = EMode.GAME_SHURIKEN;
		
		foreach(GameObject go in _goMode)
			go.SetActive(false);
		
		_goMode[3].SetActive(true);
		_scrGameShuriken.GameReset();
		
		_goMazeUI_TL.SetActive(false);
		_goMazeUI_TR.SetActive(false);
		
		_goLineUI_TL.SetActive(false);
		_goLineUI_TR.SetActive(false);
		_goLineUI_BR.SetActive(false);
		
		_goCliffUI_TL.SetActive(false);
		
		_goControlUI_BR.SetActive(false);
		_goControlUI_TL.SetActive(false);
		_goControlUI_T.SetActive(false);
		_goControlUI_TR.SetActive(false);
		_goControlUI_C.SetActive(false);
		
		_goTimerUI_C.SetActive(false);
		_goBulletNumUI_BL.SetActive(false);
		
		_goLoadSave.SetActive(false);
	}
	public void Mode_Game_Maze()
	{
		CloseCategory_Game();
		if(_eCurMode == EMode.GAME_MAZE)
			return;
		_eCurMode = EMode.GAME_MAZE;
		
		foreach(GameObject go in _goMode)
			go.SetActive(false);
		
		_goMode[4].SetActive(true);
		_scrGame_Maze.GameReset();
		
		_goMazeUI_TL.SetActive(false);
		_goMazeUI_TR.SetActive(false);
		
		_goLineUI_TL.SetActive(false);
		_goLineUI_TR.SetActive(false);
		_goLineUI_BR.SetActive(false);
		
		_goCliffUI_TL.SetActive(false);
		
		_goControlUI_BR.SetActive(false);
		_goControlUI_TL.SetActive(false);
		_goControlUI_T.SetActive(false);
		_goControlUI_TR.SetActive(false);
		_goControlUI_C.SetActive(false);
		
		_goTimerUI_C.SetActive(false);
		_goBulletNumUI_BL.SetActive(false);
		
		_goLoadSave.SetActive(false);
	}
	public void Mode_Game_Pump()
	{
		CloseCategory_Game();
		if(_eCurMode == EMode.GAME_PUMP)
			return;
		_eCurMode = EMode.GAME_PUMP;
		
		foreach(GameObject go in _goMode)
			go.SetActive(false);
		
		_goMode[5].SetActive(true);
		_scrGame_Pump.GameReset();
		
		_goMazeUI_TL.SetActive(false);
		_goMazeUI_TR.SetActive(false);
		
		_goLineUI_TL.SetActive(false);
		_goLineUI_TR.SetActive(false);
		_goLineUI_BR.SetActive(false);
		
		_goCliffUI_TL.SetActive(false);
		
		_goControlUI_BR.SetActive(false);
		_goControlUI_TL.SetActive(false);
		_goControlUI_T.SetActive(false);
		_goControlUI_TR.SetActive(false);
		_goControlUI_C.SetActive(false);
		
		_goTimerUI_C.SetActive(false);
		_goBulletNumUI_BL.SetActive(false);
		
		_goLoadSave.SetActive(false);
	}
	public void Mode_Game_Drone()
	{
		CloseCategory_Game();
		if(_eCurMode == EMode.GAME_DRONE)
			return;
		_eCurMode = EMode.GAME_DRONE;
		
		foreach(GameObject go in _goMode)
			go.SetActive(false);
		
		_goMode[6].SetActive(true);
		_scrGame_Drone.GameReset();
		
		_goMazeUI_TL.SetActive(false);
		_goMazeUI_TR.SetActive(false);
		
		_goLineUI_TL.SetActive(false);
		_goLineUI_TR.SetActive(false);
		_goLineUI_BR.SetActive(false);
		
		_goCliffUI_TL.SetActive(false);
		
		_goControlUI_BR.SetActive(false);
		_goControlUI_TL.SetActive(false);
		_goControlUI_T.SetActive(false);
		_goControlUI_TR.SetActive(false);
		_goControlUI_C.SetActive(false);
		
		_goTimerUI_C.SetActive(false);
		_goBulletNumUI_BL.SetActive(false);
		
		_goLoadSave.SetActive(false);
	}
	/// <summary>
	/// The simulation modes close only the simulation menu and show their own panels; Maze uses
	/// slot 7 with both Maze panels on.
	/// </summary>
	public void Mode_Simulation_Maze()
	{
		CloseCategory_Simulation();
		if(_eCurMode == EMode.SIMULATION_MAZE)
			return;
		_eCurMode = EMode.SIMULATION_MAZE;
		
		foreach(GameObject go in _goMode)
			go.SetActive(false);
		
		_goMode[7].SetActive(true);
		_scrSimulation_Maze.GameReset();
		
		_goMazeUI_TL.SetActive(true);
		_goMazeUI_TR.SetActive(true);
		
		_goLineUI_TL.SetActive(false);
		_goLineUI_TR.SetActive(false);
		_goLineUI_BR.SetActive(false);
		
		_goCliffUI_TL.SetActive(false);
		
		_goControlUI_BR.SetActive(false);
		_goControlUI_TL.SetActive(false);
		_goControlUI_T.SetActive(false);
		_goControlUI_TR.SetActive(false);
		_goControlUI_C.SetActive(false);
		
		_goTimerUI_C.SetActive(false);
		_goBulletNumUI_BL.SetActive(false);
		
		_goLoadSave.SetActive(false);
	}
	/// <summary>
	/// Slot 8, with all three Line panels on.
	/// </summary>
	public void Mode_Simulation_Line()
	{
		CloseCategory_Simulation();
		if(_eCurMode == EMode.SIMULATION_LINE)
			return;
		_eCurMode = EMode.SIMULATION_LINE;
		
		foreach(GameObject go in _goMode)
			go.SetActive(false);
		
		_goMode[8].SetActive(true);
		_scrSimulation_Line.GameReset();
		
		_goMazeUI_TL.SetActive(false);
		_goMazeUI_TR.SetActive(false);
		
		_goLineUI_TL.SetActive(true);
		_goLineUI_TR.SetActive(true);
		_goLineUI_BR.SetActive(true);
		
		_goCliffUI_TL.SetActive(false);
		
		_goControlUI_BR.SetActive(false);
		_goControlUI_TL.SetActive(false);
		_goControlUI_T.SetActive(false);
		_goControlUI_TR.SetActive(false);
		_goControlUI_C.SetActive(false);
		
		_goTimerUI_C.SetActive(false);
		_goBulletNumUI_BL.SetActive(false);
		
		_goLoadSave.SetActive(false);
	}
	/// <summary>
	/// Slot 9, with the Cliff panel on.
	/// </summary>
	public void Mode_Simulation_Cliff()
	{
		CloseCategory_Simulation();
		if(_eCurMode == EMode.SIMULATION_CLIFF)
			return;
		_eCurMode = EMode.SIMULATION_CLIFF;
		
		foreach(GameObject go in _goMode)
			go.SetActive(false);
		
		_goMode[9].SetActive(true);
		_scrSimulation_Cliff.GameReset();
		
		_goMazeUI_TL.SetActive(false);
		_goMazeUI_TR.SetActive(false);
		
		_goLineUI_TL.SetActive(false);
		_goLineUI_TR.SetActive(false);
		_goLineUI_BR.SetActive(false);
		
		_goCliffUI_TL.SetActive(true);
		
		_goControlUI_BR.SetActive(false);
		_goControlUI_TL.SetActive(false);
		_goControlUI_T.SetActive(false);
		_goControlUI_TR.SetActive(false);
		_goControlUI_C.SetActive(false);
		
		_goTimerUI_C.SetActive(false);
		_goBulletNumUI_BL.SetActive(false);
		
		_goLoadSave.SetActive(false);
	}
	/// <summary>
	/// Control input closes both menus, uses slot 10 and shows the control panels; the bullet panel
	/// and the load/save group follow the current state of _scrControl_Input.
	/// </summary>
	public void Mode_Control_Input()
	{
		CloseCategory_Game();
		CloseCategory_Simulation();
		if(_eCurMode == EMode.CONTROL_INPUT)
			return;
		
		_eCurMode = EMode.CONTROL_INPUT;
		
		foreach(GameObject go in _goMode)
			go.SetActive(false);
		
		_goMode[10].SetActive(true);
		_scrControl_Input.GameReset();
		
		_goMazeUI_TL.SetActive(false);
		_goMazeUI_TR.SetActive(false);
		
		_goLineUI_TL.SetActive(false);
		_goLineUI_TR.SetActive(false);
		_goLineUI_BR.SetActive(false);
		
		_goCliffUI_TL.SetActive(false);
		
		// _goControlUI_TL is not set here, so it keeps whatever state it had before.
		_goControlUI_BR.SetActive(true);
		_goControlUI_T.SetActive(true);
		_goControlUI_TR.SetActive(true);
		_goControlUI_C.SetActive(true);
		
		_goTimerUI_C.SetActive(false);
		// The bullet panel shows only when _bIsSetCannon is true and _nBulletMax is above 0; for
		// example, _nBulletMax 0 hides it even with _bIsSetCannon true.
		if(_scrControl_Input._Control_Drone._bIsSetCannon &&
		   _scrControl_Input._Control_Drone._nBulletMax > 0)
		{
			_goBulletNumUI_BL.SetActive(true);
		}
		else
		{
			_goBulletNumUI_BL.SetActive(false);
		}
		
		// Load/save is offered only while _bIsStart is false.
		if(_scrControl_Input._bIsStart)
			_goLoadSave.SetActive(false);
		else
			_goLoadSave.SetActive(true);
	}
	/// <summary>
	/// The IOT modes close only the game menu, use slots 11 to 15, call their GameReset and hide
	/// every overlay and the load/save group.
	/// </summary>
	public void Mode_IOT_Gun()
	{
		CloseCategory_Game();
		if(_eCurMode == EMode.IOT_GUN)
			return;
		_eCurMode = EMode.IOT_GUN;
		
		foreach(GameObject go in _goMode)
			go.SetActive(false);
		
		_goMode[11].SetActive(true);
		_scrIOTGun.GameReset();
		
		_goMazeUI_TL.SetActive(false);
		_goMazeUI_TR.SetActive(false);
		
		_goLineUI_TL.SetActive(false);
		_goLineUI_TR.SetActive(false);
		_goLineUI_BR.SetActive(false);
		
		_goCliffUI_TL.SetActive(false);
		
		_goControlUI_BR.SetActive(false);
		_goControlUI_TL.SetActive(false);
		_goControlUI_T.SetActive(false);
		_goControlUI_TR.SetActive(false);
		_goControlUI_C.SetActive(false);
		
		_goTimerUI_C.SetActive(false);
		_goBulletNumUI_BL.SetActive(false);
		
		_goLoadSave.SetActive(false);
	}
	public void Mode_IOT_Driver()
	{
		CloseCategory_Game();
		if(_eCurMode == EMode.IOT_DRIVE)
			return;
		_eCurMode = EMode.IOT_DRIVE;
		
		foreach(GameObject go in _goMode)
			go.SetActive(false);
		
		_goMode[12].SetActive(true);
		_scrIOTDrive.GameReset();
		
		_goMazeUI_TL.SetActive(false);
		_goMazeUI_TR.SetActive(false);
		
		_goLineUI_TL.SetActive(false);
		_goLineUI_TR.SetActive(false);
		_goLineUI_BR.SetActive(false);
		
		_goCliffUI_TL.SetActive(false);
		
		_goControlUI_BR.SetActive(false);
		_goControlUI_TL.SetActive(false);
		_goControlUI_T.SetActive(false);
		_goControlUI_TR.SetActive(false);
		_goControlUI_C.SetActive(false);
		
		_goTimerUI_C.SetActive(false);
		_goBulletNumUI_BL.SetActive(false);
		
		_goLoadSave.SetActive(false);
	}
	public void Mode_IOT_Hammer()
	{
		CloseCategory_Game();
		if(_eCurMode == EMode.IOT_HAMMER)
			return;
		_eCurMode = EMode.IOT_HAMMER;
		
		foreach(GameObject go in _goMode)
			go.SetActive(false);
		
		_goMode[13].SetActive(true);
		_scrIOTHammer.GameReset();
		
		_goMazeUI_TL.SetActive(false);
		_goMazeUI_TR.SetActive(false);
		
		_goLineUI_TL.SetActive(false);
		_goLineUI_TR.SetActive(false);
		_goLineUI_BR.SetActive(false);
		
		_goCliffUI_TL.SetActive(false);
		
		_goControlUI_BR.SetActive(false);
		_goControlUI_TL.SetActive(false);
		_goControlUI_T.SetActive(false);
		_goControlUI_TR.SetActive(false);
		_goControlUI_C.SetActive(false);
		
		_goTimerUI_C.SetActive(false);
		_goBulletNumUI_BL.SetActive(false);
		
		_goLoadSave.SetActive(false);
	}
	public void Mode_IOT_Clock()
	{
		CloseCategory_Game();
		if(_eCurMode == EMode.IOT_CLOCK)
			return;
		_eCurMode = EMode.IOT_CLOCK;
		
		foreach(GameObject go in _goMode)
			go.SetActive(false);
		
		_goMode[14].SetActive(true);
		_scrIOTClock.GameReset();
		
		_goMazeUI_TL.SetActive(false);
		_goMazeUI_TR.SetActive(false);
		
		_goLineUI_TL.SetActive(false);
		_goLineUI_TR.SetActive(false);
		_goLineUI_BR.SetActive(false);
		
		_goCliffUI_TL.SetActive(false);
		
		_goControlUI_BR.SetActive(false);
		_goControlUI_TL.SetActive(false);
		_goControlUI_T.SetActive(false);
		_goControlUI_TR.SetActive(false);
		_goControlUI_C.SetActive(false);
		
		_goTimerUI_C.SetActive(false);
		_goBulletNumUI_BL.SetActive(false);
		
		_goLoadSave.SetActive(false);
	}
	public void Mode_IOT_Shoot()
	{
		CloseCategory_Game();
		if(_eCurMode == EMode.IOT_SHOOT)
			return;
		_eCurMode = EMode.IOT_SHOOT;
		
		foreach(GameObject go in _goMode)
			go.SetActive(false);
		
		_goMode[15].SetActive(true);
		_scrIOTShoot.GameReset();
		
		_goMazeUI_TL.SetActive(false);
		_goMazeUI_TR.SetActive(false);
		
		_goLineUI_TL.SetActive(false);
		_goLineUI_TR.SetActive(false);
		_goLineUI_BR.SetActive(false);
		
		_goCliffUI_TL.SetActive(false);
		
		_goControlUI_BR.SetActive(false);
		_goControlUI_TL.SetActive(false);
		_goControlUI_T.SetActive(false);
		_goControlUI_TR.SetActive(false);
		_goControlUI_C.SetActive(false);
		
		_goTimerUI_C.SetActive(false);
		_goBulletNumUI_BL.SetActive(false);
		
		_goLoadSave.SetActive(false);
	}
	
	public int _nConfirm_A0 = 512;
	public int _nConfirm_A1 = 512;
	public int _nConfirm_A2 = 512;
	
	public int _nConfirm_A0_Before = 512;
	public int _nConfirm_A1_Before = 512;
	public int _nConfirm_A2_Before = 512;
	
	public int _nConfirm_A0_Check = 512;
	public int _nConfirm_A1_Check = 512;
	public int _nConfirm_A2_Check = 512;
	
	public bool _bIsRunBoard = false;
	public int _nAnalogValidCount = 0;
	
	public GameObject _goBtnDeviceManager;
	
	/// <summary>
	/// Hidden by every mode except Mode_Control_Input, which shows it only while _bIsStart is
	/// false.
	/// </summary>
	public GameObject _goLoadSave;
	
	public GameObject _goGrpHideMenu;
	void Update ()
	{
		Update_RemoveSubMenu();
	}
	
	void Update_RemoveSubMenu()
	{
		if( Input.GetMouseButtonDown(0) )
		{
			// Input.mousePosition.y counts up from the bottom, so this is the click's distance
			// from the top edge; in a 600-pixel-high window a click at y 550 (50 from the top)
			// keeps the menus, and one at y 500 (100 from the top) closes them.
			if(Screen.height - Input.mousePosition.y > 70.0f)
			{
				// Closing is deferred 0.2 s through Invoke by name, so the groups stay active
				// until then; the method names in the strings must match.
				Invoke("CloseCategory_Game", 0.2f);
				Invoke("CloseCategory_Simulation", 0.2f);
			}
		}
	}
	
	void OnApplicationQuit()
	{
		// Release the robot connection when the application closes.
		_RobotConnector.Disconnect();
	}
	
	void OnConnected(object sender, EventArgs e) //< 연결에 성공했을때 불려오는 함수
	{
		_UI_IOT.All_Off();
	}
	
	void OnConnectionFailed(object sender, EventArgs e) //< 연결에 실패했을때 불려오는 함수
	{
	}
	
	void OnDisconnected(object sender, EventArgs e) //< 연결이 끊겼을 때 불려오는 함수
	{
		// A dropped connection restores the Connect button and restarts the port search after 0.2
		// s, the same as Disconnect_Port.
		ToggleConnectingUI(true);
		Invoke("Search_Ports", 0.2f);
	}
	
	void OnSearchCompleted(object sender, EventArgs e) //< 포트 검색이 완료되었을 때 불려오는 함수
	{
		// The list is rebuilt from scratch after each search.
		_UIPortList.items.Clear();
		if(_RobotConnector.portNames.Count > 0)
		{
			// Ports appear in the connector's order and the first is preselected; two ports give a
			// two-item list with the first one selected.
			for(int i=0; i<_RobotConnector.portNames.Count; i++)
			{
				_UIPortList.items.Add(_RobotConnector.portNames[i]);
			}
			_UIPortList.value = _UIPortList.items[0];
		}
		else if(_RobotConnector.portNames.Count == 0)
		{
			// With no ports, one empty item is added so items[0] exists; selecting it makes
			// Connect_Port return without connecting.
			_UIPortList.items.Add(string.Empty);
			_UIPortList.value = _UIPortList.items[0];
		}
		
		
		// Connecting is unblocked 0.1 s after the list is filled.
		Invoke("Clear_ProhibitionTime", 0.1f);
	}
}
