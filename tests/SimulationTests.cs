/*
 * Exercises the maze, line and cliff simulation modes by sending text commands to Player.Run and
 * then reading the state of the scene objects. Each test calls Scene.Start, takes the mode's
 * component with Scene.Get and selects the mode with a Main button before it starts, edits or
 * touches anything. Player.Frames moves time forward so that shrinking, tracing and state changes
 * can finish before the asserts read labels, active flags, transforms and cell fields.
 */
using Xunit;
using UnityEngine;

public class SimulationTests
{
	/// <summary>
	/// Prefix for naming one cell of the line program in a command, as in
	/// "Simulation_Line._scrCell[2].ChangeLineMove".
	/// </summary>
	const string Cell = "Simulation_Line._scrCell";

	/// <summary>
	/// Sends the same command n times in a row, so a left or right click can step a cell's value
	/// several places through its cycle; with n of zero nothing is sent.
	/// </summary>
	static void Clicks(string command, int n)
	{
		for (int i = 0; i < n; i++)
			Player.Run(command);
	}

	[Fact]
	public void Maze_BallsTouchedDuringRunCount_AndComeBackOnReset()
	{
		Scene.Start();
		Simulation_Maze maze = Scene.Get<Simulation_Maze>();
		Player.Run("click Main.Mode_Simulation_Maze");
		Player.Run("click Simulation_Maze.Start_Simulation");
		Player.Run("touch Simulation_Maze._goBall[0] MazeCube");
		Player.Run("touch Simulation_Maze._goBall[0] MazeCube"); // collider off while shrinking
		Player.Run("touch Simulation_Maze._goBall[1] MazeCube");
		Player.Frames(20);

		// Ball 0 adds one point and ball 1 adds one, so the label shows 2 rather than 3.
		Assert.Equal("2", maze._lblPoint.text);
		Assert.False(maze._goBall[0].activeSelf);
		Assert.False(maze._goBall[1].activeSelf);
		Assert.True(maze._goBall[2].activeSelf);

		Player.Run("click Simulation_Maze.GameReset");
		Assert.Equal("0", maze._lblPoint.text);
		Assert.All(maze._goBall, b => Assert.True(b.activeSelf));
		// After a reset every ball is active again and back at its full scale of 70.
		Assert.Equal(70f, maze._goBall[0].transform.localScale.x);

		// A ball still shrinking at a reset is back for the next run too.
		Player.Run("click Simulation_Maze.Start_Simulation");
		Player.Run("touch Simulation_Maze._goBall[2] MazeCube");
		Player.Run("click Simulation_Maze.GameReset");
		// Only three frames pass here, far fewer than the twenty given to a shrink above, so the
		// restart comes while ball 2's earlier shrink would still be under way.
		Player.Frames(3);
		Player.Run("click Simulation_Maze.Start_Simulation");
		Player.Frames(20);
		Assert.All(maze._goBall, b => Assert.True(b.activeSelf));
	}

	[Fact]
	public void Maze_BallTouchedWhileStopped_IsNotCountedAndComesBack()
	{
		Scene.Start();
		Simulation_Maze maze = Scene.Get<Simulation_Maze>();
		Player.Run("click Main.Mode_Simulation_Maze");
		// The simulation was never started, so this touch must leave the score and the ball
		// unchanged.
		Player.Run("touch Simulation_Maze._goBall[3] MazeCube");
		Player.Frames(20);

		Assert.Equal("0", maze._lblPoint.text);
		Assert.True(maze._goBall[3].activeSelf);
		Assert.Equal(70f, maze._goBall[3].transform.localScale.x);
	}

