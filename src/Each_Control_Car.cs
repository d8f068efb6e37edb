/*
 * Drives one input-mapping box of the car control panel. A pin index picks a stick, motion, mic or
 * button value from Control_Car. Each frame that raw value is optionally inverted, drawn as bars
 * and turned into an output from 0 to 20 times the power level. Analog sources give a proportional
 * output between the up and down sliders, or an on/off output at the middle slider when switched
 * to digital use. Set_Digital or Set_Analog must run before Update does any work, and Unlink
 * returns the box to its unassigned defaults.
 */
using UnityEngine;

public class Each_Control_Car : MonoBehaviour 
{
	public Control_Car _Control_Car;	

	/// <summary>
	/// -1 means no pin; Update_InputDataCheck reads nothing for it or for any value outside 0 to
	/// 13.
	/// </summary>
	public int _nSelectPin = -1;
	public bool _bInputDigital;
	/// <summary>
	/// Raw analog value, treated as 0 to 1023 by the drawing code; it stays 512 until the first
	/// read.
	/// </summary>
	public int _nInputAnalog = 512;

	/// <summary>
	/// Gate for Update: set only by Set_Digital or Set_Analog and cleared by Unlink.
	/// </summary>
	public bool _bIsInput = false;
	/// <summary>
	/// For an analog source, true turns it into an on/off switch at the middle slider.
	/// </summary>
	public bool _bUseDigital;
	/// <summary>
	/// True when the source is a button; both analog update paths return early then.
	/// </summary>
	public bool _bIsDigital = true;
	public bool _bIsReverse = false;

	/// <summary>
	/// Power level 1 to 5; the output ceiling is 20 times it, so 3 gives 60.
	/// </summary>
	public int _nPower = 3;//power default
	public int _nFinalOutValue;

	public UISprite _UISprSelectMark;

	public UILabel _UILblPortName;
	public GameObject _goGrpDetailUI;

	public UISprite _UISprSignMark_D;
	public UISprite _UISprSignMark_A;

	public GameObject _goBtnDAChange;
	public UISprite _UISprChange_D;
	public UISprite _UISprChange_A;

	public GameObject _goBtnValueReverse;
	public UISprite _UISprReverseBox;
	public GameObject _goReverseMark;

	public GameObject _goSliderMiddle;

	public GameObject _goSliderUp;
	public GameObject _goSliderDown;
	
	public UISlider _UISlMiddle;

	public UISlider _UISlUp;
	public UISlider _UISlDown;
	
	public Transform _trDeadZone;
	public Transform _trValueBar;

	public UILabel _UILblFinalOutValue;


	/// <summary>
	/// Change_Power never touches index 0; level n lights indices 1 to n-1.
	/// </summary>
	public UISprite[] _UISprPowerGauge = new UISprite[5];


	/// <summary>
	/// Lowest drawn value seen since the last Toggle_InputValue; the analog paths only ever lower
	/// it.
	/// </summary>
	int _nDeadZone = 512;
	// Use this for initialization
	void Start () 
	{

	}

	//컨트롤조정 패널의 해당 포트번호(튜플) 박스를 클릭하는 경우
	//오른쪽에 보여주는 에디터를 갱신함
	public void SelectInputControlBox()
	{
		//누르면 Control_Car상에 있는 Select_EachControl 함수에 값을 보냄
		_Control_Car.Select_EachControl(this);
	}

	//컨트롤조정 패널에서 init버튼 클릭하면
	//각 오브젝트를 초기화함.
	public void Unlink()
	{
		_UILblPortName.text  = "?";

		_nSelectPin = -1;

		_bIsInput = false;
		
		_goGrpDetailUI.SetActive(false);

		_nFinalOutValue = 0;
		
		// Toggling back clears the invert mark and also resets the dead-zone minimum to 512.
		if(_bIsReverse == true)
		{
			Toggle_InputValue();
		}
		_UISlUp.value = 0;
		_UISlMiddle.value = 0.5f;
		_UISlDown.value = 1;

		// Change_Power advances one step, so setting 2 lands on the default level 3 and refreshes
		// its gauge.
		_nPower = 2;
		Change_Power();

		// The analog mode falls back to proportional use with the two range sliders shown.
		_bUseDigital = false;
		Change_Analog();
	}

