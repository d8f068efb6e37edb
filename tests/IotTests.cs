/*
 * Each test starts the app, enters one IOT mode and drives it through Player.Run commands that set
 * RobotConnector inputs, touch objects by name and step frames. The checks cover labels and
 * transforms. Dispose runs after every test, so each one also fails if any script logged an error.
 */
using System.Linq;
using Xunit;
using UnityEngine;

public class IotTests : System.IDisposable
{
	/// <summary>No script threw during the test (the player logs what Unity would log).</summary>
	public void Dispose() => Assert.Empty(Player.Errors);

	/// <summary>A board button pressed for one frame and released.</summary>
	static void Press(string button)
	{
		// A press costs two frames, and the timing asserts count them; for example, each gun round
		// is 181 + 2 frames.
		Player.Run($"set RobotConnector._bBtn_{button} true");
		Player.Frames(1);
		Player.Run($"set RobotConnector._bBtn_{button} false");
		Player.Frames(1);
	}

	static string[] Children(GameObject go) =>
		Enumerable.Range(0, go.transform.childCount).Select(i => go.transform.GetChild(i).name).ToArray();

	[Fact]
	public void Gun_HitsCount_SixSetTheBestTime_AMissStopsTheTimer_DRestarts()
	{
		Scene.Start();
		IOT_Gun gun = Scene.Get<IOT_Gun>();
		Player.Run("click Main.Mode_IOT_Gun");
		Assert.Equal(new[] { "0 / 6", "0 / 0", "60 %" }, new[] { gun._lblBullet_Hit.text, gun._lblBullet_Miss.text, gun._lblSenstive.text });
		Player.Run("set RobotConnector._nMotion_anglePitch 10");
		Player.Frames(1);
		// Pitch 10 tilts the outer gun to 342, that is -18 degrees.
		Assert.Equal(342f, gun._trGun_Outer.localEulerAngles.x, 2);
		Player.Run("set RobotConnector._nMotion_anglePitch 0");

		for (int i = 0; i < 6; i++)
		{
			Player.Frames(181); // a target comes every 3 s
			Press("R");
			Player.Run("touch GunBullet(Clone) Target_Gun(Clone)");
			if (i == 0)
			{
				Assert.Equal("1 / 6", gun._lblBullet_Hit.text);
				Assert.Equal(new[] { "Target_Gun_EF(Clone)" }, Children(gun._goBulletCase));
			}
		}
		Assert.Equal("6 / 6", gun._lblBullet_Hit.text);
		// One frame plus six rounds of 183 frames is 1099 frames, about 18.3 s, so the best starts
		// with "00:18.".
		Assert.StartsWith("00:18.", gun._lblHighScore.text);
		Assert.Equal(gun._lblTime.text, gun._lblHighScore.text);
		string best = gun._lblHighScore.text;

		// A shot with no target in its path misses, making "1 / 7" after seven shots. The clock
		// shows blanks and _fTime freezes.
		Press("R");
		Player.Frames(10); // the shot flies past the targets' depth
		Assert.Equal("1 / 7", gun._lblBullet_Miss.text);
		Assert.Equal("__:__.__", gun._lblTime.text);
		float stopped = gun._fTime;
		Player.Frames(30);
		Assert.Equal(stopped, gun._fTime);

		// The press and 30 frames are 32 frames, about 0.53 s, hence "00:00.5". The counts reset,
		// the best stays and the hit effects are cleared.
		Press("D");
		Player.Frames(30);
		Assert.Equal(new[] { "0 / 6", "0 / 0" }, new[] { gun._lblBullet_Hit.text, gun._lblBullet_Miss.text });
		Assert.StartsWith("00:00.5", gun._lblTime.text);
		Assert.Equal(best, gun._lblHighScore.text);
		Assert.DoesNotContain("Target_Gun_EF(Clone)", Children(gun._goBulletCase));
	}

