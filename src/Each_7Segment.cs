/*
 * Shows one digit on a seven-segment sprite.
 */
using UnityEngine;

public class Each_7Segment : MonoBehaviour 
{
	public UISprite _sprNumber;

	/// <summary>
	/// Values 0–9 select the matching digit sprite and 100 selects the clear sprite. Any other
	/// value, such as 10 or -1, falls back to the 0 sprite.
	/// </summary>
	public void SetNumber(int p_Num)
	{
		switch(p_Num)
		{
		case 0:		_sprNumber.spriteName = "Img_Seg_0";			break;
		case 1:		_sprNumber.spriteName = "Img_Seg_1";			break;
		case 2:		_sprNumber.spriteName = "Img_Seg_2";			break;
		case 3:		_sprNumber.spriteName = "Img_Seg_3";			break;
		case 4:		_sprNumber.spriteName = "Img_Seg_4";			break;
		case 5:		_sprNumber.spriteName = "Img_Seg_5";			break;
		case 6:		_sprNumber.spriteName = "Img_Seg_6";			break;
		case 7:		_sprNumber.spriteName = "Img_Seg_7";			break;
		case 8:		_sprNumber.spriteName = "Img_Seg_8";			break;
		case 9:		_sprNumber.spriteName = "Img_Seg_9";			break;
		case 100:	_sprNumber.spriteName = "Img_Clear";			break;
		default:	_sprNumber.spriteName = "Img_Seg_0";			break;
		}
	}
}
