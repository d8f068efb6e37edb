using UnityEngine;

/// <summary>
/// The start: loads the app's scene and hands standard input to the player, one command a line
/// (click, rclick, set, key, mouse, frames, touch, show, quit).
/// </summary>
public static class Program
{
	public static void Main()
	{
		Scene.Start();
		Player.RunConsole();
	}
}
