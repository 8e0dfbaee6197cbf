// Stand-in for the Unity engine's immediate-mode GUI: what OnGUI draws in a frame is recorded for the host to show,
// and a button takes the release of the press inside its rectangle, so the buttons drawn after it no longer see it.
using System.Collections.Generic;

namespace UnityEngine {
	public struct Rect {
		public float x, y, width, height;
		public Rect(float x, float y, float width, float height) { this.x = x; this.y = y; this.width = width; this.height = height; }
	}

	public enum TextAnchor { UpperCenter, MiddleLeft, MiddleCenter, MiddleRight, LowerCenter }

	public class GUIStyle {
		public int fontSize;
		public TextAnchor alignment;
	}

	public class GUISkin {
		public GUIStyle label = new GUIStyle(), button = new GUIStyle { alignment = TextAnchor.MiddleCenter };
	}

	public static class GUI {
		public static Color color = Color.white;
		public static GUISkin skin = new GUISkin();
		// Each entry: the text (a texture by its name), its rectangle from the top-left corner, alignment, and colour if not white.
		public static List<string> shown = new List<string>();
		internal static bool click;

		public static void Label(Rect position, string text) { Show(position, text, skin.label); }
		public static void DrawTexture(Rect position, Texture2D image) {
		}
		public static bool Button(Rect position, string text) { return Button(position, text, skin.button); }
		public static bool Button(Rect position, Texture2D image, GUIStyle style) { return Button(position, "[" + image?.name + "]", style); }
		public static bool Button(Rect position, string text, GUIStyle style) {
			Show(position, text, style);
			float x = Input.mousePosition.x, y = Screen.height - Input.mousePosition.y;
			if (!click || x < position.x || x >= position.x + position.width || y < position.y || y >= position.y + position.height)
				return false;
			click = false;
			return true;
		}
		static void Show(Rect r, string text, GUIStyle style) {
			shown.Add(text.Replace("\n", " / ") + "  [" + r.x.ToString("0") + "," + r.y.ToString("0") + " " + r.width.ToString("0") + "x" + r.height.ToString("0")
				+ " " + style.alignment + (color.Equals(Color.white) ? "" : " " + color) + "]");
		}
	}
}
