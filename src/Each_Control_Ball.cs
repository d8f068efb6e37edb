/*
 * Turns one selected input on the Control_Ball parent into an output from 0 to 20 × power, shown
 * as a number and as bars. A pin is bound with Set_Digital or Set_Analog. An analog input then
 * uses either a linear range set by the Up and Down sliders or an on/off threshold set by the
 * Middle slider. Each frame the display steps run first and the input is read last, so the output
 * reflects the value read on the previous frame. Unlink returns everything to defaults.
 */
using UnityEngine;

public class Each_Control_Ball : MonoBehaviour {

	public Control_Ball		_Control_Ball;			// 부모

	public bool		_bInputDigital;			// 입력처리
	public bool		_bIsInput;
	public bool		_bUseDigital;	// Analog -> Digital 사용할 것인지
	public bool		_bIsReverse;	// 입력값 반전 체크
	public int		_nFinalOutValue;

	public UISprite	_UISprSelectMark;
	public UILabel	_UILblPortName;


	public GameObject	_goGrpDetailUI;

	public UISprite		_UISprSignMark_D;		// 디지털, 아날로그 표시
	public UISprite		_UISprSignMark_A;

	public GameObject	_goBtnDAChange;
	public UISprite		_UISprChange_D;
	public UISprite		_UISprChange_A;

	public GameObject	_goBtnValueReverse;
	public UISprite		_UISprReverseBox;		// 입력값 반전
	public GameObject	_goReverseMark;




	public GameObject	_goSliderMiddle;
	public GameObject	_goSliderUp;	// Analog -> Analog
	public GameObject	_goSliderDown;	//           Digital
	public UISlider		_UISlMiddle;
	public UISlider		_UISlUp;
	public UISlider		_UISlDown;

	public Transform	_trDeadZone;
	public Transform	_trValueBar;

	public UILabel	_UILblFinalOutValue;	// 최종 출력값

	/// <summary>
	/// -1 means unbound. Update_InputDataCheck reads analog fields for pins 0–7 and button flags
	/// for pins 8–13.
	/// </summary>
	public int		_nSelectPin = -1;	// 0 ~ : 입력 포트
	public int		_nInputAnalog = 512;		// 0 ~ 1023 : Analog 입력값
	public bool		_bIsDigital = true;



	public int		_nPower = 3;	// 1~5
	public UISprite[]	_UISprPowerGauge = new UISprite[5];


	/// <summary>
	/// Lowest input value seen since the last reversal toggle, starting at 512. It only shrinks and
	/// is drawn as the dead-zone bar.
	/// </summary>
	private int		_nDeadZone = 512;




	void Start() {

	}




	// Active Control UI
	public void SelectInputControlBox() {
		// Hands itself to the parent, which handles what selecting a box means.
		_Control_Ball.Select_EachControl( this );
	}
	public void Unlink() {
		_UILblPortName.text = "?";
		_nSelectPin = -1;
		_bIsInput = false;

		_goGrpDetailUI.SetActive( false );

		_nFinalOutValue = 0;
		// Toggling only when reversed leaves reversal off and shows the reverse box again.
		if( _bIsReverse ) {
			Toggle_InputValue();
		}

		_UISlUp.value = 0.0f;		// Analog 사용시에만 이 값 사용 : 산술 계산
		_UISlMiddle.value = 0.5f;   // Analog -> Digital 사용시에만 이 값 사용 : 경계값
		_UISlDown.value = 1.0f;

		// Change_Power advances one step, so setting 2 first lands on power 3 with gauges 1 and 2
		// lit.
		_nPower = 2;
		Change_Power();

		_bUseDigital = false;
		Change_Analog();
	}


	public void Set_Digital( int p_PortPin ) {
		_nSelectPin = p_PortPin;

		_bIsInput = true;

		// A digital binding hides every slider and the D/A switch, since a button has only on and
		// off.
		_bIsDigital = true;


		_goGrpDetailUI.SetActive( true );

		_UISprSignMark_D.enabled = true;
		_UISprSignMark_A.enabled = false;

		_goBtnDAChange.SetActive( false );


		_goSliderMiddle.SetActive( false );
		_goSliderUp.SetActive( false );
		_goSliderDown.SetActive( false );
	}
	public void Set_Analog( int p_PortPin ) {
		_nSelectPin = p_PortPin;

		_bIsInput = true;

		_bIsDigital = false;


		_goGrpDetailUI.SetActive( true );

		_UISprSignMark_D.enabled = false;
		_UISprSignMark_A.enabled = true;

		_goBtnDAChange.SetActive( true );

		// Reuses the sub-mode kept in _bUseDigital, so rebinding keeps whichever analog mode was
		// last chosen.
		if( _bUseDigital ) {
			Change_Digital();
		}
		else {
			Change_Analog();
		}

	}




