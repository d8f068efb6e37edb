using UnityEngine;

/// <summary>
/// The line tracer's heading, clockwise from north (y angle 0, 90, 180, 270).
/// </summary>
public enum ECompass
{
	NORTH,
	EAST,
	SOUTH,
	WEST,
}
