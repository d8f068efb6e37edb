/*
 * Shrinks and hides a maze ball after it scores. DelayHideBall turns off the collider and shrinks
 * the ball from scale 100 at 500 per second, reaching 0 at 0.2 s, when HideBall deactivates it and
 * restores scale 70 and the collider.
 */
using UnityEngine;

public class SimulationMazeBall : MonoBehaviour {
	
	public Simulation_Maze _Simulation_Maze;
	public SphereCollider _colBall;
	bool _bAni = false;
	
	void Update()
	{
		if(_bAni)
		{
			transform.localScale = Vector3.one * (transform.localScale.x - Time.deltaTime*500);
		}
	}
	
	public void DelayHideBall()
	{
		_bAni = true;
		_colBall.enabled = false; //< 오브젝트 비활성화 전에 미리 컬라이더 비활성화.
		transform.localScale = Vector3.one * 100;
		Invoke("HideBall", 0.2f);
	}
	
	public void HideBall()
	{
		_bAni = false;
		this.gameObject.SetActive(false);
		transform.localScale = Vector3.one * 70;
		_colBall.enabled = true;
		
		// The ball is shown again at once when the maze has not started and _nStateOld is 1.
		if(_Simulation_Maze._bIsStart == false  && _Simulation_Maze._nStateOld == 1)
		{
			this.gameObject.SetActive(true);
		}
	}
}
