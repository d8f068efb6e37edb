using UnityEngine;

/// <summary>
/// The crossing a line-simulation step waits for, in the left-click cycle order.
/// </summary>
public enum ECross
{
	C4,
	C3L,
	C3B,
	C3R,
	C3F,
	C2L,
	C2R,
	C2BR,
	C2BL,
}
