// Stand-in for the Unity engine's player loop and its static services (time, input, screen, application, preferences).
// A host calls Engine.Reset, builds its scene, sets Input and calls Engine.Frame once a frame.
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;

namespace UnityEngine {
	public static class Engine {
		const float frameTime = 1 / 60f;
		public static List<string> events = new List<string>();
		internal static List<MonoBehaviour> behaviours = new List<MonoBehaviour>();
		static List<(IEnumerator routine, float time, int frame)> coroutines = new List<(IEnumerator, float, int)>();
		static float fixedTime;
		static bool started, held;

		public static void Reset(string preferencesFile) {
			events.Clear();
			behaviours.Clear();
			coroutines.Clear();
			Time.time = fixedTime = 0;
			Time.frameCount = 0;
			Time.fixedDeltaTime = 0.02f;
			started = held = Application.quit = false;
			Input.held = false;
			Input.key = KeyCode.None;
			Application.internetReachability = NetworkReachability.ReachableViaLocalAreaNetwork;
			GUI.skin = new GUISkin();
			GUI.color = Color.white;
			PlayerPrefs.Open(preferencesFile);
		}

		// One frame: FixedUpdate for each fixed step of elapsed time, then the released press as an event to OnGUI,
		// Update, the coroutines, and OnGUI again to draw. False once the application has quit.
		public static bool Frame() {
			if (!started) {
				Call("Awake");
				Call("Start");
				started = true;
			}
			Time.frameCount++;
			Time.time += frameTime;
			while (fixedTime + Time.fixedDeltaTime <= Time.time) {
				fixedTime += Time.fixedDeltaTime;
				Call("FixedUpdate");
			}
			Input.released = held && !Input.held;
			held = Input.held;
			if (Input.released) {
				GUI.click = true;
				Call("OnGUI");
				GUI.click = false;
			}
			Call("Update");
			foreach (var c in coroutines.ToArray())
				if (Time.frameCount >= c.frame && Time.time >= c.time) {
					coroutines.Remove(c);
					Step(c.routine);
				}
			GUI.shown.Clear();
			Call("OnGUI");
			Input.key = KeyCode.None;
			return !Application.quit;
		}

		internal static void Step(IEnumerator routine) {
			if (routine.MoveNext())
				coroutines.Add((routine, Time.time + (routine.Current is WaitForSeconds ? ((WaitForSeconds)routine.Current).seconds : 0), Time.frameCount + 1));
		}

		static void Call(string method) {
			foreach (MonoBehaviour b in behaviours.ToArray()) {
				MethodInfo m = b.GetType().GetMethod(method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
				try {
					m?.Invoke(b, null);
				} catch (TargetInvocationException e) {
					System.Runtime.ExceptionServices.ExceptionDispatchInfo.Throw(e.InnerException);
				}
			}
		}
	}

	public static class Time {
		public static float time, fixedDeltaTime = 0.02f;
		public static int frameCount;
	}

	public static class Screen {
		public static int width = 800, height = 480;
	}

	public enum KeyCode { None, Escape, Menu }

	// Set by the host: held while the finger is down, key for the one frame in which it is pressed.
	public static class Input {
		public static Vector3 mousePosition;
		public static bool held;
		public static KeyCode key;
		internal static bool released;
		public static bool GetMouseButton(int button) { return held; }
		public static bool GetMouseButtonUp(int button) { return released; }
		public static bool GetKeyDown(KeyCode code) { return key == code; }
	}

	public enum NetworkReachability { NotReachable, ReachableViaLocalAreaNetwork }

	public static class Application {
		public static NetworkReachability internetReachability;
		internal static bool quit;
		public static void Quit() {
			quit = true;
			Engine.events.Add("quit");
		}
		public static void OpenURL(string url) {
			Engine.events.Add("open " + url);
		}
	}

	// Kept in a file, one "key=value" a line, so that they survive a restart.
	public static class PlayerPrefs {
		static string file;
		static Dictionary<string, string> values;
		internal static void Open(string path) {
			file = path;
			values = File.Exists(path) ? File.ReadAllLines(path).Select(l => l.Split('=')).ToDictionary(p => p[0], p => p[1]) : new Dictionary<string, string>();
		}
		public static int GetInt(string key, int defaultValue) {
			int i;
			return values.ContainsKey(key) && int.TryParse(values[key], out i) ? i : defaultValue;
		}
		public static float GetFloat(string key, float defaultValue) {
			float f;
			return values.ContainsKey(key) && float.TryParse(values[key], out f) ? f : defaultValue;
		}
		public static void SetInt(string key, int value) { Set(key, value.ToString()); }
		public static void SetFloat(string key, float value) { Set(key, value.ToString("R")); }
		static void Set(string key, string value) {
			values[key] = value;
			File.WriteAllLines(file, values.Select(p => p.Key + "=" + p.Value));
		}
	}
}
