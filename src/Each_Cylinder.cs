/*
 * Passes a click on to the linked cell when one is set.
 */
using UnityEngine;

public class Each_Cylinder : MonoBehaviour 
{
	public Each_BGCell _Each_BGCell;

	//칸 나누기에 사용하는 클릭스크립트
	public void Click_Obj()
	{
		if(_Each_BGCell != null)
		{
			_Each_BGCell.ClickBG_EachCell();
		}
	}
}
