using System;
using UnityEngine;

public static partial class Scene
{
	static partial void Build_Control()
	{
		// Selections and per-cell objects that the code sets at run time.
		KeepEmpty(typeof(Control_Input), "_curScrBG_Cell");
		KeepEmpty(typeof(Control_Board), "_scrCur_EachControl");
		KeepEmpty(typeof(Control_Drone), "_scrCur_EachControl");
		KeepEmpty(typeof(Control_Car), "_scrCur_EachControl");
		KeepEmpty(typeof(Control_Ball), "_scrCur_EachControl");
		KeepEmpty(typeof(Each_BGCell), "_goObject");
		KeepEmpty(typeof(Each_BGCell), "_Each_Cube");
		KeepEmpty(typeof(Each_BGCell), "_Each_CubeSlash");
		KeepEmpty(typeof(Each_Cube), "_Each_BGCell");
		KeepEmpty(typeof(Each_CubeSlash), "_Each_BGCell");
		KeepEmpty(typeof(Each_Cylinder), "_Each_BGCell");
		KeepEmpty(typeof(Each_Bullet), "_LookTarget");
		KeepEmpty(typeof(Each_Cube_Col), "_BoxCollider");

		Control_Input input = Get<Control_Input>();
		input._pfCylinder = Prefab("Cylinder", typeof(Each_Cylinder), typeof(BoxCollider));
		input._pfCubeSlash = Prefab("CubeSlash", typeof(Each_CubeSlash), typeof(BoxCollider));
		// A cube's trigger and its two items each carry their own collider.
		GameObject cube = Prefab("Cube", typeof(Each_Cube), typeof(BoxCollider));
		Each_Cube each = cube.GetComponent<Each_Cube>();
		each._Each_Cube_Col._BoxCollider = each._Each_Cube_Col.gameObject.AddComponent<BoxCollider>();
		each._goPointItem.AddComponent<Each_Cube_ColPoint>()._Each_Cube = each;
		each._goPointItem.AddComponent<SphereCollider>();
		each._goDestroyItem.AddComponent<Each_Cube_ColDestroy>()._Each_Cube = each;
		each._goDestroyItem.AddComponent<SphereCollider>();
		input._pfCube = cube;
		GameObject bullet = Prefab("Bullet", typeof(Each_Bullet), typeof(Rigidbody), typeof(SphereCollider));
		bullet.tag = "Bullet";
		Get<Control_Drone>()._goBullet = bullet;

		// The placed objects are the bodies the control panels move.
		input._goUIBaseBoard = ControlPart("_goUIBaseBoard", input, "Untagged");
		Get<Control_Board>()._trBaseBoard = input._goUIBaseBoard.transform;
		input._goCar = ControlPart("_goCar", input, "Player", typeof(Rigidbody), typeof(BoxCollider));
		Get<Control_Car>()._rbCar = input._goCar.GetComponent<Rigidbody>();
		input._goBall = ControlPart("_goBall", input, "Ball", typeof(Rigidbody), typeof(SphereCollider));
		Get<Control_Ball>()._rbBall = input._goBall.GetComponent<Rigidbody>();
		input._goDrone = ControlPart("_goDrone", input, "Player", typeof(Rigidbody), typeof(BoxCollider));
		Control_Drone drone = Get<Control_Drone>();
		drone._trDrone = input._goDrone.transform;
		drone._rbDrone = input._goDrone.GetComponent<Rigidbody>();
		drone._trUp = ControlPart("_trUp", drone._trDrone, "Untagged").transform;
		drone._trUp.localPosition = new Vector3(0, 1, 0);
		drone._trLeft = ControlPart("_trLeft", drone._trDrone, "Untagged").transform;
		drone._trLeft.localPosition = new Vector3(-1, 0, 0);
		drone._trForward = ControlPart("_trForward", drone._trDrone, "Untagged").transform;
		drone._trForward.localPosition = new Vector3(0, 0, 1);
		drone._trBulletPos = ControlPart("_trBulletPos", drone._trDrone, "Untagged").transform;
		drone._trBulletPos.localPosition = new Vector3(0, 0, 1);
		drone._trRecoil = ControlPart("_trRecoil", drone._trDrone, "Untagged").transform;

		input._goUITimer = ControlPart("_goUITimer", input, "Untagged");
		input._lblTimer = ControlPart("_lblTimer", input._goUITimer.transform, "Untagged", typeof(UILabel)).GetComponent<UILabel>();

		// Ten pins in a triangle, 30 apart.
		input._goGrpBowlingPin = ControlPart("_goGrpBowlingPin", input, "Untagged");
		for (int row = 0, i = 0; row < 4; row++)
			for (int k = 0; k <= row; k++, i++)
			{
				input._trBowlingPin[i] = ControlPart($"_trBowlingPin[{i}]", input._goGrpBowlingPin.transform, "Untagged", typeof(Rigidbody), typeof(BoxCollider)).transform;
				input._trBowlingPin[i].localPosition = new Vector3((k - row * 0.5f) * 30, 0, row * 30);
			}
	}

	static partial void Tag_Control()
	{
		// The grid: ten rows of ten cells, 100 apart, numbered in save order.
		Control_Input input = Get<Control_Input>();
		for (int i = 0; i < input._scrBG_Cell.Length; i++)
		{
			input._scrBG_Cell[i]._nPositionNumber = i;
			input._scrBG_Cell[i].transform.localPosition = new Vector3(i % 10 * 100, 0, i / 10 * 100);
		}

		// Nothing is placed yet.
		foreach (GameObject go in new[] { input._goUIBaseBoard, input._goBtnBaseBoardSetting, input._goDrone, input._goBtnDroneSetting,
			input._goCar, input._goBtnCarSetting, input._goBall, input._goBtnBallSetting, input._goGrpBowlingPin, input._goUITimer })
			go.SetActive(false);
	}

	/// <summary>A tagged object under parent with these components.</summary>
	static GameObject ControlPart(string name, Component parent, string tag, params Type[] components)
	{
		GameObject go = new GameObject(name);
		go.tag = tag;
		go.transform.parent = parent.transform;
		foreach (Type t in components)
			go.AddComponent(t);
		return go;
	}
}
