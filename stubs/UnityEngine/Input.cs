// Stand-in for the Unity engine, which is not rebuilt here: keyboard and mouse input, which the host
// sets, and the immediate-mode GUI, headless: each call is recorded for the host to show.
using System.Collections.Generic;

namespace UnityEngine
{
	public enum KeyCode { A, C, D, L, S, W, Space, LeftControl }

	public static class Input
	{
		static readonly HashSet<KeyCode> held = new HashSet<KeyCode>(), down = new HashSet<KeyCode>(), up = new HashSet<KeyCode>();
		static readonly Dictionary<string, float> axes = new Dictionary<string, float>();
		static bool mouseHeld;

		// Pixels from the bottom left.
		public static Vector3 mousePosition;
		// The text typed in this frame; '\b' is a backspace.
		public static string inputString = string.Empty;
		internal static bool clicked;

		public static bool GetKey(KeyCode key) { return held.Contains(key); }
		public static bool GetKeyDown(KeyCode key) { return down.Contains(key); }
		public static bool GetKeyUp(KeyCode key) { return up.Contains(key); }

		public static bool GetButton(string name)
		{
			if(name == "Fire1")
				return mouseHeld || GetKey(KeyCode.LeftControl);
			return name == "Jump" && GetKey(KeyCode.Space);
		}

		public static float GetAxis(string name)
		{
			float value;
			return axes.TryGetValue(name, out value) ? value : 0;
		}

		// The host's side.
		public static void Press(KeyCode key)
		{
			if(held.Add(key))
				down.Add(key);
		}

		public static void Release(KeyCode key)
		{
			if(held.Remove(key))
				up.Add(key);
		}

		public static void SetAxis(string name, float value) { axes[name] = value; }

		public static void SetMouseButton(bool pressed)
		{
			clicked |= pressed && !mouseHeld;
			mouseHeld = pressed;
		}

		internal static void EndFrame()
		{
			down.Clear();
			up.Clear();
			clicked = false;
			inputString = string.Empty;
		}
	}

	public static class GUI
	{
		public struct Drawn
		{
			public string kind, text;
			public Rect rect;
		}

		// What the last OnGUI pass drew.
		public static List<Drawn> drawn = new List<Drawn>();
		static bool clickUsed, hasFocus;
		static Rect focus;

		internal static void Begin()
		{
			drawn = new List<Drawn>();
			clickUsed = false;
		}

		internal static void Reset() { hasFocus = false; }

		static void Record(string kind, Rect rect, string text) { drawn.Add(new Drawn { kind = kind, rect = rect, text = text }); }

		// The first control under a click takes it.
		static bool Clicked(Rect rect)
		{
			if(!Input.clicked || clickUsed || !rect.Contains(new Vector2(Input.mousePosition.x, Screen.height - Input.mousePosition.y)))
				return false;
			clickUsed = true;
			return true;
		}

		public static bool Button(Rect position, string text, GUIStyle style)
		{
			Record("button", position, text);
			return Clicked(position);
		}

		public static void Box(Rect position, string text) { Record("box", position, text); }
		public static void Box(Rect position, string text, GUIStyle style) { Box(position, text); }
		public static void Label(Rect position, string text) { Record("label", position, text); }
		public static void DrawTexture(Rect position, Texture image) { Record("texture", position, image == null ? "none" : image.name); }

		// A click gives the field the focus; the text typed in that frame goes into the focused field.
		public static string TextField(Rect position, string text, int maxLength, GUIStyle style)
		{
			if(Clicked(position))
			{
				hasFocus = true;
				focus = position;
			}
			if(hasFocus && focus.Equals(position))
				foreach(char c in Input.inputString)
				{
					if(c == '\b')
						text = text.Length > 0 ? text.Substring(0, text.Length - 1) : text;
					else if(text.Length < maxLength)
						text += c;
				}
			Record("field", position, text);
			return text;
		}
	}
}
