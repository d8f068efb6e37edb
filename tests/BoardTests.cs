/*
 * Tests for the board link and the monitor panel that drive the app only through Scene and Player:
 * each starts the scene, picks a port in the list and clicks connect, then writes raw frames into
 * the pseudo terminal and reads back what the app sent. Bytes cross the terminal asynchronously,
 * so Until alternates short sleeps with single frames until the connector's fields change. Most
 * tests end by asserting Player.Errors is empty, so an exception in the app fails the test even
 * when every value matched.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Runtime.InteropServices;
using System.Threading;
using UnityEngine;
using Xunit;

/// <summary>Connect (RobotConnector over a pseudo terminal playing the board) and monitor (UI_IOT).</summary>
public class BoardTests
{
	/// <summary>A board-to-app sensor frame: LY, button bits, roll, accY, mic; the rest at rest.</summary>
	static byte[] Sensor(byte p_LY, byte p_bits, short p_roll, byte p_accY, byte p_mic) =>
		new byte[] { 0xAA, 0x55, 0x01, 0, p_LY, 0, 0, p_bits, (byte)p_roll, (byte)(p_roll >> 8), 0, 0, 0, 0, 127, p_accY, 127, p_mic };

	/// <summary>
	/// Prepends the 0xAA 0x55 header, so Frame(0x12, 2) is the four bytes AA 55 12 02.
	/// </summary>
	static byte[] Frame(params byte[] p_by) => new byte[] { 0xAA, 0x55 }.Concat(p_by).ToArray();

	/// <summary>
	/// Counts matches at every offset, overlapping ones included; if the pattern is two or more
	/// bytes longer than the data, Range gets a negative count and throws.
	/// </summary>
	static int Count(byte[] p_byAll, byte[] p_byFrame) =>
		Enumerable.Range(0, p_byAll.Length - p_byFrame.Length + 1).Count(i => p_byAll.Skip(i).Take(p_byFrame.Length).SequenceEqual(p_byFrame));

	/// <summary>Runs frames, letting the terminal carry the bytes, until p_Done holds (at most about 2 s).</summary>
	static void Until(Func<bool> p_Done)
	{
		// The condition is checked before each sleep, so one already true runs no frame; on
		// timeout the loop just ends and the following asserts fail.
		for (int i = 0; i < 100 && !p_Done(); i++)
		{
			Thread.Sleep(20);
			Player.Frames(1);
		}
	}

	/// <summary>Starts the app and connects it, as a user does, to the port at p_strLink.</summary>
	static RobotConnector Connect(string p_strLink)
	{
		Scene.Start();
		// Ten frames give the app time to list the ports before the link path is chosen.
		Player.Frames(10);
		Player.Run("set Main._UIPortList.value " + p_strLink);
		Player.Run("click Main.Connect_Port");
		return Scene.Get<RobotConnector>();
	}

	[Fact]
	public void A_listed_board_connects_reports_its_values_takes_commands_and_a_lost_link_rescans()
	{
		using (Pty board = new Pty("/dev/ttyUSB77"))
		{
			RobotConnector rc = Connect("/dev/ttyUSB77");
			Main main = Scene.Get<Main>();
			Assert.Contains("/dev/ttyUSB77", main._UIPortList.items);
			Assert.True(rc._opened);
			Assert.True(main._BtnDisconnect.activeSelf);
			// All_Off on connect: every LED off, then the three start codes.
			byte[] got = board.Read();
			Assert.Equal(18, Count(got, new byte[] { 0xAA, 0x55, 0x11 }));
			// The last four bytes must be the final start frame, proving the LED-off frames came
			// first.
			Assert.Equal(Frame(0x12, 2), got.Skip(got.Length - 4));

			// Bits 0x01 and 0x20 are the ones read back as _bBtn_U and _bRB.
			board.Write(Sensor(50, 0x01 | 0x20, -30, 150, 200));
			Until(() => rc._LY == 50);
			Assert.Equal((-30, 150, 200), (rc._nMotion_angleRoll, rc._nMotion_accY, rc._nMic));
			Assert.True(rc._bBtn_U && rc._bRB && !rc._bBtn_D && !rc._bLB);

			Player.Run("click Main.Mode_Game_Pong");
			// Choosing the Pong mode sends exactly one frame to the board.
			Assert.Equal(Frame(0x20, 0), board.Read());

			// Closing the terminal drops the link; the connector must notice it, show connect
			// again and put accY back to its rest value of 127.
			board.Dispose();
			Until(() => !rc._opened);
			Assert.True(main._BtnConnect.activeSelf);
			Assert.Equal(127, rc._nMotion_accY);
			// The extra frames let a rescan run, after which the vanished port is gone from the
			// list.
			Player.Frames(20);
			Assert.DoesNotContain("/dev/ttyUSB77", main._UIPortList.items);
			Assert.Empty(Player.Errors);
		}
	}

	[Fact]
	public void Only_whole_frames_count_and_noise_before_them_is_skipped()
	{
		using (Pty board = new Pty("/tmp/board-test-frames"))
		{
			RobotConnector rc = Connect(board._strLink);
			byte[] frame = Sensor(206, 0x04, 300, 90, 0);
			// A leading 0x13 and a lone 0xAA not followed by 0x55 are noise; only the first 9
			// bytes of the real frame follow.
			board.Write(new byte[] { 0x13, 0xAA, 0x00 }.Concat(frame.Take(9)).ToArray());
			Thread.Sleep(100);
			Player.Frames(2);
			// Half a frame, even after a wait and two frames, must leave the stick untouched.
			Assert.Equal(0, rc._LY);
			board.Write(frame.Skip(9).ToArray());
			// Roll 300 arrives as 0x2C, 0x01, and bit 0x04 sets _bBtn_L.
			Until(() => rc._LY != 0);
			// Sticks stay the raw byte (206 is -50); angles are signed.
			Assert.Equal((206, 300, 90, true), (rc._LY, rc._nMotion_angleRoll, rc._nMotion_accY, rc._bBtn_L));
		}
	}

	[Fact]
	public void No_port_or_a_missing_port_connects_nothing_and_throws_nothing()
	{
		Scene.Start();
		Player.Frames(10);
		RobotConnector rc = Scene.Get<RobotConnector>();
		int failed = 0;
		rc.OnConnectionFailed += (s, e) => failed++;
		// An empty selection must neither raise OnConnectionFailed nor change the buttons.
		Scene.Get<Main>()._UIPortList.value = string.Empty;
		Player.Run("click Main.Connect_Port");
		Assert.Equal(0, failed);
		Assert.True(Scene.Get<Main>()._BtnConnect.activeSelf);

		Player.Run("set Main._UIPortList.value /tmp/board-test-none");
		Player.Run("click Main.Connect_Port");
		// A path with no device raises the failure event exactly once.
		Assert.Equal(1, failed);
		Assert.False(rc._opened);
		// Sending while closed and disconnecting twice must not throw.
		rc.Send_Evevt_Hit();
		Player.Run("click Main.Disconnect_Port");
		Player.Run("click Main.Disconnect_Port");
		Assert.Empty(Player.Errors);
	}

	[Fact]
	public void A_panel_LED_press_sends_while_connected_and_monitor_entry_clears_the_panel()
	{
		using (Pty board = new Pty("/tmp/board-test-led"))
		{
			RobotConnector rc = Connect(board._strLink);
			UI_IOT ui = Scene.Get<UI_IOT>();
			Each_IOT_LED led = ui._scrEach_IOT_LED[3];
			// Discards the connect-time frames so the later read holds only the LED traffic.
			board.Read();
			Player.Run("click UI_IOT._scrEach_IOT_LED[3].Press_G");
			Player.Run("click UI_IOT._scrEach_IOT_LED[3].Press_LED");
			Assert.True(ui._bIsMainLED_On[3]);
			Assert.False(led._goGrpRGB.activeSelf);
			Player.Frames(30);
			byte[] got = board.Read();
			// Thirty frames after the press produce 20 copies of the LED frame and 20 of 0x12 0,
			// ending with the latter.
			Assert.Equal(Frame(0x10, 0, 3, 1, 0, 1), got.Take(8));
			Assert.Equal(20, Count(got, Frame(0x10, 0, 3, 1, 0, 1)));
			Assert.Equal(20, Count(got, Frame(0x12, 0)));
			Assert.Equal(Frame(0x12, 0), got.Skip(got.Length - 4));

			Player.Run("click Main.Mode_Game_Pong");
			Player.Run("click Main.Mode_Monitor");
			// Re-entering the monitor clears the LED state, shows the RGB group again and blacks
			// out the colour.
			Assert.False(ui._bIsMainLED_On[3]);
			Assert.True(led._goGrpRGB.activeSelf);
			Assert.Equal((0f, 0f, 0f), (led._sprLED_Color.color.r, led._sprLED_Color.color.g, led._sprLED_Color.color.b));

			// The right stick's LED 1, pressed while closed: no state, no send.
			Player.Run("click Main.Disconnect_Port");
			// Drains whatever the disconnect sent so that an empty read proves the press sent
			// nothing.
			board.Read();
			Player.Run("click UI_IOT._scrEach_IOT_LED[16].Press_LED");
			Player.Frames(30);
			Assert.False(ui._bIsJoyRLED_On[1]);
			Assert.Empty(board.Read());
			Assert.Empty(Player.Errors);
		}
	}

	[Fact]
	public void The_joystick_switch_moves_Pong_paddles_by_stick_instead_of_buttons()
	{
		Scene.Start();
		// The stick value is set directly; no board is connected in this test.
		Scene.Get<RobotConnector>()._LY = 50;
		Player.Run("click Main.Mode_Game_Pong");
		Player.Frames(2);
		Transform bar = Scene.Get<Game_Pong>()._trBar1P;
		// In button mode the paddle ignores the stick, so it is not at 127.5; after the switch one
		// frame moves it there.
		Assert.NotEqual(127.5f, bar.localPosition.y);
		Player.Run("click UI_IOT.Change_Joystick");
		Player.Frames(1);
		Assert.Equal(127.5f, bar.localPosition.y);
		Assert.Equal("JOYSTICK", Scene.Get<UI_IOT>()._lblJoystickUse.text);
	}
}