	[Fact]
	public void Gun_Joystick_FiresOncePerFullPull_AndLAndRSetTheSensitivity()
	{
		Scene.Start();
		IOT_Gun gun = Scene.Get<IOT_Gun>();
		Player.Run("set UI_IOT._bIsJoystickUse true");
		Player.Run("click Main.Mode_IOT_Gun");
		Player.Run("set RobotConnector._LY 156"); // -100
		Player.Frames(3);
		Assert.Equal(40f, gun._trTrigger.localEulerAngles.x, 2);
		Player.Run("set RobotConnector._LY 200"); // -56: not released yet
		Player.Frames(1);
		// Returning to full pull without passing the release point does not fire again, so the
		// count stays 1. Only after LY 0 does the next full pull fire, making two shots, both
		// misses.
		Player.Run("set RobotConnector._LY 156");
		Player.Frames(1);
		Assert.Equal(1, gun._nFirePoint);
		Player.Run("set RobotConnector._LY 0");
		Player.Frames(1);
		Player.Run("set RobotConnector._LY 156");
		Player.Frames(1);
		Assert.Equal("0 / 2", gun._lblBullet_Miss.text);

		// Each L lowers the sensitivity by 10 from 60, and R raises it. In joystick mode R does
		// not fire, so the fire count stays 2.
		Press("L");
		Press("L");
		Assert.Equal("40 %", gun._lblSenstive.text);
		Press("R");
		Assert.Equal("50 %", gun._lblSenstive.text);
		Assert.Equal(2, gun._nFirePoint);
	}

	[Fact]
	public void Drive_BoardSetsSpeedAndSteering_ClockRunsOut_BallGivesAPoint()
	{
		Scene.Start();
		IOT_Drive drive = Scene.Get<IOT_Drive>();
		Player.Run("click Main.Mode_IOT_Driver");
		// These two values mean full speed and straight steering. Sixty frames take one second off
		// the 60 s clock.
		Player.Run("set RobotConnector._nMotion_accY 131");
		Player.Run("set RobotConnector._nMotion_accZ 147");
		Player.Frames(60);
		Assert.Equal("00:59.00", drive._lblTime.text);
		Assert.Equal(1f, drive._trSpeed.localScale.y);
		Assert.InRange(drive._trCar.localPosition.z, 15f, 25f); // still for 0.4 s, then full speed
		Assert.Equal(0f, drive._trCar.localPosition.x, 3);

		// accY 147 steers: after 30 frames the front wheel is at 30, the car's heading at 40 and
		// its x above 0.
		Player.Run("set RobotConnector._nMotion_accY 147");
		Player.Frames(30);
		Assert.Equal(30f, drive._trWheelFL.localEulerAngles.y, 2);
		Assert.Equal(40f, drive._fCarRotate, 1);
		Assert.True(drive._trCar.localPosition.x > 0);
		Assert.InRange(Vector3.Distance(drive._trCam.localPosition, drive._trCar.localPosition), 0f, 5f); // the camera follows

		// Driving into the ball scores one point, sets the high score and moves the ball away.
		Player.Run("touch IOT_Drive._goCar IOT_Drive._goCarBall");
		Assert.Equal(new[] { "1", "1" }, new[] { drive._lblScore.text, drive._lblHighScore.text });
		Assert.NotEqual(new Vector3(0, -1058.5f, 25), drive._trCarBall.localPosition);

		Player.Run("set UI_IOT._bIsJoystickUse true");
		// In joystick mode RY sets the speed, so -50 gives half speed in reverse.
		Player.Run("set RobotConnector._RY 206"); // -50
		Player.Frames(1);
		Assert.Equal(-0.5f, drive._trSpeed.localScale.y, 3);

		// D resets the score but keeps the high score, and puts the car back at its start. Then
		// 3600 frames (60 s) run the clock out, and the car stops moving.
		Press("D");
		Assert.Equal(new[] { "0", "1" }, new[] { drive._lblScore.text, drive._lblHighScore.text });
		Assert.InRange(Vector3.Distance(new Vector3(0, -1060, 0), drive._trCar.localPosition), 0f, 0.01f);
		Player.Frames(3600);
		Assert.Equal("00:00.00", drive._lblTime.text);
		Vector3 stopped = drive._trCar.localPosition;
		Player.Frames(10);
		Assert.Equal(stopped, drive._trCar.localPosition);
	}

	/// <summary>
	/// Checks U, then L, and falls back to R. NotNeeded picks the first button flagged 0 in the
	/// same order.
	/// </summary>
	static string Needed(Each_Brick brick) => brick._nIsBtn_U == 1 ? "U" : brick._nIsBtn_L == 1 ? "L" : "R";

	static string NotNeeded(Each_Brick brick) => brick._nIsBtn_U == 0 ? "U" : brick._nIsBtn_L == 0 ? "L" : "R";

