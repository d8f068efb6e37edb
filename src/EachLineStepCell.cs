/*
 * One cell of a line-step program editor. Clicks toggle a check mark that is reported to
 * Simulation_Line, and cycle the cell's crossing shape and move. The state methods recolour the
 * cell and switch Simulation_Line's status objects, which all cells share. Every edit is ignored
 * while Simulation_Line._bIsStart is set, but the state methods do not check it. In NGUI, a touch
 * ID of -1 is the left mouse button and -2 is the right: left steps forward through each cycle and
 * right steps backward.
 */
using UnityEngine;

public class EachLineStepCell : MonoBehaviour 
{
	public Simulation_Line _Simulation_Line;
	public int _nCellNumber;

	public bool _bCheck;
	public UISprite	_sprCheck;

	public ECross _eCross;
	public UISprite _sprCross;

	public ELineMove _eLineMove;
	public UISprite _sprLineMove;

	public ECellState _eCellState;
	public UISprite _sprCellState;
	
	/// <summary>
	/// Flips the check and passes this cell's number and the new value to Select_Cell. It does not
	/// touch _sprCheck; only Check_OnOff_UI shows or hides it.
	/// </summary>
	public void Check_OnOff() 
	{
		if( _Simulation_Line._bIsStart )
			return;
	
		_bCheck = !_bCheck;
		_Simulation_Line.Select_Cell(_nCellNumber, _bCheck);
	}

	/// <summary>
	/// Sets the flag and the sprite without calling back into Simulation_Line.
	/// </summary>
	public void Check_OnOff_UI(bool p_OnOff)
	{
		_bCheck = p_OnOff;
		_sprCheck.enabled = p_OnOff;
	}

	public void ChangeCross()
	{
		if( _Simulation_Line._bIsStart )
			return;

		// A left click runs C4 → C3L → C3B → C3R → C3F → C2L → C2R → C2BR → C2BL and back to C4.
		// Each case writes the enum and the sprite together, so the two stay paired. Any touch ID
		// other than -1 or -2 changes nothing.
		if(UICamera.currentTouchID == -1)
		{
			switch(_eCross)
			{
			case ECross.C4:		
				_eCross = ECross.C3L;
				_sprCross.spriteName = "Icon_Cross3L";
				break;

			case ECross.C3L:		
				_eCross = ECross.C3B;
				_sprCross.spriteName = "Icon_Cross3B";
				break;

			case ECross.C3B:		
				_eCross = ECross.C3R;
				_sprCross.spriteName = "Icon_Cross3R";
				break;

			case ECross.C3R:		
				_eCross = ECross.C3F;
				_sprCross.spriteName = "Icon_Cross3F";
				break;

			case ECross.C3F:		
				_eCross = ECross.C2L;
				_sprCross.spriteName = "Icon_Cross2L";
				break;

			case ECross.C2L:		
				_eCross = ECross.C2R;
				_sprCross.spriteName = "Icon_Cross2R";
				break;

			case ECross.C2R:		
				_eCross = ECross.C2BR;
				_sprCross.spriteName = "Icon_Cross2BR";
				break;

			case ECross.C2BR:		
				_eCross = ECross.C2BL;
				_sprCross.spriteName = "Icon_Cross2BL";
				break;

			case ECross.C2BL:		
				_eCross = ECross.C4;
				_sprCross.spriteName = "Icon_Cross4";
				break;
			}
		}
		else if(UICamera.currentTouchID == -2)
		{
			switch(_eCross)
			{
			case ECross.C2BL:		
				_eCross = ECross.C2BR;
				_sprCross.spriteName = "Icon_Cross2BR";
				break;

			case ECross.C2BR:		
				_eCross = ECross.C2R;
				_sprCross.spriteName = "Icon_Cross2R";
				break;

			case ECross.C2R:		
				_eCross = ECross.C2L;
				_sprCross.spriteName = "Icon_Cross2L";
				break;

			case ECross.C2L:		
				_eCross = ECross.C3F;
				_sprCross.spriteName = "Icon_Cross3F";
				break;

			case ECross.C3F:		
				_eCross = ECross.C3R;
				_sprCross.spriteName = "Icon_Cross3R";
				break;

			case ECross.C3R:		
				_eCross = ECross.C3B;
				_sprCross.spriteName = "Icon_Cross3B";
				break;

			case ECross.C3B:		
				_eCross = ECross.C3L;
				_sprCross.spriteName = "Icon_Cross3L";
				break;

			case ECross.C3L:		
				_eCross = ECross.C4;
				_sprCross.spriteName = "Icon_Cross4";
				break;

			case ECross.C4:		
				_eCross = ECross.C2BL;
				_sprCross.spriteName = "Icon_Cross2BL";
				break;
			}
		}
	}

