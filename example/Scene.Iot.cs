/*
 * Builds the smart-device modes in the same two stages as the other areas. Build_Iot, before Wire,
 * makes the bullet, target and brick prefabs, places the car and its ball as plain parts, and
 * marks run-time fields empty. Tag_Iot, after Wire, reparents the children Wire created into
 * moving chains and scales four of the modes by UIRootScale.
 */
using UnityEngine;

public static partial class Scene
{
	static partial void Build_Iot()
	{
		IOT_Gun gun = Get<IOT_Gun>();
		// This must come before Prefab, which wires the bullet at once.
		KeepEmpty(typeof(Each_GunBullet), "_goTarget_Gun_EF");
		gun._goBullet = Prefab("GunBullet", typeof(Each_GunBullet), typeof(SphereCollider));
		// GetComponent<Collider> finds the prefab's only collider, the SphereCollider.
		gun._goBullet.GetComponent<Collider>().isTrigger = true;
		gun._goBullet.GetComponent<Each_GunBullet>()._goTarget_Gun_EF = Prefab("Target_Gun_EF");
		gun._goTarget_Gun = Prefab("Target_Gun", typeof(Each_Target_Gun), typeof(BoxCollider));
		gun._goTarget_Gun.tag = "TargetBoard";

		// The car and the ball are one object each, read through a GameObject and a Transform field.
		IOT_Drive drive = Get<IOT_Drive>();
		GameObject car = Part("Car", drive, typeof(BoxCollider));
		// Part does not wire, so the collision script's link to the mode is set by hand.
		car.AddComponent<MiniGame_CarCol>()._IOT_Drive = drive;
		drive._goCar = car;
		drive._trCar = car.transform;
		drive._goCarBall = Part("CarBall", drive, typeof(SphereCollider));
		drive._goCarBall.tag = "MiniGameBall";
		drive._trCarBall = drive._goCarBall.transform;

		// The bricks of the column are made at run time; slot 0 must start empty.
		for (int i = 0; i < 5; i++)
		{
			KeepEmpty(typeof(IOT_Hammer), "_goBrick_" + i);
			KeepEmpty(typeof(IOT_Hammer), "_scrBrick_" + i);
		}
		IOT_Hammer hammer = Get<IOT_Hammer>();
		hammer._pfBrick = Prefab("Brick", typeof(Each_Brick));
		Each_Brick brick = hammer._pfBrick.GetComponent<Each_Brick>();
		// Each set's sprites become children of that set.
		IotUnder(brick._goImgSet_1, brick._sprSet_1);
		IotUnder(brick._goImgSet_2, brick._sprSet_2);
		IotUnder(brick._goImgSet_3, brick._sprSet_3);
		IotUnder(brick._goImgSet_4, brick._sprSet_4);
		IotUnder(brick._goImgSet_5, brick._sprSet_5);

		IOT_Shoot shoot = Get<IOT_Shoot>();
		// Marked before Prefab for the same reason as the gun bullet.
		KeepEmpty(typeof(Each_Bullet2), "_trTarget");
		shoot._pfBullet = Prefab("Bullet", typeof(Each_Bullet2), typeof(SphereCollider));
		shoot._pfBullet.GetComponent<Collider>().isTrigger = true;
		shoot._goEF = Prefab("Bullet_EF");
	}

	static partial void Tag_Iot()
	{
		IOT_Gun gun = Get<IOT_Gun>();
		// Wire made these transforms direct children of IOT_Gun; the chain makes the bullet point
		// follow the inner part and the inner part follow the outer one.
		gun._trGun_Inner.parent = gun._trGun_Outer;
		gun._trBulletPoint.parent = gun._trGun_Inner;

		IOT_Drive drive = Get<IOT_Drive>();
		// The trace point now moves with the car.
		drive._trTracePoint.parent = drive._trCar;
		drive._snd_Engine.loop = true;

		Get<IOT_Clock>()._Each_CLock_R._bIsMode_L = false;

		IOT_Shoot shoot = Get<IOT_Shoot>();
		shoot._trPlayBoard.gameObject.tag = "Player";
		shoot._trPlayBoard.gameObject.AddComponent<BoxCollider>();

		// With UIRootScale = 2 / 1080, one local unit in these modes is about 0.00185 world units.
		foreach (Component mode in new Component[] { gun, drive, Get<IOT_Hammer>(), shoot })
			mode.transform.localScale = Vector3.one * UIRootScale;
	}

	/// <summary>Puts a brick's sprites under their image set, so a hidden set hides them.</summary>
	static void IotUnder(GameObject set, UISprite[] sprites)
	{
		foreach (UISprite sprite in sprites)
			sprite.transform.parent = set.transform;
	}
}