	[Fact]
	public void Hammer_RightButtonScores_WrongOneFails_DSwitchesToGameB()
	{
		Scene.Start();
		IOT_Hammer hammer = Scene.Get<IOT_Hammer>();
		Player.Run("click Main.Mode_IOT_Hammer");
		// Thirty-one frames let the column fill to five bricks and start play.
		Player.Frames(31);
		Assert.Equal(5, Children(hammer._goBrickCase).Length);
		Assert.True(hammer._bIsGamePlay);
		Each_Brick first = hammer._scrBrick_0;
		Assert.True(first._bIsReady);
		Assert.Equal("Img_DronArrow_" + Needed(first), first._sprSet_1[0].spriteName);

		Press(Needed(first));
		Assert.Equal(new[] { "1", "1" }, new[] { hammer._lblScore_A.text, hammer._lblHighScore_A.text });
		Player.Frames(5); // slides off, the column drops one slot
		Assert.True(first == null);
		Assert.Equal(5, Children(hammer._goBrickCase).Length);
		Assert.True(hammer._scrBrick_0._bIsReady);

		Each_Brick second = hammer._scrBrick_0;
		// A wrong button ends play. The brick slides to x -50 while the score and clock stay
		// frozen.
		Press(NotNeeded(second));
		Assert.False(hammer._bIsGamePlay);
		string time = hammer._lblTime.text;
		Player.Frames(60);
		Assert.Equal(-50f, second.transform.localPosition.x, 2);
		Assert.Equal("1", hammer._lblScore_A.text);
		Assert.Equal(time, hammer._lblTime.text);

		// D switches to game B: box A is hidden, both scores zero and the best A stays.
		Press("D");
		Assert.Equal(new[] { "0", "0", "1" }, new[] { hammer._lblScore_A.text, hammer._lblScore_B.text, hammer._lblHighScore_A.text });
		Assert.True(hammer._goGameBoxB.activeSelf);
		Assert.False(hammer._goGameBoxA.activeSelf);
		Player.Frames(31);
		Assert.True(hammer._bIsGamePlay);
	}

	[Fact]
	public void Hammer_GameB_LevelRisesEveryTenPoints_AndTheRoundTimesOut()
	{
		Scene.Start();
		IOT_Hammer hammer = Scene.Get<IOT_Hammer>();
		Player.Run("click Main.Mode_IOT_Hammer");
		Press("D");
		Player.Frames(31);
		// The score is set to 10 directly, so one correct press makes 11 and raises the level to
		// 2.
		Player.Run("set IOT_Hammer._nScore_B 10");
		Press(Needed(hammer._scrBrick_0));
		Assert.Equal("11", hammer._lblScore_B.text);
		Assert.Equal(2, hammer._nLevel);

		Player.Frames(3600);
		Assert.Equal("00.00", hammer._lblTime.text);
		Assert.False(hammer._bIsGamePlay);
	}

	[Fact]
	public void Clock_ButtonsSetTheHours_TheExactClockWinsTheRound_DSwitchesTo24h()
	{
		Scene.Start();
		IOT_Clock clock = Scene.Get<IOT_Clock>();
		Each_CLock left = clock._Each_CLock_L, right = clock._Each_CLock_R;
		Player.Run("click Main.Mode_IOT_Clock");
		Player.Frames(1);
		// _fGameTime counts 360 per hour. For example, 1080 is hour 3: the first digit is blank
		// below 10, and the second shows 3.
		float target = clock._fGameTime;
		int hour = (int)(target / 360);
		Assert.Equal(hour < 10 ? "Img_Clear" : "Img_Seg_1", clock._Each_7Segment_1._sprNumber.spriteName);
		Assert.Equal("Img_Seg_" + hour % 10, clock._Each_7Segment_2._sprNumber.spriteName);
		Assert.Equal("Img_Seg_0", clock._Each_7Segment_4._sprNumber.spriteName);

		// Each L press steps the left clock, up to 12 presses, until it equals the target. R is
		// pressed again if the right clock happened to match, so only the left clock is exact.
		for (int i = 0; i < 12 && left._fCurTime != target; i++)
			Press("L");
		Press("R");
		if (right._fCurTime == target)
			Press("R");
		Assert.Equal(target, left._fCurTime);
		// The short hand turns 30 degrees per hour, negated, so hour 3 gives 270.
		Assert.Equal((360 - hour * 30) % 360, left._trShortHand.eulerAngles.z, 2);

		// Steps frames until the round has been judged.
		while (clock._nGameStep < 2)
			Player.Frames(1);
		Assert.Equal(new[] { "01", "01", "00" }, new[] { clock._lblScore_L.text, clock._lblHighScore_L.text, clock._lblScore_R.text });

		// D switches to 24 hours: the 12 box moves to -20, the scores reset, the best stays and
		// the left clock keeps its time.
		Press("D");
		Assert.Equal(-20f, clock._tr12Box.localPosition.y);
		Assert.Equal(new[] { "00", "00", "01" }, new[] { clock._lblScore_L.text, clock._lblScore_R.text, clock._lblHighScore_L.text });
		Assert.Equal(target, left._fCurTime);
	}

