// Part of the engine's stand-in (stubs/UnityEngine): immediate-mode GUI with no renderer. Each call is
// recorded for the `show` command, and a typed `click`/`set` makes the named control react.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public static class GUI
	{
		public static GUISkin skin;
		public static Color color = Color.white;
		public static Color backgroundColor = Color.white;
		public static Color contentColor = Color.white;
		public static bool enabled = true;
		public static Matrix4x4 matrix = Matrix4x4.identity;

		internal static List<string> lastPass = new List<string>();
		static List<string> pass = new List<string>();
		static Dictionary<string, int> counts = new Dictionary<string, int>();
		static string pendingName, pendingValue;
		static int pendingIndex = -1;

		internal static void Clear()
		{
			lastPass.Clear();
			pass.Clear();
			pendingName = null;
		}

		// NAME[#N]: the Nth control of that name in the next pass; value null for a tap.
		internal static void Pending(string target, string value)
		{
			string[] p = target.Split('#');
			pendingName = p[0];
			pendingIndex = p.Length > 1 ? int.Parse(p[1]) : 0;
			pendingValue = value;
		}

		internal static void BeginPass()
		{
			pass.Clear();
			counts.Clear();
		}

		internal static void EndPass()
		{
			lastPass = new List<string>(pass);
			if (pendingName != null)
				Debug.LogWarning("no enabled control " + pendingName + "#" + pendingIndex + " to take the command");
			pendingName = null;
		}

		internal static void ResetState()
		{
			color = backgroundColor = contentColor = Color.white;
			enabled = true;
			matrix = Matrix4x4.identity;
		}

		static string Name(string kind, GUIStyle style, string text)
		{
			return !string.IsNullOrEmpty(style?.name) ? style.name : !string.IsNullOrWhiteSpace(text) ? text : kind;
		}

		// Tells whether the pending command is meant for this control; it reacts only while enabled.
		static bool Targeted(string name)
		{
			counts.TryGetValue(name, out int index);
			counts[name] = index + 1;
			bool target = pendingName == name && pendingIndex == index && enabled;
			if (target)
				pendingName = null;
			return target;
		}

		static void Show(string kind, string name, string text, string value, Rect rect)
		{
			Vector3 corner = matrix.MultiplyPoint3x4(new Vector3(rect.x, rect.y, 0));
			pass.Add(kind + " " + name + (text != null && text != name ? " \"" + text + "\"" : "") + (value == null ? "" : " = " + value)
				+ " at " + Engine.Format(corner.x) + "," + Engine.Format(corner.y) + " size " + Engine.Format(rect.width) + "x" + Engine.Format(rect.height)
				+ " alpha " + Engine.Format(color.a) + (enabled ? "" : " disabled"));
		}

		// Returns whether the pending command tapped it.
		static bool Draw(string kind, GUIStyle style, string text, Rect rect)
		{
			string name = Name(kind, style, text);
			bool tapped = Targeted(name);
			Show(kind, name, text, null, rect);
			return tapped;
		}

		/// <summary>
		/// The content is ignored, so the box is recorded under the plain name Box with no text.
		/// </summary>
		public static void Box(Rect position, GUIContent content) { Draw("Box", null, null, position); }

		public static void Box(Rect position, string text, GUIStyle style) { Draw("Box", style, text, position); }

		public static void Label(Rect position, string text) { Draw("Label", null, text, position); }

		public static void Label(Rect position, string text, GUIStyle style) { Draw("Label", style, text, position); }

		public static void DrawTexture(Rect position, Texture2D image)
		{
			if (!image)
				Debug.LogError("DrawTexture: the texture is null");
			Draw("DrawTexture", null, image ? image.name : null, position);
		}

		public static bool Button(Rect position, string text, GUIStyle style) { return Draw("Button", style, text, position); }

		public static bool Toggle(Rect position, bool value, string text)
		{
			string name = Name("Toggle", null, text);
			if (Targeted(name))
				value = pendingValue == null ? !value : pendingValue != "0";
			Show("Toggle", name, text, value ? "1" : "0", position);
			return value;
		}

		public static float HorizontalSlider(Rect position, float value, float leftValue, float rightValue)
		{
			return HorizontalSlider(position, value, leftValue, rightValue, null, null);
		}

		public static float HorizontalSlider(Rect position, float value, float leftValue, float rightValue, GUIStyle slider, GUIStyle thumb)
		{
			string name = Name("HorizontalSlider", slider, null);
			if (Targeted(name) && pendingValue != null)
				value = Math.Clamp(Engine.Number(pendingValue), Math.Min(leftValue, rightValue), Math.Max(leftValue, rightValue));
			Show("HorizontalSlider", name, null, Engine.Format(value), position);
			return value;
		}

		public static int Toolbar(Rect position, int selected, Texture2D[] images, GUIStyle style)
		{
			string names = string.Join(",", images.Select(t => t ? t.name : "null"));
			string name = Name("Toolbar", style, names);
			if (Targeted(name))
				selected = pendingValue == null ? (selected + 1) % images.Length : Math.Clamp(int.Parse(pendingValue), 0, images.Length - 1);
			Show("Toolbar", name, names, selected.ToString(), position);
			return selected;
		}

		/// <summary>
		/// Does nothing in this stub, while Unity records the name so that FocusControl can find
		/// the next control.
		/// </summary>
		public static void SetNextControlName(string name) { }

		/// <summary>
		/// Does nothing here, where Unity moves keyboard focus to the named control.
		/// </summary>
		public static void FocusControl(string name) { }
	}
}
