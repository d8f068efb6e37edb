/*
 * Checks the shell around the modes: category menus opened by clicks and closed by moving the
 * mouse below the bar, the 16 mode objects of which only the chosen one is active, the full-screen
 * toggle, the web link and quitting.
 */
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>The shell around the modes: menus, mode switch, window, links, quit.</summary>
public class ShellTests
{
	[Fact]
	public void Menus_toggle_one_at_a_time_and_close_on_a_click_below_the_bar()
	{
		Scene.Start();
		Main main = Scene.Get<Main>();
		Player.Run("click Main.Category_Game");
		Assert.True(main._goGrp_Game.activeSelf);
		Player.Run("click Main.Category_Simulation");
		Assert.False(main._goGrp_Game.activeSelf);
		Assert.True(main._goGrp_Simulation.activeSelf);

		// At y 580 the menu stays open for 20 frames. At y 300 it is still open after 5 frames and
		// closed by 15.
		Player.Run("mouse 500 580");
		Player.Frames(20);
		Assert.True(main._goGrp_Simulation.activeSelf);

		Player.Run("mouse 500 300");
		Player.Frames(5);
		Assert.True(main._goGrp_Simulation.activeSelf);
		Player.Frames(10);
		Assert.False(main._goGrp_Simulation.activeSelf);

		// A second click on the same category closes it.
		Player.Run("click Main.Category_Game");
		Player.Run("click Main.Category_Game");
		Assert.False(main._goGrp_Game.activeSelf);
	}

	[Fact]
	public void A_mode_switch_leaves_exactly_one_mode_running()
	{
		Scene.Start();
		Main main = Scene.Get<Main>();
		// Index 0 is active at start. Pong is 1 and IOT Shoot is 15.
		Assert.Equal(new[] { 0 }, Enumerable.Range(0, 16).Where(i => main._goMode[i].activeInHierarchy));
		Player.Run("click Main.Mode_Game_Pong");
		Assert.Equal(EMode.GAME_PONG, main._eCurMode);
		Assert.Equal(new[] { 1 }, Enumerable.Range(0, 16).Where(i => main._goMode[i].activeInHierarchy));
		Player.Run("click Main.Mode_IOT_Shoot");
		Assert.Equal(new[] { 15 }, Enumerable.Range(0, 16).Where(i => main._goMode[i].activeInHierarchy));
		Assert.Empty(Player.Errors);
	}

	[Fact]
	public void Window_links_device_manager_and_quit()
	{
		var output = new StringWriter();
		// Player.Out is captured to read the link command. The finally block restores the console
		// for later tests.
		Player.Out = output;
		try
		{
			Scene.Start();
			Main main = Scene.Get<Main>();
			Assert.False(main._goBtnDeviceManager.activeSelf);
			Player.Run("click Main.ChangeWindowFull");
			Assert.True(Screen.fullScreen);
			Assert.Equal(Screen.currentResolution.width, Screen.width);
			Player.Run("click Main.ChangeWindowFull");
			// Leaving full screen brings back a 1024 by 600 window.
			Assert.Equal((1024, 600, false), (Screen.width, Screen.height, Screen.fullScreen));
			// The link click writes an "open" command with its address to Player.Out.
			Player.Run("click Main.WWW_SyneTia");
			Assert.Contains("open http://www.partner-site.example", output.ToString());
			Player.Run("click Main.AppQuit");
			Assert.True(Player.quitting);
		}
		finally
		{
			Player.Out = System.Console.Out;
		}
	}
}
