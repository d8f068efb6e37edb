using UnityEngine;

public static partial class Scene
{
	static partial void Build_Games()
	{
		Get<Game_Pong>()._goBounceEF = Prefab("BounceEF", typeof(Pong_GetPoint));

		// An orb tells the two lasers apart by their prefab's name.
		Game_Fighter fighter = Get<Game_Fighter>();
		fighter._goLaserRTemp = Prefab("LaserR", typeof(BoxCollider));
		fighter._goLaserBTemp = Prefab("LaserB", typeof(BoxCollider));
		fighter._goLaserRTemp.tag = fighter._goLaserBTemp.tag = "Bullet";
		fighter._goEnemyBall_R = Prefab("EnemyBall_R", typeof(Ball_Enemy), typeof(SphereCollider));
		fighter._goEnemyBall_R.GetComponent<Ball_Enemy>()._bIsRed = true;
		fighter._goEnemyBall_B = Prefab("EnemyBall_B", typeof(Ball_Enemy), typeof(SphereCollider));
		fighter._goKillMark = Prefab("KillMark");
		fighter._goKillNumber = Prefab("KillNumber", typeof(UILabel));
		fighter._goKillNumber.GetComponent<UILabel>().text = "0";

		Game_Shuriken shuriken = Get<Game_Shuriken>();
		shuriken._goShuriken = Prefab("Shuriken", typeof(Auto_Shuriken), typeof(BoxCollider));
		shuriken._goTargetBoard = Prefab("TargetBoard", typeof(Auto_TargetBoard), typeof(BoxCollider));
		shuriken._goTargetBoard.tag = "TargetBoard";

		// The pop effect removes itself like the wall crash does.
		Get<Game_Pump>()._goEffect = Prefab("PopEffect", typeof(Each_WallCrash));

		// A wall's own references point at its clone's root.
		KeepEmpty(typeof(Each_Wall), "_goWallCase");
		KeepEmpty(typeof(Each_Wall), "_trWallCase");
		KeepEmpty(typeof(Each_Wall), "_goWallCrash");
		GameObject wall = Prefab("Wall", typeof(Each_Wall), typeof(BoxCollider));
		Each_Wall eachWall = wall.GetComponent<Each_Wall>();
		eachWall._goWallCase = wall;
		eachWall._trWallCase = wall.transform;
		eachWall._goWallCrash = Prefab("WallCrash", typeof(Each_WallCrash));
		Get<Game_Drone>()._goWall = wall;

		// The maze cube is one object: the script, its transform and its controller.
		KeepEmpty(typeof(Game_Maze), "_trCube");
		KeepEmpty(typeof(Game_Maze), "_ccCube");
	}

	static partial void Tag_Games()
	{
		Game_Pong pong = Get<Game_Pong>();
		pong._trBar1P.localPosition = new Vector3(-450, -435, 0);
		pong._trBar2P.localPosition = new Vector3(450, -435, 0);
		foreach (Component part in new Component[] { pong._scrBall1, pong._scrBall2, pong._trBar1P, pong._trBar2P })
			part.gameObject.AddComponent<BoxCollider>();
		pong._scrBall1.tag = pong._scrBall2.tag = "Ball";

		Game_Fighter fighter = Get<Game_Fighter>();
		fighter._trFighterAnchor.gameObject.tag = "Player";
		fighter._trFighterAnchor.gameObject.AddComponent<BoxCollider>();

		Game_Maze maze = Get<Game_Maze>();
		maze._trCube = maze._Game_Maze_Cube.transform;
		// Half a maze cell (100) wide; its move point one cube ahead gives 500 units a second.
		maze._trCube.localScale = Vector3.one * 50;
		maze._ccCube = maze._Game_Maze_Cube.gameObject.AddComponent<CharacterController>();
		maze._trMovePoint.parent = maze._trCube;
		maze._trCamersCase.parent = maze._trCube;
		Game_Maze_Camera mazeCamera = maze._trCamersCase.gameObject.AddComponent<Game_Maze_Camera>();
		mazeCamera._Game_Maze_Cube = maze._Game_Maze_Cube;
		Wire(mazeCamera);
		mazeCamera.gameObject.AddComponent<BoxCollider>();
		maze._trTarget.gameObject.tag = "Ball";
		maze._trTarget.gameObject.AddComponent<BoxCollider>();

		// The walls start ahead of the drone and are removed just behind its nearest position.
		Game_Drone drone = Get<Game_Drone>();
		drone._trInnerDrone.parent = drone._trDrone;
		drone._trMoveTarget.parent = drone._trDrone;
		drone._trDrone.gameObject.tag = "Player";
		drone._trDrone.gameObject.AddComponent<BoxCollider>();
		drone._trWallCase.localPosition = new Vector3(0, 0, 6000);

		fighter.transform.localScale = drone.transform.localScale = Vector3.one * UIRootScale;
	}
}
