using UnityEngine;

/// <summary>
/// The app's modes; each value equals its index in Main._goMode.
/// </summary>
public enum EMode
{
	MONITOR = 0,
	GAME_PONG = 1,
	GAME_FIGHTER = 2,
	GAME_SHURIKEN = 3,
	GAME_MAZE = 4,
	GAME_PUMP = 5,
	GAME_DRONE = 6,
	SIMULATION_MAZE = 7,
	SIMULATION_LINE = 8,
	SIMULATION_CLIFF = 9,
	CONTROL_INPUT = 10,
	IOT_GUN = 11,
	IOT_DRIVE = 12,
	IOT_HAMMER = 13,
	IOT_CLOCK = 14,
	IOT_SHOOT = 15,
}