	//핀번호 선택하면 통신으로 센서 데이터 받아옴.
	public void Set_Digital(int p_PortPin)
	{
		_nSelectPin = p_PortPin;
		_bIsInput = true;
		_bIsDigital = true;
		
		_goGrpDetailUI.SetActive(true);
		
		_UISprSignMark_D.enabled = true;
		_UISprSignMark_A.enabled = false;

		_goBtnDAChange.SetActive(false);;
		
		// Buttons have no range, so all three sliders are hidden.
		_goSliderMiddle.SetActive(false);

		_goSliderUp.SetActive(false);
		_goSliderDown.SetActive(false);
	}
	public void Set_Analog(int p_PortPin)
	{
		_nSelectPin = p_PortPin;
		_bIsInput = true;
		_bIsDigital = false;
		
		
		_goGrpDetailUI.SetActive(true);
		
		_UISprSignMark_D.enabled = false;
		_UISprSignMark_A.enabled = true;

		_goBtnDAChange.SetActive(true);;

		// Restores the slider set that matches the mode last chosen with Change_DA.
		if(_bUseDigital)
		{
			Change_Digital();
		}
		else
		{
			Change_Analog();
		}
	}

	//도넛을 Analog로 사용할 것인가? Digital로 사용할 것인가.
	//박스를 클릭하면 호출됨. 도넛엔 기본적으로 아날로그신호 + 디지털밖에 사용하지 않음.
	public void Change_DA()
	{
		_bUseDigital = !_bUseDigital;
		
		if(_bUseDigital)
		{
			Change_Digital();
		}
		else
		{
			Change_Analog();
		}
	}

	//아래의 두 함수는 Change_DA함수에서 조작키의 선택에 따라 호출됨.
	public void Change_Digital()
	{
		_UISprChange_D.enabled = true;
		_UISprChange_A.enabled = false;
		
		_goSliderMiddle.SetActive(true);
		
		_goSliderUp.SetActive(false);
		_goSliderDown.SetActive(false);
		
	}
	public void Change_Analog()
	{		
		_UISprChange_D.enabled = false;
		_UISprChange_A.enabled = true;

		_goSliderMiddle.SetActive(false);

		_goSliderUp.SetActive(true);
		_goSliderDown.SetActive(true);
	}

	//조작키 Invert기능
	public void Toggle_InputValue()
	{
	
		_bIsReverse = !_bIsReverse;

		_UISprReverseBox.enabled = !_bIsReverse;
		_goReverseMark.SetActive(_bIsReverse);

		_nDeadZone = 512;
	}

	//power기능.
	public void Change_Power()
	{
		// Cycles 1 to 2 to 3 to 4 to 5 and back to 1; a value outside 1 to 5 is left unchanged
		// with no gauge change.
		switch(_nPower)
		{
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
		}

	}

	//슬라이더에 있는 값이 서로 초과하지 않게 함.
	public void Over_SlideUp()
	{
		// Dragging up past down carries down along, keeping up no greater than down, which the
		// analog output formula relies on.
		if(_UISlUp.value > _UISlDown.value)
		{
			_UISlDown.value = _UISlUp.value;
		}
	}
	public void Over_SlideDown()
	{
		// Here the moved down slider pulls up back to its own value instead.
		if(_UISlUp.value > _UISlDown.value)
		{
			_UISlUp.value = _UISlDown.value;			
		}
	}

	//매 프레임마다 실행됨.
	void Update()
	{
		//버튼에 할당되지 않으면 실행하지 않음.
		if(!_bIsInput)				
		{
			return;
		}

		//아래 3개의 함수가 조이스틱 입력에 반응함.
		Update_ShowDigital();
		Update_ShowAnalog_Analog();
		Update_ShowAnalog_Digital();

		// The source is read after drawing, so each frame shows the value read on the previous
		// frame.
		Update_InputDataCheck();
	}