	public void Change_DA() {
		_bUseDigital = !_bUseDigital;

		if( _bUseDigital ) {
			Change_Digital();
		}
		else {
			Change_Analog();
		}
	}

	public void Change_Digital() {
		_UISprChange_D.enabled = true;
		_UISprChange_A.enabled = false;

		_goSliderMiddle.SetActive( true );
		_goSliderUp.SetActive( false );
		_goSliderDown.SetActive( false );
	}
	public void Change_Analog() {
		_UISprChange_D.enabled = false;
		_UISprChange_A.enabled = true;

		_goSliderMiddle.SetActive( false );
		_goSliderUp.SetActive( true );
		_goSliderDown.SetActive( true );
	}




	public void Toggle_InputValue() {
		_bIsReverse = !_bIsReverse;

		_UISprReverseBox.enabled = !_bIsReverse;
		_goReverseMark.SetActive( _bIsReverse );


		// Reversal mirrors the scale, so tracking of the lowest value restarts from the middle.
		_nDeadZone = 512;
	}




	public void Change_Power() {
		// Cycles 1→2→3→4→5→1. After each step gauges 1 to power−1 are lit and gauge 0 is left
		// alone. Any value outside 1–5 changes nothing.
		switch( _nPower ) {
			case 1:
				_nPower = 2;
				_UISprPowerGauge[1].enabled = true;
				_UISprPowerGauge[2].enabled = false;
				_UISprPowerGauge[3].enabled = false;
				_UISprPowerGauge[4].enabled = false;
				break;

			case 2:
				_nPower = 3;
				_UISprPowerGauge[1].enabled = true;
				_UISprPowerGauge[2].enabled = true;
				_UISprPowerGauge[3].enabled = false;
				_UISprPowerGauge[4].enabled = false;
				break;

			case 3:
				_nPower = 4;
				_UISprPowerGauge[1].enabled = true;
				_UISprPowerGauge[2].enabled = true;
				_UISprPowerGauge[3].enabled = true;
				_UISprPowerGauge[4].enabled = false;
				break;

			case 4:
				_nPower = 5;
				_UISprPowerGauge[1].enabled = true;
				_UISprPowerGauge[2].enabled = true;
				_UISprPowerGauge[3].enabled = true;
				_UISprPowerGauge[4].enabled = true;
				break;

			case 5:
				_nPower = 1;
				_UISprPowerGauge[1].enabled = false;
				_UISprPowerGauge[2].enabled = false;
				_UISprPowerGauge[3].enabled = false;
				_UISprPowerGauge[4].enabled = false;
				break;

			default:
				break;
		}
	}




	/// <summary>
	/// Keeps Up at or below Down. Moving Up past Down drags Down along, while Over_SlideDown pulls
	/// Up back instead.
	/// </summary>
	public void Over_SlideUp() {
		if( _UISlUp.value > _UISlDown.value ) {
			_UISlDown.value = _UISlUp.value;
		}
	}
	public void Over_SlideDown() {
		if( _UISlUp.value > _UISlDown.value ) {
			_UISlUp.value = _UISlDown.value;
		}
	}







	void Update() {
		if( !_bIsInput ) {
			return;
		}




		// Each display step returns early unless its mode flags match, so at most one of the three
		// does work per frame.
		Update_ShowDigital();	 			// 입력 디지털 출력
		Update_ShowAnalog_Analog();	  // 입력 아날로그 출력
		Update_ShowAnalog_Digital();	  // 입력 아날로그 출력
		Update_InputDataCheck();	  	// 입력 출력값 체크
	}