	[Fact]
	public void Clock_Joystick_TurningClockwiseAddsTime()
	{
		Scene.Start();
		IOT_Clock clock = Scene.Get<IOT_Clock>();
		Each_CLock left = clock._Each_CLock_L;
		Player.Run("set UI_IOT._bIsJoystickUse true");
		Player.Run("click Main.Mode_IOT_Clock");
		Assert.True(left._goJoystick_UI.activeSelf);
		// Moving the stick from top to right is a quarter turn clockwise. It adds 90 to the left
		// clock only and puts the long hand at 270.
		Player.Run("set RobotConnector._LY 100");
		Player.Frames(1);
		Player.Run("set RobotConnector._LX 100");
		Player.Run("set RobotConnector._LY 0");
		Player.Frames(1);
		Assert.Equal(90f, left._fCurTime, 2);
		Assert.Equal(270f, left._trLongHand.eulerAngles.z, 2);
		Assert.Equal(0f, clock._Each_CLock_R._fCurTime);

		// Centring the stick releases the hand, and the time stays at 90.
		Player.Run("set RobotConnector._LX 0");
		Player.Frames(1);
		Assert.False(left._nIsTimeHandle);
		Assert.Equal(90f, left._fCurTime, 2);
	}

	[Fact]
	public void Shoot_TiltMovesTheBoard_BulletsSpawn_AHitEndsTheRun_LongestRunIsKept()
	{
		Scene.Start();
		IOT_Shoot shoot = Scene.Get<IOT_Shoot>();
		Player.Run("click Main.Mode_IOT_Shoot");
		// accX 157 for 61 frames moves the indicator to y -30 and the board to z -420. A first
		// bullet spawns on an edge, at |x| 930 or |z| 530.
		Player.Run("set RobotConnector._nMotion_accX 157");
		Player.Frames(61);
		Assert.Equal(new Vector3(0, -30, 0), shoot._trAcc.localPosition);
		Assert.Equal(-420f, shoot._trPlayBoard.localPosition.z);
		Assert.Equal(new[] { "Bullet" }, Children(shoot._goBulletCase));
		Vector3 spawn = shoot._goBulletCase.transform.GetChild(0).localPosition;
		Assert.True(Mathf.Abs(spawn.x) == 930 || Mathf.Abs(spawn.z) == 530);

		// 61 + 689 = 750 frames, which is 12.5 s, so the run's time starts with "00:12.".
		Player.Frames(689);
		string run = shoot._lblTime.text;
		Player.Run("touch Bullet IOT_Shoot._trPlayBoard");
		Assert.False(shoot._bPlay);
		Assert.StartsWith("00:12.", run);
		Assert.Equal(run, shoot._lblHighScore.text);
		Assert.Contains("Bullet_EF(Clone)", Children(shoot._goBulletCase));
		// After the run ends, tilt moves only the indicator, to x 13. The board and the clock stay
		// put.
		Player.Run("set RobotConnector._nMotion_accY 140");
		Player.Frames(30);
		Assert.Equal(run, shoot._lblTime.text);
		Assert.Equal(new Vector3(13, -30, 0), shoot._trAcc.localPosition);
		Assert.Equal(0f, shoot._trPlayBoard.localPosition.x);

		// D restarts, and a hit about 72 frames later is a shorter run, so the best stays.
		Press("D");
		Assert.True(shoot._bPlay);
		Player.Frames(70);
		Player.Run("touch Bullet IOT_Shoot._trPlayBoard");
		Assert.False(shoot._bPlay);
		Assert.Equal(run, shoot._lblHighScore.text);
	}
}
