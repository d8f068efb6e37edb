using UnityEngine;

/// <summary>
/// Maze simulation: counts the balls the robot cube collects while a run is going and puts them
/// all back on reset.
/// </summary>
public class Simulation_Maze : MonoBehaviour
{
	public bool _bIsStart = false;
	/// <summary>
	/// 1 once GameReset has laid out the field: a ball that finishes shrinking while no run is going
	/// then comes straight back (SimulationMazeBall.HideBall), also one still shrinking at the reset.
	/// </summary>
	public int _nStateOld = 0;

	public GameObject[] _goBall = new GameObject[5];
	public UILabel _lblPoint;
	int _nPoint = 0;

	public void Start_Simulation()
	{
		_bIsStart = true;
	}

	/// <summary>
	/// Counts only during a run; a ball touched while stopped comes back and is not collected.
	/// </summary>
	public void GetPoint()
	{
		if(_bIsStart == false)
			return;

		_nPoint++;
		_lblPoint.text = _nPoint.ToString();
	}

	public void GameReset()
	{
		_bIsStart = false;
		_nStateOld = 1;
		_nPoint = 0;
		_lblPoint.text = "0";

		foreach(GameObject go in _goBall)
		{
			// A ball still shrinking is settled now, so its pending hide cannot fire in the next run.
			SimulationMazeBall ball = go.GetComponent<SimulationMazeBall>();
			if(ball != null)
			{
				ball.CancelInvoke("HideBall");
				ball.HideBall();
			}
			go.SetActive(true);
		}
	}
}
