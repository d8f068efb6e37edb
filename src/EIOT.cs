using UnityEngine;

/// <summary>
/// The LED device a panel button drives: 0 main ring, 1 left stick, 2 right stick.
/// </summary>
public enum EIOT
{
	MAIN = 0,
	LEFT = 1,
	RIGHT = 2,
}
