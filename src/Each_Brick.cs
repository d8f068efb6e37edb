/*
 * A brick in the hammer game. SetStep shows a row of 1 to 5 prompt icons drawn from arrow and
 * mic/shake sprites, and records in the _nIs fields which inputs that brick expects. Each frame
 * the brick first falls to its stack slot at _nBrickNum*27, plays the landing sound and becomes
 * ready. After that, _nComboSuccess drives its exit: 1 slides it left and hands off to
 * IOT_Hammer.Drop_Brick before destroying it, and 2 eases it to x = -50 and then sets 3.
 */
using UnityEngine;

public class Each_Brick : MonoBehaviour 
{
	public IOT_Hammer _IOT_Hammer;

	public int _nBrickNum;

	public bool _bIsReady;
	public int _nComboSuccess;
	
	public GameObject _goImgSet_1;
	public GameObject _goImgSet_2;
	public GameObject _goImgSet_3;
	public GameObject _goImgSet_4;
	public GameObject _goImgSet_5;

	public UISprite[] _sprSet_1 = new UISprite[1];
	public UISprite[] _sprSet_2 = new UISprite[2];
	public UISprite[] _sprSet_3 = new UISprite[3];
	public UISprite[] _sprSet_4 = new UISprite[4];
	public UISprite[] _sprSet_5 = new UISprite[5];

	public int _nIsBtn_U;
	public int _nIsBtn_L;
	public int _nIsBtn_R;
	public int _nIsMic;
	public int _nIsShake;

	public int _nInpBtn_U;
	public int _nInpBtn_L;
	public int _nInpBtn_R;
	public int _nInpMic;
	public int _nInpShake;


	/// <summary>
	/// The expected-input flags are reset first because Random_Arrow and Random_MicShake read them
	/// to avoid repeats within one brick. For example, step 5 shows three icons: two different
	/// arrows and then a shake.
	/// </summary>
	public void SetStep(int p_Step)
	{
		_nIsBtn_U = 0;
		_nIsBtn_L = 0;
		_nIsBtn_R = 0;
		_nIsShake = 0;
		_nIsMic = 0;

		_goImgSet_1.SetActive(false);
		_goImgSet_2.SetActive(false);
		_goImgSet_3.SetActive(false);
		_goImgSet_4.SetActive(false);
		_goImgSet_5.SetActive(false);

		switch(p_Step)
		{
		case 1:		_goImgSet_1.SetActive(true);		_sprSet_1[0].spriteName = Random_Arrow();											break;
			
		case 2:		_goImgSet_2.SetActive(true);		_sprSet_2[0].spriteName = Random_Arrow();		_sprSet_2[1].spriteName = Random_Arrow();			break;
			
		case 3:		_goImgSet_3.SetActive(true);		_sprSet_3[0].spriteName = Random_Arrow();		_sprSet_3[1].spriteName = Random_Arrow();		_sprSet_3[2].spriteName = Random_Arrow();		break;

		// Steps 4 and 5 end in a shake (2) and steps 8 and 9 end in a mic (1). Steps 6, 7 and
		// 10–12 pass 3, which picks either one.
		case 4: 	_goImgSet_2.SetActive(true);		_sprSet_2[0].spriteName = Random_Arrow();		_sprSet_2[1].spriteName = Random_MicShake(2);		break;

		case 5: 	_goImgSet_3.SetActive(true);		_sprSet_3[0].spriteName = Random_Arrow();		_sprSet_3[1].spriteName = Random_Arrow();		_sprSet_3[2].spriteName = Random_MicShake(2);		break;

		case 6: 	_goImgSet_1.SetActive(true);		_sprSet_1[0].spriteName = Random_MicShake(3);												break;
		
		case 7: 	_goImgSet_2.SetActive(true);		_sprSet_2[0].spriteName = Random_MicShake(3);	_sprSet_2[1].spriteName = Random_MicShake(3);		break;
		
		case 8: 	_goImgSet_2.SetActive(true);		_sprSet_2[0].spriteName = Random_Arrow();		_sprSet_2[1].spriteName = Random_MicShake(1);		break;

		case 9: 	_goImgSet_3.SetActive(true);		_sprSet_3[0].spriteName = Random_Arrow();		_sprSet_3[1].spriteName = Random_Arrow();		_sprSet_3[2].spriteName = Random_MicShake(1);		break;

		case 10: 	_goImgSet_3.SetActive(true);		_sprSet_3[0].spriteName = Random_Arrow();		_sprSet_3[1].spriteName = Random_MicShake(3);	_sprSet_3[2].spriteName = Random_MicShake(3);		break;

		case 11: 	_goImgSet_4.SetActive(true);		_sprSet_4[0].spriteName = Random_Arrow();		_sprSet_4[1].spriteName = Random_Arrow();		_sprSet_4[2].spriteName = Random_MicShake(3);	_sprSet_4[3].spriteName = Random_MicShake(3);		break;

		case 12: 	_goImgSet_5.SetActive(true);		_sprSet_5[0].spriteName = Random_Arrow();		_sprSet_5[1].spriteName = Random_Arrow();		_sprSet_5[2].spriteName = Random_Arrow();		_sprSet_5[3].spriteName = Random_MicShake(3);	_sprSet_5[4].spriteName = Random_MicShake(3);		break;


		// Step 0, negative steps and steps above 12 fall back to a single arrow.
		default:	_goImgSet_1.SetActive(true);		_sprSet_1[0].spriteName = Random_Arrow();											break;
		}

	}



