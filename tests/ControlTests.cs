/*
 * Tests for the control editor, all started through Open, which enters the control mode and runs
 * one frame. Cells are chosen by clicking their background, objects are placed with Put_Object or
 * Create_Object, and arrow keys then edit the selected cell. A run is started and stopped with
 * Toggle_Start, and touches between objects are fired directly with Player.Touch. Save and load go
 * through IOManager, whose file dialog reads one line from Player.In: an empty line cancels it,
 * and a path uses that file.
 */
using System.IO;
using UnityEngine;
using Xunit;

/// <summary>Control editor and save/load through the file dialog.</summary>
public class ControlTests
{
	static Control_Input Open()
	{
		Scene.Start();
		Player.Run("click Main.Mode_Control_Input");
		Player.Frames(1);
		return Scene.Get<Control_Input>();
	}

	static void Select(int p_nCell) => Player.Run($"click Control_Input._scrBG_Cell[{p_nCell}].ClickBG_EachCell");

	[Fact]
	public void A_linked_stick_flies_the_placed_drone_and_a_cube_scores_only_in_a_run()
	{
		Control_Input input = Open();
		Select(11);
		Player.Run("click Control_Input.Put_Object DRONE");
		float y = input._goDrone.transform.position.y;
		Select(12);
		Player.Run("click Control_Input.Create_Object CUBE");
		// With a cube selected, one RightArrow sets its game element to DESTINATION.
		Player.Run("key RightArrow");
		Assert.Equal(EGameElement.DESTINATION, input._scrBG_Cell[12]._eCurGameElement);

		Player.Run("click Control_Drone._scrEachControl_U.SelectInputControlBox");
		Player.Run("click Control_Drone.Link_A_LY");
		// The stick value is set directly; the linked up control shows 60 as its output, yet the
		// drone stays put until a run starts.
		Scene.Get<RobotConnector>()._LY = 100;
		Player.Frames(3);
		Assert.Equal("60", Scene.Get<Control_Drone>()._scrEachControl_U._UILblFinalOutValue.text);
		Assert.Equal(y, input._goDrone.transform.position.y);
		GameObject trigger = input._scrBG_Cell[12]._Each_Cube._Each_Cube_Col.gameObject;
		Player.Touch(trigger, input._goDrone);
		// A touch outside a run leaves the game state at 0.
		Assert.Equal(0, input._nCurGameState);

		Player.Run("click Control_Input.Toggle_Start");
		Player.Frames(10);
		Assert.True(input._goDrone.transform.position.y > y + 1);
		// During a run the save/load panel is hidden and touching the destination sets state 2.
		Assert.False(Scene.Get<Main>()._goLoadSave.activeSelf);
		Player.Touch(trigger, input._goDrone);
		Assert.Equal(2, input._nCurGameState);

		// Stop puts the drone back on its cell and ends the run.
		Player.Run("click Control_Input.Toggle_Start");
		Assert.Equal(input._scrBG_Cell[11].transform.position, input._goDrone.transform.position);
		Assert.Equal(0, input._nCurGameState);

		// The preset leaves the drone in absolute mode.
		Player.Run("click Control_Drone.AutoSetting");
		Assert.True(Scene.Get<Control_Drone>()._bIsAbsolute);
		Assert.Empty(Player.Errors);
	}

