// Part of the engine's stand-in (stubs/UnityEngine): the host's side. It loads a scene, runs frames on a
// simulated clock, sends the Unity messages and takes typed commands in place of a player's taps.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Reflection;

namespace UnityEngine
{
	public static class Engine
	{
		public const float FrameTime = 0.02f;

		public static int ScreenWidth = 480;
		public static int ScreenHeight = 320;
		public static string PlayerPrefsFile = "PlayerPrefs.txt";
		public static string ResourcesFolder = Path.Combine(AppContext.BaseDirectory, "Resources");
		public static Dictionary<string, Action> Levels = new Dictionary<string, Action>();

		internal static List<GameObject> objects = new List<GameObject>();
		internal static List<MonoBehaviour> behaviours = new List<MonoBehaviour>();
		internal static List<Coroutine> coroutines = new List<Coroutine>();
		internal static List<Object> destroyQueue = new List<Object>();
		internal static bool loading;
		internal static double realtime, scaledTime, levelLoadTime, fixedTimeOwed;
		internal static float timeScale = 1, deltaTime;

		public static void Reset()
		{
			objects.Clear();
			behaviours.Clear();
			coroutines.Clear();
			destroyQueue.Clear();
			Levels.Clear();
			Physics.contacts.Clear();
			realtime = scaledTime = levelLoadTime = fixedTimeOwed = 0;
			timeScale = 1;
			deltaTime = 0;
			ScreenWidth = 480;
			ScreenHeight = 320;
			Screen.orientation = ScreenOrientation.LandscapeLeft;
			Input.Clear();
			Input.deviceOrientation = DeviceOrientation.Unknown;
			GUI.Clear();
		}

		public static void Load(Action build)
		{
			PlayerPrefs.Read();
			BuildLevel(build);
		}

		internal static void BuildLevel(Action build)
		{
			int first = behaviours.Count;
			loading = true;
			try { build(); }
			finally { loading = false; }
			foreach (MonoBehaviour mb in behaviours.GetRange(first, behaviours.Count - first))
				if (mb.gameObject.live && !mb.awoken)
					Wake(mb);
		}

		internal static void Wake(MonoBehaviour mb)
		{
			mb.awoken = true;
			Invoke(mb, "Awake");
			Invoke(mb, "Main");
		}

		static bool Live(MonoBehaviour mb) { return mb.awoken && !mb.destroyed && mb.gameObject.live; }

		static void SendToAll(string message)
		{
			foreach (MonoBehaviour mb in behaviours.ToArray())
				if (Live(mb) && mb.started)
					Invoke(mb, message);
		}

		public static void Frame()
		{
			// The clock advances by exactly 0.02 seconds a frame regardless of wall time, where
			// Unity's frame times follow real elapsed time.
			realtime += FrameTime;
			deltaTime = FrameTime * timeScale;
			scaledTime += deltaTime;
			foreach (MonoBehaviour mb in behaviours.ToArray())
				if (Live(mb) && !mb.started)
				{
					mb.started = true;
					Invoke(mb, "Start");
				}
			fixedTimeOwed += deltaTime;
			float frameDelta = deltaTime;
			while (fixedTimeOwed >= FrameTime - 1e-6)
			{
				fixedTimeOwed -= FrameTime;
				deltaTime = FrameTime;
				SendToAll("FixedUpdate");
				Physics.Step(FrameTime);
			}
			deltaTime = frameDelta;
			SendToAll("Update");
			RunCoroutines(false);
			GUI.BeginPass();
			// OnGUI runs once per behaviour per frame here, while Unity calls it several times a
			// frame, once for each GUI event such as layout and repaint.
			foreach (MonoBehaviour mb in behaviours.ToArray())
				if (Live(mb) && mb.started)
				{
					GUI.ResetState();
					Invoke(mb, "OnGUI");
				}
			GUI.EndPass();
			RunCoroutines(true);
			DestroyQueued();
			// Touches, key-ups and buttons last one frame only. In Unity, a held button or resting
			// finger keeps reporting on following frames until released.
			Input.Clear();
		}

		// Objects destroyed since the last call leave the scene.
		internal static void DestroyQueued()
		{
			foreach (Object o in destroyQueue.ToArray())
			{
				o.destroyed = true;
				if (o is GameObject go)
				{
					objects.Remove(go);
					foreach (Component c in go.components)
						c.destroyed = true;
				}
			}
			destroyQueue.Clear();
			behaviours.RemoveAll(mb => mb.destroyed);
		}

