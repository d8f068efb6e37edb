using UnityEngine;

/// <summary>
/// What a control-editor grid cell holds; the names are saved to files as text.
/// </summary>
public enum EObject
{
	NONE = 0,
	CUBE,
	CYLINDER,
	CUBESLASH,
	BOARD,
	DRONE,
	CAR,
	BOWLINGPIN,
	BALL,
	TIMER,
}