	[Fact]
	public void A_single_object_moves_from_cell_to_cell_and_replaces_what_was_there()
	{
		Control_Input input = Open();
		Select(3);
		Player.Run("click Control_Input.Create_Object CUBE");
		GameObject cube = input._scrBG_Cell[3]._goObject;
		Select(1);
		Player.Run("click Control_Input.Put_Object DRONE");
		// Putting the drone on cell 3 again moves it there, clears cell 1 and removes the cube
		// that stood on cell 3.
		Select(3);
		Player.Run("click Control_Input.Put_Object DRONE");
		Player.Frames(1);

		// The cube is compared with == rather than Assert.Null, so a destroyed object, as in
		// Unity, counts as null.
		Assert.True(cube == null);
		Assert.Equal(EObject.NONE, input._scrBG_Cell[1]._eCurObject);
		Assert.False(input._scrBG_Cell[1]._bIsPutDrone);
		Assert.Equal(EObject.DRONE, input._scrBG_Cell[3]._eCurObject);
		Assert.Null(input._scrBG_Cell[3]._Each_Cube);
		Assert.True(input._bIsDrone && input._goDrone.activeSelf);
		Assert.Equal(input._scrBG_Cell[3].transform.position, input._goDrone.transform.position);

		// Creating NONE on the drone's cell removes the drone and hides its settings button.
		Player.Run("click Control_Input.Create_Object NONE");
		Assert.False(input._bIsDrone || input._goDrone.activeSelf || input._goBtnDroneSetting.activeSelf);
	}

	[Fact]
	public void Arrow_keys_edit_the_selected_cell_only_while_editing_and_the_timer_ends_a_run()
	{
		Control_Input input = Open();
		Select(7);
		Player.Run("click Control_Input.Put_Object TIMER");
		Player.Run("key DownArrow");
		Player.Run("key DownArrow");
		Player.Run("key DownArrow");
		Player.Run("key DownArrow");
		Player.Run("key DownArrow");
		// Five DownArrow presses and one LeftArrow leave the timer at 9 in both the field and the
		// label.
		Player.Run("key LeftArrow");
		Assert.Equal(9, input._nSetTimer);
		Assert.Equal("9", input._lblTimer.text);

		Player.Run("click Control_Input.Toggle_Start");
		// Keys are ignored during a run, so the timer stays 9.
		Player.Run("key UpArrow");
		Assert.Equal(9, input._nSetTimer);
		// After 480 frames the run is still on (state 1); 70 more end it with state 2 and the
		// label at 0.
		Player.Frames(8 * 60);
		Assert.Equal(1, input._nCurGameState);
		Player.Frames(70);
		Assert.Equal(2, input._nCurGameState);
		Assert.Equal("0", input._lblTimer.text);
	}

	[Fact]
	public void Save_clear_and_load_restore_the_grid_and_every_control_setting_and_a_cancel_does_nothing()
	{
		string path = Path.Combine(Path.GetTempPath(), "control_round_trip.txt");
		// Deleting the file first lets the Exists check prove that the cancelled save wrote
		// nothing.
		File.Delete(path);
		Control_Input input = Open();
		Select(0);
		Player.Run("click Control_Input.Create_Object CUBE");
		// Two UpArrow presses and a LeftArrow on the cube give the level 3 and the RELOAD element
		// checked after the load.
		Player.Run("key UpArrow");
		Player.Run("key UpArrow");
		Player.Run("key LeftArrow");
		Select(9);
		Player.Run("click Control_Input.Put_Object BOWLINGPIN");
		Player.Run("key LeftArrow");
		Select(5);
		Player.Run("click Control_Input.Put_Object TIMER");
		Player.Run("key RightArrow");
		Player.Run("click Control_Board._scrEachControl_XP.SelectInputControlBox");
		Player.Run("click Control_Board.Link_A_Roll");
		Player.Run("click Control_Board._scrEachControl_XP.Toggle_InputValue");
		Player.Run("click Control_Drone.SetBulletMax");
		Player.Run("click Control_Ball.ChangeSlide");
		Player.Run("click Control_Ball.Change_MicBuffer");

		// An empty line cancels the dialog.
		Player.In = new StringReader("\n");
		Player.Run("click IOManager.SaveFile");
		Assert.False(File.Exists(path));
		Player.In = new StringReader(path + "\n");
		Player.Run("click IOManager.SaveFile");

		// Each setting is cleared or clicked again, so only the load can bring back the saved
		// values.
		Player.Run("click IOManager.Clear_All");
		Player.Run("click Control_Board.AllClear");
		Player.Run("click Control_Ball.ChangeSlide");
		Player.Run("click Control_Drone.SetBulletMax");
		Player.Run("click Control_Ball.Change_MicBuffer");
		Player.Run("set Control_Input._nSetTimer 0");
		Assert.Equal(EObject.NONE, input._scrBG_Cell[0]._eCurObject);
		Assert.False(input._bIsTimer);

		// A cancelled load must leave the cleared grid empty.
		Player.In = new StringReader("\n");
		Player.Run("click IOManager.LoadFile");
		Assert.Equal(EObject.NONE, input._scrBG_Cell[0]._eCurObject);

		Player.In = new StringReader(path + "\n");
		Player.Run("click IOManager.LoadFile");
		Each_BGCell cube = input._scrBG_Cell[0];
		Assert.Equal((EObject.CUBE, 3, EGameElement.RELOAD), (cube._eCurObject, cube._nLevel, cube._eCurGameElement));
		Assert.Equal(3f, cube._Each_Cube._trBody.localScale.y);
		Assert.Equal(90f, input._scrBG_Cell[9]._fRotation);
		// The pin group's Y angle must match the cell's 90 degrees, to three decimal places.
		Assert.Equal(90f, input._goGrpBowlingPin.transform.localEulerAngles.y, 3);
		Assert.True(input._bIsTimer && input._bIsBowlingPin);
		Assert.Equal(61, input._nSetTimer);
		Each_Control_Board xp = Scene.Get<Control_Board>()._scrEachControl_XP;
		// The XP control must come back linked to Roll on pin 4, reversed, with power 3.
		Assert.Equal(("Roll", 4, true, 3), (xp._UILblPortName.text, xp._nSelectPin, xp._bIsReverse, xp._nPower));
		Assert.Equal(1, Scene.Get<Control_Drone>()._nBulletMax);
		Assert.Equal(3, Scene.Get<Control_Ball>()._nBallSlide);
		Assert.Equal(2, Scene.Get<Control_Ball>()._nBufferLevel_Mic);
		Assert.Empty(Player.Errors);
	}

