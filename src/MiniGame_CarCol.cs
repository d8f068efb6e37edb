/*
 * Calls _IOT_Drive.GetPoint_Car when a collider tagged MiniGameBall enters this trigger.
 */
using UnityEngine;

public class MiniGame_CarCol : MonoBehaviour {
	
	public IOT_Drive _IOT_Drive;
	
	void OnTriggerEnter(Collider other)
	{
		if(other.tag == "MiniGameBall")
		{
			_IOT_Drive.GetPoint_Car();
		}
	}
}
