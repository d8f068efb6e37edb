// Stand-in for Unity's Time, Input, Screen, Application, Debug and Random: the player sets their
// values each frame (see Player); what the app asks of the window or the OS is printed.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public static class Time
	{
		internal static float _time, _deltaTime = 1f / 60f;
		internal static bool _inFixed;
		public static float time => _time;
		/// <summary>Inside FixedUpdate this is fixedDeltaTime, as in Unity.</summary>
		public static float deltaTime => _inFixed ? fixedDeltaTime : _deltaTime;
		public static float fixedDeltaTime { get; set; } = 0.02f;
		public static int frameCount { get; internal set; }
	}

	public enum KeyCode
	{
		None, Backspace, Tab, Return, Escape, Space,
		A, B, C, D, E, F, G, H, I, J, K, L, M, N, O, P, Q, R, S, T, U, V, W, X, Y, Z,
		Alpha0, Alpha1, Alpha2, Alpha3, Alpha4, Alpha5, Alpha6, Alpha7, Alpha8, Alpha9,
		UpArrow, DownArrow, RightArrow, LeftArrow,
		F1, F2, F3, F4, F5, F6, F7, F8, F9, F10, F11, F12,
		Mouse0, Mouse1,
	}

	public static class Input
	{
		internal static readonly HashSet<KeyCode> _down = new HashSet<KeyCode>();
		internal static bool _mouseDown;
		public static Vector3 mousePosition { get; internal set; }
		public static bool GetKeyDown(KeyCode key) => _down.Contains(key);
		public static bool GetMouseButtonDown(int button) => button == 0 && _mouseDown;
		/// <summary>True on the frame any key or mouse button goes down.</summary>
		public static bool anyKeyDown => _down.Count > 0 || _mouseDown;
	}

	public struct Resolution
	{
		public int width, height;
	}

	public static class Screen
	{
		public static int width { get; private set; } = 1024;
		public static int height { get; private set; } = 600;
		public static bool fullScreen { get; private set; }
		public static Resolution currentResolution => new Resolution { width = 1920, height = 1080 };

		public static void SetResolution(int w, int h, bool full)
		{
			width = w;
			height = h;
			fullScreen = full;
			Player.Out.WriteLine($"screen {w}x{h} {(full ? "fullscreen" : "window")}");
		}
	}

	public enum RuntimePlatform
	{
		OSXEditor, OSXPlayer, WindowsPlayer, OSXDashboardPlayer, WindowsEditor, LinuxPlayer, LinuxEditor,
	}

	public static class Application
	{
		public static RuntimePlatform platform =>
			OperatingSystem.IsWindows() ? RuntimePlatform.WindowsPlayer :
			OperatingSystem.IsMacOS() ? RuntimePlatform.OSXPlayer : RuntimePlatform.LinuxPlayer;

		public static void OpenURL(string url) => Player.Out.WriteLine("open " + url);

		/// <summary>Ends the player after the current command.</summary>
		public static void Quit() => Player._quit = true;
	}

	public static class Debug
	{
		public static void Log(object message) => Player.Out.WriteLine(message);
	}

	public static class Random
	{
		internal static System.Random _rng = new System.Random(0);
		public static void InitState(int seed) => _rng = new System.Random(seed);
		/// <summary>Excludes max, as in Unity.</summary>
		public static int Range(int min, int max) => max <= min ? min : _rng.Next(min, max);
		/// <summary>Includes both ends, as in Unity.</summary>
		public static float Range(float min, float max) => min + (float)_rng.NextDouble() * (max - min);
		public static float value => (float)_rng.NextDouble();
	}
}
