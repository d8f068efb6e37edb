/*
 * Sets _bIsHit while a collider not tagged "Ball" enters or stays in this trigger, and clears it
 * when such a collider exits.
 */
using UnityEngine;

public class EachIR : MonoBehaviour
{
	public bool _bIsHit;

	void OnTriggerEnter(Collider other)
	{
		if (other.tag == "Ball")
			return;

		_bIsHit = true;
	}

	void OnTriggerStay(Collider other)
	{
		if (other.tag == "Ball")
			return;

		_bIsHit = true;
	}

	void OnTriggerExit(Collider other)
	{
		if (other.tag == "Ball")
			return;

		_bIsHit = false;
	}
}
