using UnityEngine;

/// <summary>
/// LED device numbers for RobotConnector's LED calls; the same numbers other callers pass as int
/// literals (0 main ring, 1 left stick, 2 right stick).
/// </summary>
public static class LED
{
	public const int Light = 0;
	public const int JoyL = 1;
	public const int JoyR = 2;
}
