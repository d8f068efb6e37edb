/*
 * Builds and places the control-mode bodies around the generic wiring: Build_Control runs before
 * Wire, so it marks the fields Wire must leave null, makes the prefabs and places the bodies; Wire
 * then skips every field already set here. Tag_Control runs after Wire, so it can number and place
 * the grid cells Wire created and hide what starts unplaced.
 */
using System;
using UnityEngine;

public static partial class Scene
{
	static partial void Build_Control()
	{
		// Selections and per-cell objects that the code sets at run time.
		KeepEmpty(typeof(Control_Input), "_curScrBG_Cell");
		// Control_Ball treats null as nothing selected, so Link and Unlink_Port do nothing until
		// the user picks a slot.
		KeepEmpty(typeof(Control_Board), "_scrCur_EachControl");
		KeepEmpty(typeof(Control_Drone), "_scrCur_EachControl");
		KeepEmpty(typeof(Control_Car), "_scrCur_EachControl");
		KeepEmpty(typeof(Control_Ball), "_scrCur_EachControl");
		// Without these entries Wire would fill each back-reference with an enclosing object of
		// that type or a new child.
		KeepEmpty(typeof(Each_BGCell), "_goObject");
		KeepEmpty(typeof(Each_BGCell), "_Each_Cube");
		KeepEmpty(typeof(Each_BGCell), "_Each_CubeSlash");
		KeepEmpty(typeof(Each_Cube), "_Each_BGCell");
		KeepEmpty(typeof(Each_CubeSlash), "_Each_BGCell");
		KeepEmpty(typeof(Each_Cylinder), "_Each_BGCell");
		KeepEmpty(typeof(Each_Bullet), "_LookTarget");
		KeepEmpty(typeof(Each_Cube_Col), "_BoxCollider");

		Control_Input input = Get<Control_Input>();
		// Prefab wires only MonoBehaviours, so the added colliders get no fields set.
		input._pfCylinder = Prefab("Cylinder", typeof(Each_Cylinder), typeof(BoxCollider));
		input._pfCubeSlash = Prefab("CubeSlash", typeof(Each_CubeSlash), typeof(BoxCollider));
		// A cube's trigger and its two items each carry their own collider.
		GameObject cube = Prefab("Cube", typeof(Each_Cube), typeof(BoxCollider));
		// Prefab has already wired the cube, giving _Each_Cube_Col a new child. Its _BoxCollider
		// was kept empty: otherwise Fill, walking up from that child, would return the cube root's
		// BoxCollider.
		Each_Cube each = cube.GetComponent<Each_Cube>();
		each._Each_Cube_Col._BoxCollider = each._Each_Cube_Col.gameObject.AddComponent<BoxCollider>();
		// These components are added after Prefab's wiring, so their back-reference is set by
		// hand.
		each._goPointItem.AddComponent<Each_Cube_ColPoint>()._Each_Cube = each;
		each._goPointItem.AddComponent<SphereCollider>();
		each._goDestroyItem.AddComponent<Each_Cube_ColDestroy>()._Each_Cube = each;
		each._goDestroyItem.AddComponent<SphereCollider>();
		input._pfCube = cube;
		GameObject bullet = Prefab("Bullet", typeof(Each_Bullet), typeof(Rigidbody), typeof(SphereCollider));
		bullet.tag = "Bullet";
		// Set before Wire, so Wire leaves this field as it is.
		Get<Control_Drone>()._goBullet = bullet;

		// The placed objects are the bodies the control panels move.
		input._goUIBaseBoard = Part("_goUIBaseBoard", input);
		// Part does not wire, so each body's fields and the panels' references to it are set here
		// by hand.
		Get<Control_Board>()._trBaseBoard = input._goUIBaseBoard.transform;
		input._goCar = Part("_goCar", input, typeof(Rigidbody), typeof(BoxCollider));
		input._goCar.tag = "Player";
		Get<Control_Car>()._rbCar = input._goCar.GetComponent<Rigidbody>();
		input._goBall = Part("_goBall", input, typeof(Rigidbody), typeof(SphereCollider));
		input._goBall.tag = "Ball";
		Get<Control_Ball>()._rbBall = input._goBall.GetComponent<Rigidbody>();
		input._goDrone = Part("_goDrone", input, typeof(Rigidbody), typeof(BoxCollider));
		input._goDrone.tag = "Player";
		Control_Drone drone = Get<Control_Drone>();
		drone._trDrone = input._goDrone.transform;
		drone._rbDrone = input._goDrone.GetComponent<Rigidbody>();
		// The marker children sit one unit up, left and forward of the drone; the bullet point
		// shares the forward offset and the recoil marker stays at the drone's origin.
		drone._trUp = Part("_trUp", drone._trDrone).transform;
		drone._trUp.localPosition = new Vector3(0, 1, 0);
		drone._trLeft = Part("_trLeft", drone._trDrone).transform;
		drone._trLeft.localPosition = new Vector3(-1, 0, 0);
		drone._trForward = Part("_trForward", drone._trDrone).transform;
		drone._trForward.localPosition = new Vector3(0, 0, 1);
		drone._trBulletPos = Part("_trBulletPos", drone._trDrone).transform;
		drone._trBulletPos.localPosition = new Vector3(0, 0, 1);
		drone._trRecoil = Part("_trRecoil", drone._trDrone).transform;

		input._goUITimer = Part("_goUITimer", input);
		input._lblTimer = Part("_lblTimer", input._goUITimer.transform, typeof(UILabel)).GetComponent<UILabel>();

		// Ten pins in a triangle, 30 apart.
		input._goGrpBowlingPin = Part("_goGrpBowlingPin", input);
		// Row r holds r + 1 pins, so i runs 0..9. Row 3 gives x = -45, -15, 15, 45 at z = 90; row
		// 0 gives one pin at the origin.
		for (int row = 0, i = 0; row < 4; row++)
			for (int k = 0; k <= row; k++, i++)
			{
				// The elements are already set when Wire runs, so it leaves them alone.
				input._trBowlingPin[i] = Part($"_trBowlingPin[{i}]", input._goGrpBowlingPin.transform, typeof(Rigidbody), typeof(BoxCollider)).transform;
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
			// Cell 37 goes to x = 700, z = 300.
			input._scrBG_Cell[i].transform.localPosition = new Vector3(i % 10 * 100, 0, i / 10 * 100);
		}

		// Nothing is placed yet.
		foreach (GameObject go in new[] { input._goUIBaseBoard, input._goBtnBaseBoardSetting, input._goDrone, input._goBtnDroneSetting,
			input._goCar, input._goBtnCarSetting, input._goBall, input._goBtnBallSetting, input._goGrpBowlingPin, input._goUITimer })
			go.SetActive(false);
	}
}