	[Fact]
	public void Line_EditedProgramRunsToFinish_AndLocksEditing()
	{
		Scene.Start();
		Simulation_Line line = Scene.Get<Simulation_Line>();
		Player.Run("click Main.Mode_Simulation_Line");
		Clicks($"click {Cell}[0].ChangeCross", 3);      // C4 > C3L > C3B > C3R
		Clicks($"rclick {Cell}[1].ChangeCross", 3);     // C4 > C2BL > C2BR > C2R
		Clicks($"rclick {Cell}[2].ChangeCross", 3);
		Player.Run($"rclick {Cell}[1].ChangeLineMove"); // FORWARD > RIGHTTURN
		Clicks($"click {Cell}[2].ChangeLineMove", 2);   // FORWARD > LEFTTURN > RIGHTTURN
		Player.Run($"click {Cell}[4].Check_OnOff");     // checks 0..4
		Player.Run($"click {Cell}[3].Check_OnOff");     // unchecks 3..

		Assert.Equal(ECross.C3R, line._scrCell[0]._eCross);
		Assert.Equal("Icon_Cross3R", line._scrCell[0]._sprCross.spriteName);
		Assert.Equal(ECross.C2R, line._scrCell[2]._eCross);
		Assert.Equal(ELineMove.RIGHTTURN, line._scrCell[2]._eLineMove);
		Assert.Equal("Icon_TurnRight", line._scrCell[1]._sprLineMove.spriteName);
		for (int i = 0; i < line._scrCell.Length; i++)
		{
			// Checking cell 4 and then unchecking cell 3 leaves cells 0 to 2 checked; the sprite's
			// enabled flag follows each cell's check flag.
			Assert.Equal(i <= 2, line._scrCell[i]._bCheck);
			Assert.Equal(i <= 2, line._scrCell[i]._sprCheck.enabled);
		}

		Player.Run("click Simulation_Line.Start_Simulation");
		Player.Frames(10);
		Assert.True(line._bIsStart);
		// Edits are ignored while the run is going, so cell 0 keeps C3R and cell 3 stays
		// unchecked.
		Player.Run($"click {Cell}[0].ChangeCross");
		Player.Run($"click {Cell}[3].Check_OnOff");
		Assert.Equal(ECross.C3R, line._scrCell[0]._eCross);
		Assert.False(line._scrCell[3]._bCheck);

		Player.Frames(120);
		Assert.False(line._bIsStart);
		Assert.True(line._goState_Finish.activeSelf);
		Assert.False(line._goState_Working.activeSelf);
		Assert.False(line._goState_Error.activeSelf);
		// Cell 2 is the last checked step, and it ends the run in the WORKING state.
		Assert.Equal(ECellState.WORKING, line._scrCell[2]._eCellState);
		// These asserts fix the tracer's final position and heading after the three checked steps.
		Vector3 v3 = line._scrTracer.transform.localPosition;
		Assert.Equal(100f, v3.x, 2);
		Assert.Equal(200f, v3.z, 2);
		Assert.Equal(180f, line._scrTracer.transform.localEulerAngles.y, 2);

		Player.Run("click Simulation_Line.GameReset");
		Assert.False(line._goState_Finish.activeSelf);
		Assert.Equal(Vector3.zero, line._scrTracer.transform.localPosition);
		// A reset clears the finish state and the tracer's position but keeps the checked cells.
		Assert.True(line._scrCell[2]._bCheck);
	}

	[Fact]
	public void Line_StopsWithError_OnWrongCrossingOrWhenNoPointLiesAhead()
	{
		Scene.Start();
		Simulation_Line line = Scene.Get<Simulation_Line>();
		Player.Run("click Main.Mode_Simulation_Line");
		Player.Run("click Simulation_Line.Start_Simulation"); // nothing checked: no run
		Assert.False(line._bIsStart);

		// C4 is expected, but point A seen heading north is C3R.
		Player.Run($"click {Cell}[0].Check_OnOff");
		Player.Run("click Simulation_Line.Start_Simulation");
		Player.Frames(60);
		Assert.False(line._bIsStart);
		Assert.Equal(ECellState.ERROR, line._scrCell[0]._eCellState);
		Assert.True(line._goState_Error.activeSelf);
		Assert.False(line._goState_Finish.activeSelf);
		// The run stops at the first point it reaches, so the tracer is left at z 100.
		Assert.Equal(100f, line._scrTracer.transform.localPosition.z, 2);

		// A left turn at A heads west, where no line point lies: the next step fails.
		Clicks($"click {Cell}[0].ChangeCross", 3);
		// One click sets the move to LEFTTURN.
		Player.Run($"click {Cell}[0].ChangeLineMove");
		Player.Run($"click {Cell}[1].Check_OnOff");
		Player.Run("click Simulation_Line.Start_Simulation");
		Player.Frames(60);
		Assert.False(line._bIsStart);
		Assert.Equal(ECellState.WORKING, line._scrCell[0]._eCellState);
		Assert.Equal(ECellState.ERROR, line._scrCell[1]._eCellState);
		Assert.True(line._goState_Error.activeSelf);
		// A yaw of 270 shows the tracer turned west at point A before cell 1 failed.
		Assert.Equal(270f, line._scrTracer.transform.localEulerAngles.y, 2);
	}

	[Fact]
	public void Cliff_DustCountedOnce_AndRestoredOnReset()
	{
		Scene.Start();
		Simulation_Cliff cliff = Scene.Get<Simulation_Cliff>();
		Player.Run("click Main.Mode_Simulation_Cliff");
		Player.Run("touch Simulation_Cliff._goDust[1] CliffCube");

		Assert.Equal("1", cliff._lblPoint.text);
		// The touched dust drops to y -30 while the untouched dust stays at 0.
		Assert.Equal(-30f, cliff._goDust[1].transform.localPosition.y);
		Assert.Equal(0f, cliff._goDust[0].transform.localPosition.y);

		Player.Run("click Simulation_Cliff.GameReset");
		Assert.Equal("0", cliff._lblPoint.text);
		Assert.Equal(new Vector3(100, 0, 200), cliff._goDust[1].transform.localPosition);
	}
}
