// Part of the engine's stand-in (stubs/UnityEngine): time, screen, input, settings, logging, the
// application and its resources. Not Unity itself.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text;

namespace UnityEngine
{
	public static class Time
	{
		public static float timeScale { get { return Engine.timeScale; } set { Engine.timeScale = value; } }

		public static float realtimeSinceStartup { get { return (float)Engine.realtime; } }

		public static float timeSinceLevelLoad { get { return (float)(Engine.scaledTime - Engine.levelLoadTime); } }

		public static float deltaTime { get { return Engine.deltaTime; } }
	}

	public enum ScreenOrientation { Portrait, PortraitUpsideDown, LandscapeLeft, LandscapeRight }

	public static class Screen
	{
		public static int width { get { return Engine.ScreenWidth; } }

		public static int height { get { return Engine.ScreenHeight; } }

		public static ScreenOrientation orientation = ScreenOrientation.LandscapeLeft;
	}

	public enum DeviceOrientation { Unknown, Portrait, PortraitUpsideDown, LandscapeLeft, LandscapeRight, FaceUp, FaceDown }

	public enum TouchPhase { Began, Moved, Stationary, Ended }

	public struct Touch
	{
		public TouchPhase phase;
		public Vector2 position;
		public Vector2 deltaPosition;
	}

	public static class Input
	{
		internal static List<Touch> touchList = new List<Touch>();
		internal static HashSet<string> keysUp = new HashSet<string>();
		internal static HashSet<string> buttons = new HashSet<string>();

		public static DeviceOrientation deviceOrientation = DeviceOrientation.Unknown;

		public static Touch[] touches { get { return touchList.ToArray(); } }

		public static bool GetKeyUp(string name) { return keysUp.Contains(name); }

		public static bool GetButton(string name) { return buttons.Contains(name); }

		internal static void Clear()
		{
			touchList.Clear();
			keysUp.Clear();
			buttons.Clear();
		}
	}

	// Kept in one text file that the host names (Engine.PlayerPrefsFile): a line a key, "kind key value".
	public static class PlayerPrefs
	{
		static Dictionary<string, object> values = new Dictionary<string, object>();

		internal static void Read()
		{
			values.Clear();
			if (!File.Exists(Engine.PlayerPrefsFile))
				return;
			foreach (string line in File.ReadAllLines(Engine.PlayerPrefsFile))
			{
				string[] p = line.Split('\t');
				if (p.Length != 3)
					continue;
				string text = Unescape(p[2]);
				values[Unescape(p[1])] = p[0] == "int" ? int.Parse(text, CultureInfo.InvariantCulture) : p[0] == "float" ? float.Parse(text, CultureInfo.InvariantCulture) : (object)text;
			}
		}

		static void Write()
		{
			var file = new StringBuilder();
			foreach (var pair in values)
			{
				string kind = pair.Value is int ? "int" : pair.Value is float ? "float" : "string";
				string text = pair.Value is float f ? f.ToString("R", CultureInfo.InvariantCulture) : Convert.ToString(pair.Value, CultureInfo.InvariantCulture);
				file.Append(kind).Append('\t').Append(Escape(pair.Key)).Append('\t').Append(Escape(text)).Append('\n');
			}
			File.WriteAllText(Engine.PlayerPrefsFile, file.ToString());
		}

		static string Escape(string s) { return s.Replace("\\", "\\\\").Replace("\t", "\\t").Replace("\n", "\\n").Replace("\r", "\\r"); }

		static string Unescape(string s)
		{
			var text = new StringBuilder();
			for (int i = 0; i < s.Length; i++)
			{
				if (s[i] == '\\' && i + 1 < s.Length)
				{
					char c = s[++i];
					text.Append(c == 't' ? '\t' : c == 'n' ? '\n' : c == 'r' ? '\r' : c);
				}
				else
					text.Append(s[i]);
			}
			return text.ToString();
		}

		/// <summary>
		/// Rewrites the whole file on every change, unlike Unity, which writes player prefs to disk
		/// on PlayerPrefs.Save or when the application quits.
		/// </summary>
		static void Set(string key, object value)
		{
			values[key] = value;
			Write();
		}

		public static bool HasKey(string key) { return values.ContainsKey(key); }

		public static void DeleteKey(string key)
		{
			if (values.Remove(key))
				Write();
		}

		public static int GetInt(string key) { return values.TryGetValue(key, out object v) && v is int i ? i : 0; }

		public static float GetFloat(string key) { return values.TryGetValue(key, out object v) && v is float f ? f : 0; }

		public static string GetString(string key) { return values.TryGetValue(key, out object v) && v is string s ? s : ""; }

		public static void SetInt(string key, int value) { Set(key, value); }

		public static void SetFloat(string key, float value) { Set(key, value); }

		public static void SetString(string key, string value) { Set(key, value); }
	}

	public static class Debug
	{
		public static void Log(object message) { Engine.Write(Convert.ToString(message, CultureInfo.InvariantCulture)); }

		public static void LogWarning(object message) { Engine.Write("Warning: " + message); }

