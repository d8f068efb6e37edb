/*
 * Each test starts the app with Scene.Start, enters a mode with Player.Run clicks, steps time with
 * Player.Frames and makes objects collide with Player.Touch. Button and motion input is given by
 * writing RobotConnector fields directly, and the game reads them on its next frame. Board, when
 * used, connects the app to a pseudo terminal and turns its output into words, so a test checks
 * the scene's state and what the app sent. The frame counts assume 60 frames a second, as the pump
 * test's arithmetic shows.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Runtime.InteropServices;
using System.Threading;
using UnityEngine;
using Xunit;

/// <summary>The six games, each played from the start with a board on a pseudo terminal.</summary>
public class GameTests
{
	/// <summary>The board's end of a pseudo terminal; tells what the app sent, in words.</summary>
	sealed class Board : IDisposable
	{
		/// <summary>
		/// Event names indexed by the byte that follows the event kind byte, so 0 is "start" and 5
		/// is "success".
		/// </summary>
		static readonly string[] Events = { "start", "hit", "get", "fail", "fire", "success" };
		/// <summary>
		/// Every Board links the same fixed path. The constructor hands this path to the app's port
		/// list, and Pty replaces any link already there.
		/// </summary>
		readonly Pty _pty = new Pty("/tmp/games-test-board");

		/// <summary>Starts the app and connects it as a user does; what the connect sends is dropped.</summary>
		public Board()
		{
			// Ten frames let the fresh scene finish starting before the port is chosen. The
			// closing Sent drains what the connect wrote, so a test's first read holds only what
			// its mode sent.
			Scene.Start();
			Player.Frames(10);
			Player.Run("set Main._UIPortList.value " + _pty._strLink);
			Player.Run("click Main.Connect_Port");
			Assert.True(Scene.Get<RobotConnector>()._opened);
			Sent();
		}

		/// <summary>Frames sent since the last call: events by name, LEDs as "on device.index".</summary>
		public List<string> Sent()
		{
			// Read drains the terminal, so each call returns only frames written since the
			// previous call, and those bytes cannot be read a second time.
			byte[] b = _pty.Read();
			List<string> sent = new List<string>();
			// Scans byte by byte for the two header bytes and skips every other byte. The third
			// byte picks the kind, and the bytes after it are the data, so AA 55 20 01 becomes
			// "hit" and AA 55 10 02 01 becomes "on 2.1".
			for (int i = 0; i + 3 < b.Length; i++)
			{
				if (b[i] != 0xAA || b[i + 1] != 0x55) continue;
				if (b[i + 2] == 0x20) sent.Add(Events[b[i + 3]]);
				if (b[i + 2] == 0x10) sent.Add($"on {b[i + 3]}.{b[i + 4]}");
			}
			return sent;
		}

		/// <summary>
		/// Goes through Sent, so any pending LED frames are consumed here and cannot be seen by a
		/// later call.
		/// </summary>
		public List<string> SentEvents() => Sent().Where(s => !s.StartsWith("on")).ToList();

		public void Dispose() => _pty.Dispose();
	}

	static RobotConnector Rc => Scene.Get<RobotConnector>();

	/// <summary>
	/// The condition is checked before each frame, so one that already holds costs no frames. After
	/// p_nMax frames (3000 is 50 s at 60 a second) the assert fails the test instead of looping
	/// forever.
	/// </summary>
	static void Until(Func<bool> p_Done, int p_nMax = 3000)
	{
		for (int i = 0; !p_Done(); i++)
		{
			Assert.True(i < p_nMax);
			Player.Frames(1);
		}
	}

	[Fact]
	public void Pong_paddles_rally_score_a_side_and_D_restarts()
	{
		using (Board board = new Board())
		{
			Player.Run("click Main.Mode_Game_Pong");
			Game_Pong pong = Scene.Get<Game_Pong>();
			Assert.Equal(new[] { "start" }, board.SentEvents());
			Assert.Equal(("0", "0", ""), (pong._lblPoint_L.text, pong._lblPoint_R.text, pong._lblBounce.text));
			Assert.Equal(1f, pong._scrResetTimeEF._widget.alpha);

			// Button mode: a held L raises the left paddle at 3000 a second.
			Rc._bBtn_L = true;
			// Six frames are 0.1 s, so at 3000 a second the paddle rises 300 units and ends at
			// -135.
			Player.Frames(6);
			Rc._bBtn_L = false;
			Assert.Equal(-135f, pong._trBar1P.localPosition.y, 2);

			// A ball sent right comes back off the right paddle, leaves on the left: a point for the right.
			Ball_Pong ball = pong._scrBall1;
			// Speed 600 for 30 frames (0.5 s) carries the ball 300 units right, which is where the
			// next assert finds it.
			ball.SetBall(true, 0f, -90f, 600f);
			Player.Frames(30);
			Assert.Equal(300f, ball.transform.localPosition.x, 0);
			// The touch counts one bounce and sets the high bounce. Until then waits for the ball
			// to leave on the left.
			Player.Touch(ball.gameObject, pong._trBar2P.gameObject);
			Assert.Equal(("1", "1"), (pong._lblBounce.text, pong._lblBounceHigh.text));
			Until(() => pong._lblPoint_R.text == "1");
			Assert.Equal(("0", "", "1"), (pong._lblPoint_L.text, pong._lblBounce.text, pong._lblBounceHigh.text));
			Assert.True(pong._scrGetPointEF_R._widget.alpha > 0.5f && pong._scrGetPointEF_L._widget.alpha == 0f);
			List<string> sent = board.Sent();
			Assert.Equal(new[] { "hit", "get" }, sent.Where(s => !s.StartsWith("on")));
			Assert.Equal(new[] { "on 0.1", "on 0.2", "on 0.3", "on 0.4", "on 0.5", "on 2.0", "on 2.1", "on 2.2" }, sent.Where(s => s.StartsWith("on")));
			Assert.True(pong._sprTime.fillAmount < 1f);

			// A rally without a bounce scores nothing.
			ball.SetBall(true, 0f, 90f, 600f);
			// At angle 90 the ball's x stays 0, so it reaches neither paddle nor side, and no
			// event is sent.
			Player.Frames(60);
			Assert.Equal(0f, ball.transform.localPosition.x);
			Assert.Equal(("0", "1"), (pong._lblPoint_L.text, pong._lblPoint_R.text));
			Assert.Empty(board.SentEvents());

			// D stays held. Two frames are enough for the restart, which zeroes both points but
			// keeps the high bounce.
			Rc._bBtn_D = true;
			Player.Frames(2);
			Assert.Equal(new[] { "start" }, board.SentEvents());
			Assert.Equal(("0", "0", "1"), (pong._lblPoint_L.text, pong._lblPoint_R.text, pong._lblBounceHigh.text));
			Assert.Empty(Player.Errors);
		}
	}

	[Fact]
	public void Pong_ball_bounces_off_the_top_and_stops_when_the_time_is_out()
	{
		// No Board here: the mode runs without a connected port, and only the ball's movement is
		// checked.
		Scene.Start();
		Player.Run("click Main.Mode_Game_Pong");
		Game_Pong pong = Scene.Get<Game_Pong>();
		Ball_Pong ball = pong._scrBall1;
		ball.SetBall(true, 0.5f, 0f, 600f);
		Player.Frames(30);
		Assert.Equal(-60f, ball.transform.localPosition.y);
		Player.Frames(60);
		// Sixty frames later, a y between 0 and 315 shows the ball turned back from the top.
		Assert.True(ball.transform.localPosition.y < 315f && ball.transform.localPosition.y > 0f);
		// With no time left play stops, so the ball holds its y over the next 10 frames.
		pong._fTime = 0f;
		Vector3 at = ball.transform.localPosition;
		Player.Frames(10);
		Assert.Equal(at.y, ball.transform.localPosition.y);
	}

	[Fact]
	public void Fighter_steers_switches_colour_kills_its_colour_and_dies_on_the_other()
	{
		using (Board board = new Board())
		{
			Player.Run("click Main.Mode_Game_Fighter");
			Game_Fighter fighter = Scene.Get<Game_Fighter>();
			Assert.Equal(new[] { "start" }, board.SentEvents());
			Assert.Equal("0", fighter._lblKillEnemy.text);

			// accY 100 tilts the fighter to angle -40 within 10 frames. By then it has fired two
			// lasers.
			Rc._nMotion_accY = 100;
			Player.Frames(10);
			Assert.Equal(-40, fighter._nFighterAngle);
			Assert.Equal(2, fighter._goLaserCase.transform.childCount);

			// One frame of L turns the fighter blue, and lasers fired after that are named LaserB.
			Rc._bBtn_L = true;
			Player.Frames(1);
			Rc._bBtn_L = false;
			Assert.False(fighter._bIsModeRed);
			Player.Frames(5);
			Assert.StartsWith("LaserB", fighter._goLaserCase.transform.GetChild(fighter._goLaserCase.transform.childCount - 1).name);

			// The first waves are red orbs coming down the track.
			Transform balls = fighter._goBallCase.transform;
			// Waits for two orbs. The second orb is kept for the crash further down.
			Until(() => balls.childCount >= 2);
			GameObject orb = balls.GetChild(0).gameObject, orb2 = balls.GetChild(1).gameObject;
			float z = orb.transform.localPosition.z;
			Player.Frames(1);
			Assert.True(orb.transform.localPosition.z < z);

			// A blue laser passes a red orb; after R switches back to red, a red laser kills it.
			Transform lasers = fighter._goLaserCase.transform;
			// The newest laser is blue, so touching it leaves the red orb alive and the kill field
			// at -1.
			Player.Touch(orb, lasers.GetChild(lasers.childCount - 1).gameObject);
			Assert.True(orb != null && fighter._nKillEnemy == -1);
			// Six frames of R let red lasers be fired, so the newest child is red when it touches
			// the orb.
			Rc._bBtn_R = true;
			Player.Frames(6);
			Rc._bBtn_R = false;
			Player.Touch(orb, lasers.GetChild(lasers.childCount - 1).gameObject);
			// A destroyed Unity object compares equal to null, which shows the orb was removed.
			Assert.True(orb == null);
			Assert.Equal("1", fighter._lblKillEnemy.text);
			Assert.Equal(2, fighter._goKillMarkCase.transform.childCount);
			// Fifteen frames let the get event and its 18 LED frames reach the terminal before
			// they are read.
			Player.Frames(15);
			List<string> sent = board.Sent();
			Assert.Equal(new[] { "get" }, sent.Where(s => !s.StartsWith("on")));
			Assert.Equal(18, sent.Count(s => s.StartsWith("on")));

			// Blue again: the red orb reaching the fighter ends the game.
			Rc._bBtn_L = true;
			Player.Frames(1);
			Rc._bBtn_L = false;
			// The blue fighter touching a red orb ends play. The following 10 frames show lasers
			// and orbs frozen in place.
			Player.Touch(orb2, fighter._trFighterAnchor.gameObject);
			Assert.False(fighter._bIsPlay);
			Assert.True(fighter._goGameoverEF.activeSelf);
			Assert.Equal(new[] { "fail" }, board.SentEvents());
			int laserCount = lasers.childCount;
			z = orb2.transform.localPosition.z;
			Player.Frames(10);
			Assert.Equal((laserCount, z), (lasers.childCount, orb2.transform.localPosition.z));

			// The D restart clears the orbs, sends start and brings the reset effect near full
			// alpha.
			Rc._bBtn_D = true;
			Player.Frames(2);
			Assert.True(fighter._bIsPlay && !fighter._goGameoverEF.activeSelf);
			Assert.Equal(0, fighter._goBallCase.transform.childCount);
			Assert.Equal(new[] { "start" }, board.SentEvents());
			Assert.True(fighter._scrRerset._widget.alpha > 0.9f);
			Assert.Empty(Player.Errors);
		}
	}

	[Fact]
	public void Shuriken_throw_sticks_in_the_board_scores_once_and_the_next_board_comes()
	{
		using (Board board = new Board())
		{
			Player.Run("click Main.Mode_Game_Shuriken");
			Game_Shuriken game = Scene.Get<Game_Shuriken>();
			Transform shurikenCase = game._goShurikenCase.transform;
			Assert.Equal(new[] { "start" }, board.SentEvents());
			Transform target = shurikenCase.GetChild(0);
			// Positions are compared as strings, so float noise below the printed precision does
			// not fail the test.
			Assert.Equal(new Vector3(2300, -20, 1500).ToString(), target.localPosition.ToString());

			// L readies, R held while the board swings from 127 to 167 throws.
			Rc._bBtn_L = true;
			Player.Frames(1);
			Rc._bBtn_L = false;
			Rc._bBtn_R = true;
			Player.Frames(1);
			Rc._bBtn_R = false;
			// L readies and R is released before accX reaches 167. The throw fires in that frame,
			// sends "fire" and adds the shuriken as child 1.
			Rc._nMotion_accX = 167;
			Player.Frames(1);
			Assert.Equal(new[] { "fire" }, board.SentEvents());
			Transform shuriken = shurikenCase.GetChild(1);
			Assert.NotNull(shuriken.GetComponent<Auto_Shuriken>());
			Player.Frames(10);
			// Ten frames later the shuriken is past z 500 and the board has moved left of 2300.
			Assert.True(shuriken.localPosition.z > 500f);
			Assert.True(target.localPosition.x < 2300f);

			// A hit on the centre is 10 points; the same shuriken never scores again.
			shuriken.position = target.position;
			Player.Touch(shuriken.gameObject, target.gameObject);
			Player.Touch(shuriken.gameObject, target.gameObject);
			Assert.Equal((10, true, true), (game._nPoint, game._goSuriken10[0].activeSelf, game._sprSurikenNum[0].enabled));
			Assert.False(game._sprSurikenNum[1].enabled);
			Assert.Equal(new[] { "get" }, board.SentEvents());
			Player.Frames(10);
			// Once stuck, the shuriken moves with the board.
			Assert.Equal(target.position.ToString(), shuriken.position.ToString());

			// Past the left edge the board goes, with its shuriken, and a new one enters.
			Until(() => target == null);
			Assert.True(shuriken == null);
			Assert.True(shurikenCase.GetChild(0).localPosition.x > 2250f);
			Assert.False(game._sprSurikenNum[0].enabled);
			Assert.True(game._sprSurikenCaseNum[0].enabled);
			Assert.Empty(Player.Errors);
		}
	}

	[Fact]
	public void Shuriken_scores_by_rings_and_a_miss_is_removed()
	{
		Scene.Start();
		Player.Run("click Main.Mode_Game_Shuriken");
		Game_Shuriken game = Scene.Get<Game_Shuriken>();
		Transform target = game._goShurikenCase.transform.GetChild(0);
		// The shuriken is made by hand instead of thrown, so the ring score is checked without any
		// button input.
		GameObject shuriken = UnityEngine.Object.Instantiate(game._goShuriken);
		shuriken.transform.parent = game._goShurikenCase.transform;
		// Board scale 300, face radius 0.5: 105 of 150 from the centre is the eighth ring, 3 points.
		shuriken.transform.position = target.position + new Vector3(63, 84, 0);
		Player.Touch(shuriken, target.gameObject);
		Assert.Equal(3, game._nPoint);

		// L then R throws a shuriken that touches nothing, and it is removed within 200 frames.
		Rc._bBtn_L = true;
		Player.Frames(1);
		Rc._bBtn_L = false;
		Rc._bBtn_R = true;
		Player.Frames(1);
		Rc._bBtn_R = false;
		Player.Frames(1);
		Transform thrown = game._goShurikenCase.transform.GetChild(1);
		Player.Frames(200);
		Assert.True(thrown == null);
	}

	[Fact]
	public void Maze_cube_drives_and_turns_reaches_the_target_and_keeps_the_best_time()
	{
		using (Board board = new Board())
		{
			Player.Run("click Main.Mode_Game_Maze");
			Game_Maze maze = Scene.Get<Game_Maze>();
			Assert.Equal(new[] { "start" }, board.SentEvents());
			Assert.Equal(new Vector3(0, 2960, 0).ToString(), maze._trCube.localPosition.ToString());

			Player.Frames(30);
			// Without input the cube drives forward, so after 30 frames it is past z 100 with the
			// forward sprite on.
			Assert.True(maze._trCube.localPosition.z > 100f && maze._sprMoveF.enabled);
			Assert.StartsWith("00:00.", maze._lblTime.text);

			Rc._bBtn_L = true;
			// Holding L for 30 frames (0.5 s) turns the cube to 310, which is 50 degrees left of
			// 0.
			Player.Frames(30);
			Rc._bBtn_L = false;
			Assert.Equal(310f, maze._trCube.localEulerAngles.y, 0);
			Assert.True(maze._sprOnL.enabled && maze._sprMoveL.enabled);

			// Reaching the target stops both the clock and the cube. As the first finish, it also
			// sets the best.
			Player.Touch(maze._trCube.gameObject, maze._trTarget.gameObject);
			string best = maze._lblTime.text;
			Assert.Equal(best, maze._lblHighScore.text);
			Assert.Equal(new[] { "success" }, board.SentEvents());
			Vector3 at = maze._trCube.localPosition;
			Player.Frames(10);
			Assert.Equal((best, at.ToString()), (maze._lblTime.text, maze._trCube.localPosition.ToString()));

			// D restarts the clock; a slower run leaves the best, a faster one takes it.
			Rc._bBtn_D = true;
			Player.Frames(90);
			Rc._bBtn_D = false;
			Assert.Equal(new[] { "start" }, board.SentEvents());
			Player.Touch(maze._trCube.gameObject, maze._trTarget.gameObject);
			Assert.Equal(best, maze._lblHighScore.text);
			Player.Frames(1);
			Rc._bBtn_D = true;
			Player.Frames(6);
			Player.Touch(maze._trCube.gameObject, maze._trTarget.gameObject);
			Assert.Equal(maze._lblTime.text, maze._lblHighScore.text);
			Assert.NotEqual(best, maze._lblHighScore.text);
			Assert.Empty(Player.Errors);
		}
	}

	[Fact]
	public void Pump_shaking_grows_the_balloon_until_it_pops_and_the_best_time_stays()
	{
		using (Board board = new Board())
		{
			Player.Run("click Main.Mode_Game_Pump");
			Game_Pump pump = Scene.Get<Game_Pump>();
			Assert.Equal(new[] { "start" }, board.SentEvents());

			// Shaking accZ between 180 and 80 adds 0.4 a frame; the balloon loses 1 a second.
			for (int i = 0; i < 37; i++)
			{
				// Alternating 180 and 80 each frame is the shake. After 36 frames the scale is 1 +
				// 36 × (0.4 − 1/60) = 14.8 and the clock reads 0.60 s; the 37th frame pops the
				// balloon.
				Rc._nMotion_accZ = i % 2 == 0 ? 180 : 80;
				Player.Frames(1);
				if (i == 35)
				{
					Assert.Equal(1f + 36 * (0.4f - 1f / 60), pump._goBalloon.transform.localScale.x, 3);
					Assert.Equal(("00:00.60", false), (pump._lblTime.text, pump._lblHighScore.enabled));
				}
			}
			// The pop records the best, sends success, moves the balloon to x -1500 and resets its
			// scale to 1.
			Assert.Equal(("00:00.60", true), (pump._lblHighScore.text, pump._lblHighScore.enabled));
			Assert.Equal(new[] { "success" }, board.SentEvents());
			Assert.Equal(-1500f, pump._trBalloon.localPosition.x, 0);
			Assert.Equal(1f, pump._goBalloon.transform.localScale.x);
			GameObject pop = Player.roots.First(go => go.name == "PopEffect(Clone)");

			// Held still the balloon stays small and the clock at zero.
			Player.Frames(150);
			Assert.Equal("00:00.00", pump._lblTime.text);
			// The pop effect is destroyed within 150 frames.
			Assert.True(pop == null);

			// A slower pop (a smaller shake) does not beat the best.
			int frames = 0;
			// Swinging between 180 and 120 pumps less per frame, so the pop comes later. The loop
			// ends once the balloon is back at x -1500, and the 0.60 best stays.
			Until(() =>
			{
				Rc._nMotion_accZ = frames++ % 2 == 0 ? 180 : 120;
				return pump._trBalloon.localPosition.x == -1500f;
			});
			Assert.Equal(new[] { "success" }, board.SentEvents());
			Assert.Equal("00:00.60", pump._lblHighScore.text);
			Assert.Empty(Player.Errors);
		}
	}

	[Fact]
	public void Drone_flies_dodges_walls_crashes_keeps_the_longest_time_and_D_restarts()
	{
		using (Board board = new Board())
		{
			Player.Run("click Main.Mode_Game_Drone");
			Game_Drone drone = Scene.Get<Game_Drone>();
			Assert.Equal(new[] { "start" }, board.SentEvents());
			Assert.Equal(new Vector3(0, -486, 1079).ToString(), drone._trDrone.localPosition.ToString());

			// U climbs; walls come every 3 s at first and move toward the drone.
			Rc._bBtn_U = true;
			// Thirty frames of U lift the drone from y -486 to above -300.
			Player.Frames(30);
			Rc._bBtn_U = false;
			Assert.True(drone._trDrone.localPosition.y > -300f);
			Until(() => drone._trWallCase.childCount == 1);
			Assert.False(drone._bReset);
			Transform wall = drone._trWallCase.GetChild(0);
			Player.Frames(30);
			Assert.True(wall.localPosition.z < -1000f);

			// The crash replaces the wall with its crash effect, stops the clock, records the best
			// and sends fail. After 180 frames the effect is gone and the clock is unchanged.
			Player.Touch(wall.gameObject, drone._trDrone.gameObject);
			Assert.True(wall == null);
			Assert.Equal("WallCrash(Clone)", drone._trWallCase.GetChild(0).name);
			string best = drone._lblTime.text;
			Assert.Equal(best, drone._lblHighScore.text);
			Assert.Equal(new[] { "fail" }, board.SentEvents());
			Player.Frames(180);
			Assert.Equal((best, 0), (drone._lblTime.text, drone._trWallCase.childCount));

			// D: a new run; a shorter one keeps the best.
			Rc._bBtn_D = true;
			Player.Frames(2);
			Rc._bBtn_D = false;
			Assert.Equal(new[] { "start" }, board.SentEvents());
			Assert.True(drone._scrRerset._widget.alpha > 0.9f);
			Until(() => drone._trWallCase.childCount == 1);
			// The new run crashes into its first wall, which makes it shorter than the first run,
			// so the best stays.
			Player.Touch(drone._trWallCase.GetChild(0).gameObject, drone._trDrone.gameObject);
			Assert.Equal(best, drone._lblHighScore.text);
			Assert.Empty(Player.Errors);
		}
	}

	[Fact]
	public void Drone_lock_F12_sequences_switch_keyboard_mode_and_a_wrong_key_spoils_it()
	{
		Scene.Start();
		Player.Run("click Main.Mode_Game_Drone");
		LockManager lockManager = Scene.Get<LockManager>();
		Game_Drone drone = Scene.Get<Game_Drone>();
		// One frame so the lock UI is checked hidden before any key.
		Player.Frames(1);
		Assert.False(lockManager._goLockUI.activeSelf);
		// LB switches to control mode 1; the normal command below goes back to 3.
		Rc._bLB = true;
		Player.Frames(1);
		Rc._bLB = false;
		Assert.Equal("1", drone._lblControlMode.text);
		// F12 opens the lock UI, and this arrow sequence closes it with keyboard mode on.
		foreach (string key in new[] { "F12", "UpArrow", "DownArrow", "LeftArrow", "RightArrow", "UpArrow" })
		{
			Player.Run("key " + key);
			Player.Frames(1);
			if (key == "F12") Assert.True(lockManager._goLockUI.activeSelf);
		}
		Assert.True(lockManager._goUIKeyboard.activeSelf && drone._bKeyboardMode && !lockManager._goLockUI.activeSelf);

		// A wrong arrow leaves the lock UI open with keyboard mode still on, and the UI closes by
		// itself within 180 frames.
		foreach (string key in new[] { "F12", "UpArrow", "LeftArrow", "LeftArrow", "RightArrow", "DownArrow" })
		{
			Player.Run("key " + key);
			Player.Frames(1);
		}
		Assert.True(lockManager._goLockUI.activeSelf && drone._bKeyboardMode);
		Player.Frames(180);
		Assert.False(lockManager._goLockUI.activeSelf);

		// This sequence, ending in DownArrow, switches keyboard mode off and also clears control
		// type 1.
		foreach (string key in new[] { "F12", "UpArrow", "DownArrow", "LeftArrow", "RightArrow", "DownArrow" })
		{
			Player.Run("key " + key);
			Player.Frames(1);
		}
		Assert.False(lockManager._goUIKeyboard.activeSelf || drone._bKeyboardMode || drone._bIsControlType1);
		Assert.Equal("3", drone._lblControlMode.text);
	}
}
