using UnityEngine;

/// <summary>
/// Cliff simulation: counts the dust the cleaner cube picks up; a reset puts every dust back where
/// it lay at Awake.
/// </summary>
public class Simulation_Cliff : MonoBehaviour
{
	public GameObject[] _goDust = new GameObject[5];
	public UILabel _lblPoint;
	int _nPoint = 0;
	/// <summary>
	/// Picked-up dust stays active at y = -30 (SimulationCliffCube), so its first position is kept.
	/// </summary>
	Vector3[] _v3DustPos;

	void Awake()
	{
		_v3DustPos = new Vector3[_goDust.Length];
		for(int i = 0; i < _goDust.Length; i++)
			_v3DustPos[i] = _goDust[i].transform.localPosition;
	}

	public void GetPoint()
	{
		_nPoint++;
		_lblPoint.text = _nPoint.ToString();
	}

	public void GameReset()
	{
		_nPoint = 0;
		_lblPoint.text = "0";

		for(int i = 0; i < _goDust.Length; i++)
			_goDust[i].transform.localPosition = _v3DustPos[i];
	}
}
