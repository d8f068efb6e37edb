/*
 * Drives a clock face from a joystick. The stick position is drawn, its angle is unwound into a
 * continuous rotation, and that rotation moves the current time and both hands. The current time
 * runs from 0 to 4320, which is twelve turns of 360. Update runs the joystick steps only while
 * joystick use is on, and the time-bar step only while it is off. SetHour steps an hour counter,
 * and Reset zeroes all rotation state.
 */
using UnityEngine;

public class Each_CLock : MonoBehaviour {

	public RobotConnector	_RobotConnector;




	public GameObject _goJoystick_UI;
	public Transform _trStick;
	public LineRenderer _lrLine;
	public float	_StickDistance;

	public float	_fMyTime;	   	// 360~-360   자기 기준 회전값
	public float	_fMyTime_Offset;	//다른변수에서 간섭받지 않도록
	public bool		_nIsTimeHandle;	// 조이 값 변화 있을때!!

	public float	_fCurTime;	   	// 현재 시간
	public float	_fHold_CurTime;	//돌리기 시작했을 때의 현재 시간

	public float	_fAngle;
	public float	_fAngle_Check;
	public float	_fHold_Angle;






	/// <summary>
	/// When true the stick follows the left axes (_LX, _LY); otherwise it follows the right ones.
	/// </summary>
	public bool	_bIsMode_L = true;

	public Transform	_trShortHand;
	public Transform	_trLongHand;

	public int		_nDigitalHour;


	public Transform	_trTimeBar;
	public float		_fTimeBar;

	public AudioSource	_aud_Hour;


	void Start() {
		_trTimeBar.transform.localScale = new Vector3( 1, 0, 1 );
	}



	void Update() {
		Update_InputJoystick();
		Update_Check_Rotate();
		Update_TimeBar();
	}




	private void Update_InputJoystick() {
		if( !_RobotConnector._main._UI_IOT._bIsJoystickUse ) {
			return;
		}


		if( _bIsMode_L ) {
			_trStick.transform.localPosition = new Vector3( Value_IOTController_Joy( _RobotConnector._LX ), Value_IOTController_Joy( _RobotConnector._LY ), 0 );
		}
		else {
			_trStick.transform.localPosition = new Vector3( Value_IOTController_Joy( _RobotConnector._RX ), Value_IOTController_Joy( _RobotConnector._RY ), 0 );
		}

		_lrLine.SetPosition( 1, _trStick.localPosition );

	}

	/// <summary>
	/// Reads the raw value as a signed byte: anything above 100 wraps negative, then it is scaled
	/// by 0.25. For example, 200 becomes -56 and then -14, and 40 becomes 10.
	/// </summary>
	private float Value_IOTController_Joy( int p_Joy ) {
		if( p_Joy > 100 ) {
			p_Joy -= 256;
		}

		return p_Joy * (50.0f / 200.0f);
	}



	private void Update_Check_Rotate() {
		if( !_RobotConnector._main._UI_IOT._bIsJoystickUse ) {
			return;
		}



		_StickDistance = Vector3.Distance( Vector3.zero, _trStick.localPosition );


		// Inside a radius of 10 the stick counts as centred, so all turn tracking is cleared and
		// the next push starts again from the current time.
		if( _StickDistance < 10 ) {
			_nIsTimeHandle = false;
			_fMyTime = 0;
			_fMyTime_Offset = 0;

			_fHold_Angle = 0;
			_fHold_CurTime = 0;

			_fAngle = 0;
			_fAngle_Check = 0;

			return;
		}




		_fAngle = Mathf.Atan2( _trStick.localPosition.y, _trStick.localPosition.x ) * Mathf.Rad2Deg;





		// On the first off-centre frame the start angle and time are held, so later frames measure
		// rotation from that point.
		if( !_nIsTimeHandle ) {
			_fHold_Angle = _fAngle;
			_fHold_CurTime = _fCurTime;
		}

		// Atan2 jumps by about 360 when it crosses ±180. For example, -170 to 170 gives a
		// difference of -340, so the offset drops by 360 and the total keeps counting smoothly.
		if( (_fAngle_Check - _fAngle) < -200 ) {
			_fMyTime_Offset -= 360;
		}
		else if( (_fAngle_Check - _fAngle) > 200 ) {
			_fMyTime_Offset += 360;
		}

		_fMyTime = _fMyTime_Offset + _fAngle - _fHold_Angle;
		// Clockwise stick motion lowers the angle and so advances the time.
		_fCurTime = _fHold_CurTime - _fMyTime;

		if( _fCurTime > 4320 ) {
			_fCurTime -= 4320;
		}
		else if( _fCurTime < 0 ) {
			_fCurTime += 4320;
		}


		// The hour hand turns at 1/12 speed, so 4320 is one full turn; the minute hand shows the
		// remainder within 360.
		_trShortHand.eulerAngles = new Vector3( 0, 0, -_fCurTime / 12 );
		_trLongHand.eulerAngles = new Vector3( 0, 0, -_fCurTime % 360 );


		_fAngle_Check = _fAngle;
		_nIsTimeHandle = true;
	}



	public void Update_TimeBar() {
		if( _RobotConnector._main._UI_IOT._bIsJoystickUse ) {
			return;
		}



		_trTimeBar.localScale = new Vector3( 1, _fTimeBar / 5, 1 );

	}
	public void SetHour() {


		_nDigitalHour += 1;

		if( _nDigitalHour == 12 ) {
			_nDigitalHour = 0;
		}


		// Each hour is 360 time units, so hour 3 gives 1080 and the hour hand sits at -90 degrees.
		_fCurTime = _nDigitalHour * 360;
		_trShortHand.eulerAngles = new Vector3( 0, 0, -(_fCurTime / 12) );


		_fTimeBar = 0;

		_aud_Hour.Play();
	}
	public void Reset() {
		_fMyTime = 0;	   	// 360~-360
		_fMyTime_Offset = 0;
		_fHold_Angle = 0;

		_fCurTime = 0;	   	// 4320~0
		_fHold_CurTime = 0;

		_fAngle = 0;
		_fAngle_Check = 0;

		_trShortHand.eulerAngles = new Vector3( 0, 0, 0 );
		_trLongHand.eulerAngles = new Vector3( 0, 0, 0 );

		_nDigitalHour = 0;
	}


}
