using UnityEngine;

/// <summary>
/// The game role of a cube in the control editor, in the Key_Right cycle order; the names are saved
/// to files as text.
/// </summary>
public enum EGameElement
{
	NORMAL = 0,
	DESTINATION,
	DANGER,
	GOAL,
	OUT,
	POINTITEM,
	DESTROYITEM,
	RELOAD,
}