	[Fact]
	public void A_bad_cell_record_stops_the_grid_but_loads_the_controls_and_logs_a_parsing_error()
	{
		// The path is not deleted first; the save below overwrites it.
		string path = Path.Combine(Path.GetTempPath(), "control_bad_record.txt");
		Control_Input input = Open();
		Select(1);
		Player.Run("click Control_Input.Create_Object CYLINDER");
		Select(4);
		Player.Run("click Control_Input.Create_Object CUBESLASH");
		Player.Run("click Control_Ball.ChangeSlide");
		Player.In = new StringReader(path + "\n");
		Player.Run("click IOManager.SaveFile");
		// Records are split on '@'; the one at index 2 is replaced with a record the loader cannot
		// parse.
		string[] records = File.ReadAllText(path).Split('@');
		records[2] = "2:NONE";
		File.WriteAllText(path, string.Join("@", records));

		// The grid and the slide are changed after saving, so the load's effect can be told apart
		// from the session.
		Select(1);
		Player.Run("click Control_Input.Create_Object NONE");
		Select(4);
		Player.Run("click Control_Input.Create_Object CUBE");
		Player.Run("click Control_Ball.ChangeSlide");
		StringWriter log = new StringWriter();
		// Player.Out is redirected to capture the log and restored right after the load.
		Player.Out = log;
		Player.In = new StringReader(path + "\n");
		Player.Run("click IOManager.LoadFile");
		Player.Out = System.Console.Out;

		Assert.Contains("Parsing Error", log.ToString());
		// Cell 1, read before the bad record, is restored along with its cylinder's link back to
		// its cell; cell 4 keeps its unsaved CUBE, since the grid stops; the controls still load.
		Assert.Equal(EObject.CYLINDER, input._scrBG_Cell[1]._eCurObject);
		Assert.Equal(input._scrBG_Cell[1], input._scrBG_Cell[1]._goObject.GetComponent<Each_Cylinder>()._Each_BGCell);
		Assert.Equal(EObject.CUBE, input._scrBG_Cell[4]._eCurObject);
		Assert.Equal(3, Scene.Get<Control_Ball>()._nBallSlide);
	}
}
