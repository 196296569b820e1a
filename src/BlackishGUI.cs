using UnityEngine;

/// <summary>
/// An on/off switch: the label on the left, a 0..1 slider on the right, read as on above 0.5.
/// </summary>
public class BlackishGUI {

	public static float OnOffSwitchWithLabel ( Rect rect, float value, string label, GUIStyle sliderStyle, GUIStyle thumbStyle, GUIStyle labelStyle, float scaleFactor ){
		float labelWidth = 100 * scaleFactor;
		GUI.Label(new Rect(rect.x, rect.y, labelWidth, rect.height), label, labelStyle);
		value = GUI.HorizontalSlider(new Rect(rect.x + labelWidth, rect.y, rect.width - labelWidth, rect.height), value, 0f, 1f, sliderStyle, thumbStyle);
		if (value > 0.5f)
			return 1f;
		return 0f;
	}
}
