using UnityEngine;

/// <summary>
/// What the line tracer does at a step's crossing.
/// </summary>
public enum ELineMove
{
	FORWARD,
	LEFTTURN,
	RIGHTTURN,
}