	private void Update_ShowDigital() {   // 입력 디지털 출력
		if( !_bIsDigital ) {
			return;
		}





		// A button has no dead zone, so that bar is collapsed.
		_trDeadZone.localScale = new Vector3( 0, 1, 1 );




		bool LastValue = _bInputDigital;
		if( _bIsReverse ) {
			LastValue = !LastValue;
		}

		if( LastValue ) {
			_trValueBar.localScale = new Vector3( 1, 1, 1 );
			// Full output is 20 per power level, so power 4 gives 80.
			_nFinalOutValue = (int)Mathf.Round( 20.0f * _nPower );
		}
		else {
			_trValueBar.localScale = new Vector3( 0, 1, 1 );
			_nFinalOutValue = 0;
		}




		_UILblFinalOutValue.text = _nFinalOutValue.ToString();
	}
	private void Update_ShowAnalog_Analog() { // 입력 아날로그 출력 > Analog -> Analog
		if( _bIsDigital ) {
			return;
		}
		if( _bUseDigital ) {
			return;
		}





		int LastValue = _nInputAnalog;
		if( _bIsReverse ) {
			// Reversal mirrors the 0–1023 range, so 100 becomes 923.
			LastValue = 1023 - LastValue;
		}


		if( _nDeadZone > LastValue ) {
			_nDeadZone = LastValue;
		}
		_trDeadZone.localScale = new Vector3( _nDeadZone / 1023.0f, 1, 1 );

		_trValueBar.localScale = new Vector3( LastValue / 1023.0f, 1, 1 );



		// Maps the input linearly between the Up and Down slider fractions onto 0..20×power.
		// Example: input 767, Up 0.25, Down 0.75, power 3 gives (0.75-0.25)/0.5×60 = 60. If both
		// sliders are equal the output switches fully on above that point.
		float LastFinalValue = LastValue / 1023.0f;
		LastFinalValue -= _UISlUp.value;
		_nFinalOutValue = _UISlDown.value > _UISlUp.value ? (int)Mathf.Round( LastFinalValue / (_UISlDown.value - _UISlUp.value) * 20 * _nPower ) : ( LastFinalValue > 0 ? 20 * _nPower : 0 );

		// Input beyond the Down point gives a ratio above 1, and input below Up gives a negative
		// one. For example, input 1023 with Up 0, Down 0.5 and power 2 computes 80, which is
		// clamped to 40.
		if( _nFinalOutValue < 0 ) {
			_nFinalOutValue = 0;
		}
		else if( _nFinalOutValue > 20 * _nPower ) {
			_nFinalOutValue = 20 * _nPower;
		}




		_UILblFinalOutValue.text = _nFinalOutValue.ToString();
	}
	private void Update_ShowAnalog_Digital() {	// 입력 아날로그 출력 > Analog -> Digital
		if( _bIsDigital ) {
			return;
		}
		if( !_bUseDigital ) {
			return;
		}





		int LastValue = _nInputAnalog;
		if( _bIsReverse ) {
			LastValue = 1023 - LastValue;
		}


		if( _nDeadZone > LastValue ) {
			_nDeadZone = LastValue;
		}
		_trDeadZone.localScale = new Vector3( _nDeadZone / 1023.0f, 1, 1 );

		_trValueBar.localScale = new Vector3( LastValue / 1023.0f, 1, 1 );



		// The test is strictly greater than the Middle fraction of 1023. With Middle 0.5 the cut
		// is 511.5, so 512 turns on and 511 stays off.
		if( LastValue > _UISlMiddle.value * 1023 ) {
			_nFinalOutValue = 20 * _nPower;
		}
		else {
			_nFinalOutValue = 0;
		}


		_UILblFinalOutValue.text = _nFinalOutValue.ToString();
	}




	private void Update_InputDataCheck() {		// 입력 출력값 체크
		// Only the field for the bound pin is refreshed; -1 or unknown pins keep the last values
		// read. The digital display reads only _bInputDigital, which only pins 8–13 set.
		switch( _nSelectPin ) {
			case 0:
				_nInputAnalog = _Control_Ball._nLX;
				break;
			case 1:
				_nInputAnalog = _Control_Ball._nLY;
				break;

			case 2:
				_nInputAnalog = _Control_Ball._nRX;
				break;
			case 3:
				_nInputAnalog = _Control_Ball._nRY;
				break;

			case 4:
				_nInputAnalog = _Control_Ball._nMotion_angleRoll;
				break;
			case 5:
				_nInputAnalog = _Control_Ball._nMotion_anglePitch;
				break;
			case 6:
				_nInputAnalog = _Control_Ball._nMotion_angleYaw;
				break;
			case 7:
				_nInputAnalog = _Control_Ball._nMic;
				break;




			case 8:
				_bInputDigital = _Control_Ball._bLB;
				break;
			case 9:
				_bInputDigital = _Control_Ball._bRB;
				break;
			case 10:
				_bInputDigital = _Control_Ball._bBtn_L;
				break;
			case 11:
				_bInputDigital = _Control_Ball._bBtn_R;
				break;
			case 12:
				_bInputDigital = _Control_Ball._bBtn_U;
				break;
			case 13:
				_bInputDigital = _Control_Ball._bBtn_D;
				break;

			default:
				break;
		}



	}

}
