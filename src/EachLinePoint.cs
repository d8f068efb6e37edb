/*
 * Holds one ECross value for each compass side; Start and Update are empty.
 */
using UnityEngine;

public class EachLinePoint : MonoBehaviour 
{
	public ECross _eNorth;
	public ECross _eEast;
	public ECross _eSouth;
	public ECross _eWest;
	
	void Start () 
	{
	
	}
	
	void Update ()
	{
	
	}
}
