using UnityEngine;

/// <summary>
/// One Pong ball. After a launch it waits at the centre, then flies, bounces off the top and
/// bottom of the field and off the paddles, and hands the rally to a side when it leaves the field.
/// </summary>
public class Ball_Pong : MonoBehaviour
{
	public Game_Pong _Game_Pong;

	/// <summary>
	/// The ball is out past x = ±_fHalfWidth. It bounces at the paddles' own height range, so every
	/// ball can be reached by a paddle.
	/// </summary>
	public float _fHalfWidth = 500f;
	public float _fTop = 315f;
	public float _fBottom = -435f;

	Vector3 _v3Move;
	float _fWaitTime;

	/// <summary>
	/// p_bActive false takes the ball out of play. Otherwise the ball goes to the centre, waits
	/// p_fWaitTime seconds and then flies at p_fSpeed units a second in the direction p_fAngle
	/// (degrees, turned from straight up; the sign picks the side).
	/// </summary>
	public void SetBall(bool p_bActive, float p_fWaitTime, float p_fAngle, float p_fSpeed)
	{
		gameObject.SetActive(p_bActive);
		if (!p_bActive) return;

		transform.localPosition = new Vector3(0f, (_fTop + _fBottom) * 0.5f, 0f);
		_v3Move = Quaternion.Euler(0f, 0f, p_fAngle) * Vector3.up * p_fSpeed;
		_fWaitTime = p_fWaitTime;
	}

	void Update()
	{
		// The ball stops when the time bar is empty.
		if (_Game_Pong._fTime <= 0f) return;

		if (_fWaitTime > 0f)
		{
			_fWaitTime -= Time.deltaTime;
			return;
		}

		transform.localPosition += _v3Move * Time.deltaTime;

		if ((transform.localPosition.y > _fTop && _v3Move.y > 0f) || (transform.localPosition.y < _fBottom && _v3Move.y < 0f))
			_v3Move.y = -_v3Move.y;

		// Passing the right edge scores for the left side and the other way round.
		if (Mathf.Abs(transform.localPosition.x) > _fHalfWidth)
		{
			_Game_Pong.GetPointEffect(transform.localPosition.x > 0f);
			_Game_Pong.ResetBall();
		}
	}

	void OnTriggerEnter(Collider other)
	{
		// The left paddle sends the ball right and the right paddle sends it left.
		if (other.transform == _Game_Pong._trBar1P)
		{
			_v3Move.x = Mathf.Abs(_v3Move.x);
			_Game_Pong.IncreaseBounce();
			_Game_Pong.L_On_LED();
		}
		else if (other.transform == _Game_Pong._trBar2P)
		{
			_v3Move.x = -Mathf.Abs(_v3Move.x);
			_Game_Pong.IncreaseBounce();
			_Game_Pong.R_On_LED();
		}
	}
}