	/// <summary>
	/// Random.Range with int arguments excludes its maximum, so rRand is 1, 2 or 3. Each call picks
	/// an arrow not yet used on this brick. If rRand names an arrow that is already used, the pick
	/// moves on in U → L → R → U order; for example, with U used, rRand 1 gives L.
	/// </summary>
	public string Random_Arrow()
	{
		int rRand = Random.Range(1, 4);

		if( _nIsBtn_U + _nIsBtn_L + _nIsBtn_R == 0 )
		{
			if( rRand == 1 ) 		{ _nIsBtn_U = 1; return "Img_DronArrow_U"; }
			else if( rRand == 2 )   { _nIsBtn_L = 1; return "Img_DronArrow_L"; }
			else 					{ _nIsBtn_R = 1; return "Img_DronArrow_R"; }
		}
		else if( _nIsBtn_U + _nIsBtn_L + _nIsBtn_R == 1 ) 
		{
			if( rRand == 1 )
			{
				if( _nIsBtn_U == 1 ) 	{ _nIsBtn_L = 1; return "Img_DronArrow_L"; }
				else 					{ _nIsBtn_U = 1; return "Img_DronArrow_U"; }
			}
			else if( rRand == 2 )
			{
				if( _nIsBtn_L == 1 ) 	{ _nIsBtn_R = 1; return "Img_DronArrow_R"; }
				else 					{ _nIsBtn_L = 1; return "Img_DronArrow_L"; }
			}
			else
			{
				if( _nIsBtn_R == 1 ) 	{ _nIsBtn_U = 1; return "Img_DronArrow_U"; }
				else 					{ _nIsBtn_R = 1; return "Img_DronArrow_R"; }
			}
		}
		else if( _nIsBtn_U + _nIsBtn_L + _nIsBtn_R == 2 ) 
		{
			if( _nIsBtn_U == 0 )		{ _nIsBtn_U = 1; return "Img_DronArrow_U"; }
			else if( _nIsBtn_L == 0 ) 	{ _nIsBtn_L = 1; return "Img_DronArrow_L"; }
			else 						{ _nIsBtn_R = 1; return "Img_DronArrow_R"; }
		}
		
		// Reached only when all three arrows are already set, so a fourth arrow would repeat U.
		_nIsBtn_U = 1; return "Img_DronArrow_U";
	}

	/// <summary>
	/// Select 1 always gives a mic and 2 always gives a shake. Select 3 picks at random but
	/// switches to the other icon if the chosen one is already set, so two calls with 3 on a fresh
	/// brick give one of each. Any other value gives a mic.
	/// </summary>
	public string Random_MicShake( int p_Select )
	{
		int rRand = Random.Range(1, 3);
		
		if( p_Select == 1 )
		{
			_nIsMic = 1;
			return "Icon_Mic";
		}

		else if ( p_Select == 2 )
		{
			_nIsShake = 1;
			return "Img_Vibration";
		}

		else if( p_Select == 3 )
		{
			if( rRand == 1 )
			{
				if( _nIsMic == 1 ) 	{ _nIsShake = 1; return "Img_Vibration"; }
				else 				{ _nIsMic = 1; return "Icon_Mic"; }
			}
			
			else if( rRand == 2 )
			{
				if( _nIsShake == 1 ) 	{ _nIsMic = 1; return "Icon_Mic"; }
				else 					{ _nIsShake = 1; return "Img_Vibration"; }
			}
		}

		_nIsMic = 1; return "Icon_Mic";
	}
	
	void Update()
	{
		Update_Drop();
		
		Update_Success();
		
		Update_Fail();
	}
	
	void Update_Drop()
	{
		// The brick falls 3 units per second until y reaches _nBrickNum*27. It then snaps to that
		// exact slot, plays the landing sound once and becomes ready; for example, brick 2 rests
		// at y = 54.
		if( !_bIsReady )
		{
			if( this.transform.localPosition.y > _nBrickNum * 27.0f )
				this.transform.Translate(0, Time.deltaTime * -3.0f, 0 );
			
			if( this.transform.localPosition.y <= _nBrickNum * 27.0f )
			{
				this.transform.localPosition = new Vector3(0, _nBrickNum * 27.0f, 0 );
				_IOT_Hammer._aud_BrickDown.Play();
				_bIsReady = true;
			}
		}
	}
	
	void Update_Success()
	{
		// Slides left at 20 units per second. Once x is at or below -300, it calls Drop_Brick and
		// destroys itself.
		if( _bIsReady && _nComboSuccess == 1  )
		{
			if( this.transform.localPosition.x > -300.0f )
			{
				this.transform.Translate(Time.deltaTime * -20.0f, 0, 0 );
			}
			else
			{
				_IOT_Hammer.Drop_Brick();
				Destroy(this.gameObject);
			}
		}
	}
	
	void Update_Fail()
	{
		if( _bIsReady && _nComboSuccess == 2 )
		{
			if( this.transform.localPosition.x > -50 )
			{
				// Each frame covers deltaTime*10 of the remaining distance to x = -50. For
				// example, from x = 0 with deltaTime 0.02, the brick moves to x = -10.
				this.transform.localPosition = new Vector3(this.transform.localPosition.x - (50.0f + this.transform.localPosition.x ) * Time.deltaTime * 10.0f, this.transform.localPosition.y, 0 );
			}
			else
			{
				this.transform.localPosition = new Vector3(-50, this.transform.localPosition.y, 0 );
				// Setting 3 stops both the success and the fail handlers, so the brick stays where
				// it is.
				_nComboSuccess = 3;
			}
		}
	}
}
