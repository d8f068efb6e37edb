using UnityEngine;

/// <summary>
/// A line-simulation step cell's run state.
/// </summary>
public enum ECellState
{
	STANDBY,
	WORKING,
	ERROR,
}