	void Update_ShowDigital()
	{
		if(!_bIsDigital)
		{
			return;
		}
		
		// A button has no range, so the dead-zone bar is collapsed.
		_trDeadZone.localScale = new Vector3(0, 1, 1);
		
		bool bChecked = _bInputDigital;
		
		if(_bIsReverse)
			bChecked = !bChecked;
		
		if(bChecked)
		{
			_trValueBar.localScale = new Vector3(1, 1, 1);
			// Full output when on; power 4 gives 80.
			_nFinalOutValue = (int)Mathf.Round(20.0f * _nPower);
		}
		else
		{
			_trValueBar.localScale = new Vector3(0, 1, 1);
			_nFinalOutValue = 0;
		}
		
		_UILblFinalOutValue.text = _nFinalOutValue.ToString();
	}
	void Update_ShowAnalog_Analog()
	{
		if(_bIsDigital)
		{
			return;
		}
		if(_bUseDigital)
		{
			return;
		}
		
		int nDrawValue = _nInputAnalog;
		
		// Inversion mirrors the 0 to 1023 range, so 800 becomes 223.
		if(_bIsReverse)
			nDrawValue = 0x3FF - nDrawValue;
		
		// Keeps the smallest value seen so far, which is drawn as the dead-zone bar.
		if(_nDeadZone > nDrawValue)
			_nDeadZone = nDrawValue;
		
		//그래프 
		_trDeadZone.localScale = new Vector3(_nDeadZone / 1023.0f, 1, 1);
		
		_trValueBar.localScale = new Vector3(nDrawValue / 1023.0f, 1, 1);
		
		float fValue = (nDrawValue / 1023.0f);
		// The output scales this over the up-to-down span. With input 512, up 0.2, down 0.8 and
		// power 3 it is round(0.3005 / 0.6 * 60) = 30. If the sliders meet, it becomes a step:
		// full above up and 0 otherwise.
		fValue -= _UISlUp.value;
		
		//출력값을 슬라이더에서 직접 받아옴.
		_nFinalOutValue = _UISlDown.value > _UISlUp.value ? (int)Mathf.Round( (fValue / (_UISlDown.value - _UISlUp.value)) * 20 * _nPower) : (fValue > 0 ? 20 * _nPower : 0);
		
		//if문을 통해 범위 벗어나지 않게 countercheck
		
		if(_nFinalOutValue < 0)				_nFinalOutValue = 0;
		// Together with the line above, this clamps inputs below up to 0 and inputs above down to
		// 20 times power.
		if(_nFinalOutValue > (20 * _nPower))	_nFinalOutValue = (20 * _nPower);
		
		_UILblFinalOutValue.text = _nFinalOutValue.ToString();
	}
	void Update_ShowAnalog_Digital()
	{
		if(_bIsDigital)
		{
			return;
		}
		if(!_bUseDigital)
		{
			return;
		}
		
		int nDrawValue = _nInputAnalog;
		
		if(_bIsReverse)
			nDrawValue = 0x3FF - nDrawValue;
		
		if(_nDeadZone > nDrawValue)
			_nDeadZone = nDrawValue;
		
		//그래프
		_trDeadZone.localScale = new Vector3(_nDeadZone / 1023.0f, 1, 1);
		
		_trValueBar.localScale = new Vector3(nDrawValue / 1023.0f, 1, 1);

		//가운데 라인을 넘어가면 on. 아니면 off.
		if(nDrawValue > _UISlMiddle.value  * 1023.0f)
		{
			// On once the drawn value passes middle times 1023; middle 0.5 gives a threshold of
			// 511.5, so 512 is on and 511 is off.
			_nFinalOutValue = (20 * _nPower);
		}
		else
		{
			_nFinalOutValue = 0;
		}
		
		_UILblFinalOutValue.text = _nFinalOutValue.ToString();
	}


	//컨트롤 새로고침할 때마다 보여지는 값을 갱신함.
	void Update_InputDataCheck()
	{
		// Pins 0 to 7 fill the analog value and pins 8 to 13 the button state; the field not
		// chosen keeps its last value.
		switch(_nSelectPin)
		{
			case 0 : _nInputAnalog   = _Control_Car._nLX; break;
			case 1 : _nInputAnalog   = _Control_Car._nLY; break;
			case 2 : _nInputAnalog   = _Control_Car._nRX; break;
			case 3 : _nInputAnalog   = _Control_Car._nRY; break;

			case 4 : _nInputAnalog   = _Control_Car._nMotion_angleRoll; break;
			case 5 : _nInputAnalog   = _Control_Car._nMotion_anglePitch; break;
			case 6 : _nInputAnalog   = _Control_Car._nMotion_angleYaw; break;
				
			case 7 : _nInputAnalog   = _Control_Car._nMic; break;


			case 8 : _bInputDigital  = _Control_Car._bLB; break;
			case 9 : _bInputDigital  = _Control_Car._bRB; break;
			
			case 10 : _bInputDigital  = _Control_Car._bBtn_L; break;
			case 11 : _bInputDigital  = _Control_Car._bBtn_R; break;
			case 12 : _bInputDigital  = _Control_Car._bBtn_U; break;
			case 13 : _bInputDigital  = _Control_Car._bBtn_D; break;
		}
	}
}
