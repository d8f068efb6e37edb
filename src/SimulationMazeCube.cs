/*
 * When a Ball-tagged collider enters, spawns _goEffect at its world position and starts its hide
 * animation if it has a SimulationMazeBall. It adds a point to Simulation_Maze either way.
 */
using UnityEngine;

public class SimulationMazeCube : MonoBehaviour {
	
	public Simulation_Maze _Simulation_Maze;
	public GameObject _goEffect;
	
	void OnTriggerEnter(Collider other)
	{
		if(other.tag != "Ball") //< 태그가 "Ball"인 오브젝트만 충돌체크
			return;
		
		GameObject go = (GameObject)Instantiate(_goEffect);
		go.transform.position = other.transform.position;
		SimulationMazeBall ball = other.GetComponent<SimulationMazeBall>();
		if(ball != null)
			ball.DelayHideBall();
		_Simulation_Maze.GetPoint();
	}
}
