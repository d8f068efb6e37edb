/*
 * Calls Simulation_Cliff.GetPoint for each Dust-tagged collider that enters, then moves that
 * object down to local y -30.
 */
using UnityEngine;

public class SimulationCliffCube : MonoBehaviour {
	
	public Simulation_Cliff _Simulation_Cliff;
	
	void OnTriggerEnter(Collider other)
	{
		if(other.tag == "Dust")
		{
			_Simulation_Cliff.GetPoint();
			other.transform.localPosition = new Vector3(other.transform.localPosition.x, -30.0f, other.transform.localPosition.z);
		}
	}
}
