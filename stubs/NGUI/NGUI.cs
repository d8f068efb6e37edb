// Stand-in for the NGUI asset's widgets: they keep the values set on them and draw nothing. The
// player's show command prints labels' text and sprites' name, fill and enabled state.
using System.Collections.Generic;
using UnityEngine;

public class UIWidget : MonoBehaviour
{
	public Color color { get; set; } = Color.white;
	public float alpha
	{
		get => color.a;
		set { Color c = color; c.a = value; color = c; }
	}
}

public class UILabel : UIWidget
{
	public string text { get; set; } = "";
}

public class UISprite : UIWidget
{
	float _fillAmount = 1f;
	public string spriteName { get; set; } = "";
	/// <summary>Clamped to 0..1.</summary>
	public float fillAmount { get => _fillAmount; set => _fillAmount = Mathf.Clamp01(value); }
}

public class UITexture : UIWidget
{
	public Rect uvRect { get; set; } = new Rect(0, 0, 1, 1);
}

public class UISlider : MonoBehaviour
{
	float _value;
	/// <summary>Clamped to 0..1.</summary>
	public float value { get => _value; set => _value = Mathf.Clamp01(value); }
}

public class UIPopupList : MonoBehaviour
{
	public List<string> items = new List<string>();
	public string value { get; set; } = "";
}

public class UICamera : MonoBehaviour
{
	/// <summary>-1 while a left click is dispatched, -2 for a right click.</summary>
	public static int currentTouchID = -1;
}
