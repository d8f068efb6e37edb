/*
 * Forwards a click on this object to its linked cell, doing nothing when no cell is linked.
 */
using UnityEngine;

public class Each_CubeSlash : MonoBehaviour 
{
	public Transform _trHead;
	public Transform _trBody;

	public Each_BGCell _Each_BGCell;

	//칸나누기에 사용하는 클릭을 위한 스크립트.
	public void Click_Obj()
	{
		if(_Each_BGCell != null)
		{
			_Each_BGCell.ClickBG_EachCell();
		}
	}
}
