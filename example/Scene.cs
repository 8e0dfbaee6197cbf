// The engine scene's part, in code: the objects that Tenis's public fields point at, and the player's commands.
using System;
using System.Linq;
using System.Reflection;
using UnityEngine;

public static class Scene {
	public static Tenis tenis;

	public static void Build(string preferencesFile, int width, int height) {
		Engine.Reset(preferencesFile);
		Screen.width = width;
		Screen.height = height;
		GameObject game = new GameObject("Tenis");
		game.AddComponent<AudioSource>();
		tenis = game.AddComponent<Tenis>();
		tenis.cam = new GameObject("Camera").AddComponent<Camera>();
		foreach (FieldInfo field in typeof(Tenis).GetFields(BindingFlags.DeclaredOnly | BindingFlags.Public | BindingFlags.Instance))
			if (field.FieldType == typeof(AudioClip))
				field.SetValue(tenis, new AudioClip { name = field.Name });
			else if (field.FieldType == typeof(GameObject)) {
				GameObject o = new GameObject(field.Name);
				o.AddComponent<Renderer>();
				field.SetValue(tenis, o);
			}
		Engine.Frame();
	}

	// tap X Y, key Escape|Menu or wait N, each with the frame after it; false for a line it does not understand.
	public static bool Do(string command) {
		string[] word = command.Split(' ', StringSplitOptions.RemoveEmptyEntries);
		float x, y;
		int n;
		KeyCode key;
		if (word.Length == 3 && word[0] == "tap" && float.TryParse(word[1], out x) && float.TryParse(word[2], out y)) {
			Input.mousePosition = new Vector3(x, y, 0);
			Input.held = true;
			Engine.Frame();
			Input.held = false;
			Engine.Frame();
		} else if (word.Length == 2 && word[0] == "key" && Enum.TryParse(word[1], out key) && key != KeyCode.None) {
			Input.key = key;
			Engine.Frame();
			Engine.Frame();
		} else if (word.Length == 2 && word[0] == "wait" && int.TryParse(word[1], out n) && n >= 0) {
			for (int i = 0; i < n && Engine.Frame(); i++) {
			}
		} else
			return false;
		return true;
	}

	// What OnGUI drew in the last frame, where the ball and the racket are, and what happened since the last call.
	public static string Show() {
		string text = string.Join("\n", GUI.shown) + "\n" + Where("ball", tenis.pilka) + "\n" + Where("racket", tenis.rakietka)
			+ string.Concat(Engine.events.Select(e => "\n> " + e));
		Engine.events.Clear();
		return text;
	}

	static string Where(string what, GameObject o) {
		Vector3 p = o.transform.position, s = tenis.cam.WorldToScreenPoint(p);
		return what + " " + p + " on screen at " + s.x.ToString("0") + " " + s.y.ToString("0") + (o.GetComponent<Renderer>().enabled ? "" : " (hidden)");
	}
}
