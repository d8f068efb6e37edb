using UnityEngine;

public static partial class Scene
{
	/// <summary>
	/// The monitor panel's LED buttons: main ring 0..11, left stick 0..2, right stick 0..2, each
	/// with its channel buttons inside its RGB group; the stick/motion label as the scene saves it.
	/// </summary>
	static partial void Tag_Board()
	{
		UI_IOT ui = Get<UI_IOT>();
		ui._lblJoystickUse.text = "MOTION";
		for (int i = 0; i < ui._scrEach_IOT_LED.Length; i++)
		{
			Each_IOT_LED led = ui._scrEach_IOT_LED[i];
			led._eIOT = i < 12 ? EIOT.MAIN : i < 15 ? EIOT.LEFT : EIOT.RIGHT;
			led._nLED_Number = i < 12 ? i : (i - 12) % 3;
			foreach (UISprite spr in new[] { led._sprR, led._sprG, led._sprB })
				spr.transform.parent = led._goGrpRGB.transform;
		}
	}
}
