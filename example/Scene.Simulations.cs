using UnityEngine;

public static partial class Scene
{
	static partial void Build_Simulations()
	{
		Get<Simulation_Line>()._scrPoint = new EachLinePoint[4];
		// Set by the tracer's trigger, empty until the first point.
		KeepEmpty(typeof(LineTracer), "_ePointScr");
	}

	static partial void Tag_Simulations()
	{
		Simulation_Maze maze = Get<Simulation_Maze>();
		for (int i = 0; i < maze._goBall.Length; i++)
		{
			GameObject go = maze._goBall[i];
			go.tag = "Ball";
			go.transform.localPosition = new Vector3(200 * i, 0, 300);
			go.transform.localScale = Vector3.one * 70;
			SimulationMazeBall ball = go.AddComponent<SimulationMazeBall>();
			ball._Simulation_Maze = maze;
			ball._colBall = go.AddComponent<SphereCollider>();
		}
		SimulationMazeCube mazeCube = Part("MazeCube", maze, typeof(BoxCollider), typeof(SimulationMazeCube)).GetComponent<SimulationMazeCube>();
		mazeCube._Simulation_Maze = maze;
		mazeCube._goEffect = Prefab("MazeEffect", typeof(Each_WallCrash));

		Simulation_Cliff cliff = Get<Simulation_Cliff>();
		for (int i = 0; i < cliff._goDust.Length; i++)
		{
			cliff._goDust[i].tag = "Dust";
			cliff._goDust[i].transform.localPosition = new Vector3(100 * i, 0, 200);
			cliff._goDust[i].AddComponent<BoxCollider>();
		}
		Part("CliffCube", cliff, typeof(BoxCollider), typeof(SimulationCliffCube)).GetComponent<SimulationCliffCube>()._Simulation_Cliff = cliff;

		// The track, 100 apart: A(0,100) with arms S, N, E; B(0,200) S, E; C(100,200) W, S;
		// D(100,100) N, W. Each field is the shape met while heading that way: C3L/C3R straight on
		// with a branch left/right, C3F branches left and right only, C2L/C2R a bend left/right.
		Simulation_Line line = Get<Simulation_Line>();
		foreach (EachLineStepCell cell in line._scrCell)
		{
			cell._sprCross.spriteName = "Icon_Cross4";
			cell._sprLineMove.spriteName = "Icon_Straight";
		}
		Point(line, 0, 0, 100, ECross.C3R, ECross.C4, ECross.C3L, ECross.C3F);
		Point(line, 1, 0, 200, ECross.C2R, ECross.C4, ECross.C4, ECross.C2L);
		Point(line, 2, 100, 200, ECross.C2L, ECross.C2R, ECross.C4, ECross.C4);
		Point(line, 3, 100, 100, ECross.C4, ECross.C2L, ECross.C2R, ECross.C4);
		line._scrTracer.gameObject.AddComponent<SphereCollider>();
	}

	static void Point(Simulation_Line line, int i, float x, float z, ECross north, ECross east, ECross south, ECross west)
	{
		EachLinePoint point = line._scrPoint[i];
		point.transform.localPosition = new Vector3(x, 0, z);
		point._eNorth = north;
		point._eEast = east;
		point._eSouth = south;
		point._eWest = west;
		point.gameObject.AddComponent<SphereCollider>().isTrigger = true;
	}
}