	public void ChangeLineMove()
	{
		if( _Simulation_Line._bIsStart )
			return;

		// A left click cycles FORWARD → LEFTTURN → RIGHTTURN → FORWARD; a right click walks the
		// ring the other way.
		if(UICamera.currentTouchID == -1)
		{
			switch(_eLineMove)
			{
			case ELineMove.FORWARD:	
				_eLineMove = ELineMove.LEFTTURN;
				_sprLineMove.spriteName = "Icon_TurnLeft";
				break;

			case ELineMove.LEFTTURN:	
				_eLineMove = ELineMove.RIGHTTURN;
				_sprLineMove.spriteName = "Icon_TurnRight";
				break;

			case ELineMove.RIGHTTURN:	
				_eLineMove = ELineMove.FORWARD;
				_sprLineMove.spriteName = "Icon_Straight";
				break;
			}
		}
		else if(UICamera.currentTouchID == -2)
		{
			switch(_eLineMove)
			{
			case ELineMove.RIGHTTURN:	
				_eLineMove = ELineMove.LEFTTURN;
				_sprLineMove.spriteName = "Icon_TurnLeft";
				break;
				
			case ELineMove.LEFTTURN:	
				_eLineMove = ELineMove.FORWARD;
				_sprLineMove.spriteName = "Icon_Straight";
				break;
				
			case ELineMove.FORWARD:	
				_eLineMove = ELineMove.RIGHTTURN;
				_sprLineMove.spriteName = "Icon_TurnRight";
				break;
			}
		}
	}

	/// <summary>
	/// The three status objects belong to Simulation_Line and are shared by every cell, so
	/// whichever cell's state method runs last decides which one is shown.
	/// </summary>
	public void ChangeState_Standby()
	{
		_eCellState = ECellState.STANDBY;
		_sprCellState.enabled = false;

		_Simulation_Line._goState_Working.SetActive(false);
		_Simulation_Line._goState_Error.SetActive(false);
		_Simulation_Line._goState_Finish.SetActive(false);
	}

	/// <summary>
	/// Shows the cell marker in green and shows only the Working status object.
	/// </summary>
	public void ChangeState_Working()
	{
		_eCellState = ECellState.WORKING;
		_sprCellState.enabled = true;
		_sprCellState.color = new Color(0.27f, 1.0f, 0.72f);
		
		_Simulation_Line._goState_Working.SetActive(true);
		_Simulation_Line._goState_Error.SetActive(false);
		_Simulation_Line._goState_Finish.SetActive(false);
	}

	/// <summary>
	/// Shows the cell marker in red and shows only the Error status object.
	/// </summary>
	public void ChangeState_Error()
	{
		_eCellState = ECellState.ERROR;
		_sprCellState.enabled = true;
		_sprCellState.color = new Color(0.98f, 0.35f, 0.5f);

		_Simulation_Line._goState_Working.SetActive(false);
		_Simulation_Line._goState_Error.SetActive(true);
		_Simulation_Line._goState_Finish.SetActive(false);
	}
}
