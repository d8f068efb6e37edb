/*
 * Moves a scoring marker sideways ever faster; past 430 local units from the centre it plays that
 * side's effect, credits _nPoint to that side in Game_Pong and destroys itself.
 */
using UnityEngine;

public class Pong_GetPoint : MonoBehaviour {
	
	public Game_Pong _game_Pong;
	
	float _fSpeed = 1.0f;
	public float _fLR;
	
	void Update()
	{
		// x is speed cubed times _fLR, and speed grows 10 per second from 1; with _fLR 2, after
		// 0.5 s this gives 6 cubed times 2 = 432, past 430. The sign of _fLR picks the side.
		transform.localPosition = new Vector3(_fSpeed *_fSpeed *_fSpeed *_fLR, transform.localPosition.y, 0.0f);
		_fSpeed += Time.deltaTime * 10;
		
		if(Mathf.Abs(transform.localPosition.x) > (500.0f*0.86f) ) //< 효과 완전히 끝나기 전에 만들기.(효과가 박스콜라이더에서 빠져나가면 GetPoint로 인식 못함.)
		{
			if(_fLR < 0.0f)
			{
				_game_Pong._scrGetPointEF_L.StartEffect();
				_game_Pong.GetPoint_L(_nPoint);
			}
			else
			{
				_game_Pong._scrGetPointEF_R.StartEffect();
				_game_Pong.GetPoint_R(_nPoint);
			}
			Destroy(this.gameObject);
		}
	}
	
	public int _nPoint;
	
	public UILabel _lblPoint;
}