		/// <summary>
		/// The context object is ignored in this stub, while Unity uses it to point at that object
		/// in the editor.
		/// </summary>
		public static void LogWarning(object message, Object context) { LogWarning(message); }

		public static void LogError(object message) { Engine.Write("Error: " + message); }
	}

	public static class Random
	{
		static readonly System.Random random = new System.Random();

		public static float Range(float min, float max) { return min + (float)random.NextDouble() * (max - min); }
	}

	public enum RuntimePlatform { OSXEditor, OSXPlayer, WindowsPlayer, OSXWebPlayer, OSXDashboardPlayer, WindowsWebPlayer, WindowsEditor, IPhonePlayer, PS3, XBOX360, Android }

	public static class Application
	{
		/// <summary>
		/// Always IPhonePlayer in this stub, whatever the host runs on, while Unity reports the
		/// actual platform.
		/// </summary>
		public static RuntimePlatform platform { get { return RuntimePlatform.IPhonePlayer; } }

		public static bool isLoadingLevel { get { return false; } }

		/// <summary>
		/// Only logs the address, where Unity opens it with the system's browser or handler.
		/// </summary>
		public static void OpenURL(string url) { Engine.Write("open: " + url); }

		static Action Level(string name)
		{
			if (Engine.Levels.TryGetValue(name, out Action build))
				return build;
			Debug.LogError("No level registered under the name " + name);
			return () => { };
		}

		public static void LoadLevel(string name)
		{
			foreach (GameObject go in Engine.objects)
				Object.Destroy(go);
			Engine.DestroyQueued();
			Engine.levelLoadTime = Engine.scaledTime;
			Engine.BuildLevel(Level(name));
			foreach (GameObject go in Engine.objects.ToArray())
				go.SendMessage("OnLevelWasLoaded", null, SendMessageOptions.DontRequireReceiver);
		}

		public static void LoadLevelAdditive(string name) { Engine.BuildLevel(Level(name)); }

		public static AsyncOperation LoadLevelAdditiveAsync(string name)
		{
			// Builds the level at once, before returning, unlike Unity, where an asynchronous load
			// finishes over later frames.
			LoadLevelAdditive(name);
			return new AsyncOperation();
		}
	}

	public static class SystemInfo
	{
		/// <summary>
		/// Always false in this stub, where Unity reports what the device supports.
		/// </summary>
		public static bool supportsRenderTextures { get { return false; } }
	}

	public enum iPhoneGeneration { Unknown, iPhone4 }

	public static class iPhoneSettings
	{
		public static iPhoneGeneration generation { get { return iPhoneGeneration.Unknown; } }
	}

	public static class iPhoneKeyboard
	{
		public static bool autorotateToPortrait;
		public static bool autorotateToPortraitUpsideDown;
		public static bool autorotateToLandscapeLeft;
		public static bool autorotateToLandscapeRight;
	}

	public static class Resources
	{
		// The file under Engine.ResourcesFolder whose path without its extension is `path`: a PNG gives a
		// Texture2D, a .guiskin file a GUISkin whose styles are its lines.
		public static Object Load(string path, Type type)
		{
			string folder = Path.Combine(Engine.ResourcesFolder, Path.GetDirectoryName(path) ?? "");
			if (!Directory.Exists(folder))
				return null;
			foreach (string file in Directory.GetFiles(folder, Path.GetFileName(path) + ".*"))
			{
				string name = Path.GetFileNameWithoutExtension(file);
				if (file.EndsWith(".png", StringComparison.OrdinalIgnoreCase) && type.IsAssignableFrom(typeof(Texture2D)))
				{
					// A PNG yields an empty 1 by 1 texture carrying only the file name, while
					// Unity would load the image's pixels and size.
					return new Texture2D(1, 1) { name = name };
				}
				if (file.EndsWith(".guiskin", StringComparison.OrdinalIgnoreCase) && type.IsAssignableFrom(typeof(GUISkin)))
				{
					var skin = new GUISkin { name = name };
					foreach (string style in File.ReadAllLines(file))
						if (style.Trim() != "")
							skin.styles[style.Trim()] = new GUIStyle { name = style.Trim() };
					return skin;
				}
			}
			return null;
		}
	}

	public class Texture2D : Object
	{
		Color[] pixels;

		public Texture2D(int width, int height) { pixels = new Color[width * height]; }

		public Color[] GetPixels() { return (Color[])pixels.Clone(); }

		public void SetPixels(Color[] colors) { pixels = (Color[])colors.Clone(); }

		// Nothing to upload: there is no renderer.
		public void Apply() { }
	}

	public class AudioClip : Object { }

	public class GUISkin : Object
	{
		internal Dictionary<string, GUIStyle> styles = new Dictionary<string, GUIStyle>();

		public GUIStyle GetStyle(string styleName)
		{
			if (styles.TryGetValue(styleName, out GUIStyle style))
				return style;
			Debug.LogError("Unable to find style '" + styleName + "' in skin '" + name + "'");
			return GUIStyle.none;
		}
	}

	public class GUIStyle
	{
		public string name = "";

		public static GUIStyle none { get { return new GUIStyle(); } }
	}

	public class GUIContent
	{
		public static GUIContent none { get { return new GUIContent(); } }
	}
}