		// Applies one typed command (see the README), then runs one frame.
		public static void Command(string line)
		{
			string[] p = line.Split(new[] { ' ', '\t' }, StringSplitOptions.RemoveEmptyEntries);
			if (p.Length == 0)
				return;
			try
			{
				switch (p[0])
				{
					case "click": GUI.Pending(p[1], null); break;
					case "set": GUI.Pending(p[1], p[2]); break;
					case "touch":
						Input.touchList.Add(new Touch
						{
							phase = (TouchPhase)Enum.Parse(typeof(TouchPhase), p[1], true),
							position = new Vector2(Number(p[2]), Number(p[3])),
							deltaPosition = p.Length > 5 ? new Vector2(Number(p[4]), Number(p[5])) : new Vector2(0, 0)
						});
						break;
					case "key": Input.keysUp.Add(p[1]); break;
					case "button": Input.buttons.Add(p[1]); break;
					case "orient": Input.deviceOrientation = (DeviceOrientation)Enum.Parse(typeof(DeviceOrientation), p[1], true); break;
					case "move":
						GameObject target = GameObject.FindWithTag(p[1]);
						if (!target)
						{
							Debug.LogError("move: no object tagged " + p[1]);
							return;
						}
						target.transform.position = new Vector3(Number(p[2]), Number(p[3]), Number(p[4]));
						if (target.rigidbody)
						{
							target.rigidbody.velocity = Vector3.zero;
							target.rigidbody.angularVelocity = Vector3.zero;
						}
						break;
					case "wait":
						for (int n = (int)Math.Round(Number(p[1]) / FrameTime); n > 0; n--)
							Frame();
						return;
					case "show":
						foreach (string drawn in GUI.lastPass)
							Write(drawn);
						return;
					case "quit":
						return;
					default:
						Debug.LogError("unknown command: " + line);
						return;
				}
			}
			catch (Exception e) when (e is IndexOutOfRangeException || e is FormatException || e is ArgumentException)
			{
				Debug.LogError("bad command: " + line);
				return;
			}
			Frame();
		}

		// Reads commands a line at a time until quit or the end of input, then ends the application.
		public static void Console(TextReader input)
		{
			string line;
			while ((line = input.ReadLine()) != null && line.Trim() != "quit")
				Command(line);
			SendToAll("OnApplicationQuit");
		}

		internal static float Number(string text) { return float.Parse(text, CultureInfo.InvariantCulture); }

		internal static string Format(float value) { return Math.Round(value, 2).ToString(CultureInfo.InvariantCulture); }

		internal static void Write(string line) { System.Console.Out.WriteLine(line); }

		// Messages: methods found by name, public or not; one that returns IEnumerator runs as a coroutine.
		static readonly Dictionary<(Type, string), MethodInfo[]> methodCache = new Dictionary<(Type, string), MethodInfo[]>();

		static MethodInfo[] Methods(Type type, string name)
		{
			if (!methodCache.TryGetValue((type, name), out MethodInfo[] found))
			{
				var list = new List<MethodInfo>();
				for (Type t = type; t != typeof(MonoBehaviour); t = t.BaseType)
					foreach (MethodInfo m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
						if (m.Name == name && list.TrueForAll(known => known.GetBaseDefinition() != m.GetBaseDefinition()))
							list.Add(m);
				methodCache[(type, name)] = found = list.ToArray();
			}
			return found;
		}

		static MethodInfo Fit(MonoBehaviour mb, string name, bool hasValue, object value)
		{
			MethodInfo none = null;
			foreach (MethodInfo m in Methods(mb.GetType(), name))
			{
				ParameterInfo[] ps = m.GetParameters();
				if (ps.Length == 0)
					none = m;
				else if (hasValue && ps.Length == 1 && (value == null ? !ps[0].ParameterType.IsValueType : ps[0].ParameterType.IsInstanceOfType(value)))
					return m;
			}
			return none;
		}

		internal static bool Invoke(MonoBehaviour mb, string name, bool hasValue = false, object value = null)
		{
			MethodInfo m = Fit(mb, name, hasValue, value);
			if (m == null)
				return false;
			try
			{
				object result = m.Invoke(mb, m.GetParameters().Length == 0 ? null : new[] { value });
				if (result is IEnumerator routine)
					StartCoroutine(mb, routine);
			}
			catch (TargetInvocationException e)
			{
				Debug.LogError(e.InnerException);
			}
			return true;
		}

		internal static void Send(GameObject go, string name, bool hasValue, object value, SendMessageOptions options)
		{
			bool received = false;
			foreach (Component c in go.components.ToArray())
				if (c is MonoBehaviour mb && !mb.destroyed && go.live)
					received |= Invoke(mb, name, hasValue, value);
			if (!received && options == SendMessageOptions.RequireReceiver)
				Debug.LogError("SendMessage " + name + " has no receiver!");
		}

		// Coroutines: run now to the first yield, then resumed once a frame when what they wait on is done.
		internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine)
		{
			var c = new Coroutine { owner = owner, routine = routine };
			Step(c);
			if (!c.done)
				coroutines.Add(c);
			return c;
		}

		static void Step(Coroutine c)
		{
			try
			{
				if (!c.routine.MoveNext())
				{
					c.done = true;
					return;
				}
			}
			catch (Exception e)
			{
				c.done = true;
				Debug.LogError(e);
				return;
			}
			c.waitingOn = c.routine.Current;
			if (c.waitingOn is WaitForSeconds w)
				c.resumeAt = scaledTime + w.seconds - 1e-6;
		}

		static void RunCoroutines(bool endOfFrame)
		{
			foreach (Coroutine c in coroutines.ToArray())
			{
				if (c.done)
					continue;
				if (c.owner.destroyed || c.owner.gameObject.destroyed)
				{
					c.done = true;
					continue;
				}
				if ((c.waitingOn is WaitForEndOfFrame) != endOfFrame)
					continue;
				if (c.waitingOn is Coroutine inner && !inner.done)
					continue;
				if (c.waitingOn is WaitForSeconds && scaledTime < c.resumeAt)
					continue;
				Step(c);
			}
			coroutines.RemoveAll(c => c.done);
		}
	}
}
