// Stand-in for Unity's immediate-mode GUILayout: records the controls each OnGUI pass draws; the player presses buttons by text
// and types into text fields by their index.
using System.Collections.Generic;

namespace UnityEngine
{
	public class GUIStyle { }

	public sealed class GUILayoutOption
	{
		public readonly string kind;
		public readonly float value;

		internal GUILayoutOption(string kind, float value)
		{
			this.kind = kind;
			this.value = value;
		}
	}

	public static class GUILayout
	{
		static List<string> drawn = new List<string>();
		static int frame = -1;
		static readonly HashSet<string> pressed = new HashSet<string>();
		static readonly Dictionary<int, string> typed = new Dictionary<int, string>();

		// The controls ("Button: text", "Label: text", "TextField INDEX: text") drawn by the latest frame's OnGUI passes.
		public static IReadOnlyList<string> lastDrawn { get { return frame >= Time.frameCount - 1 ? drawn : new List<string>(); } }

		// Marks a button as pressed: the next Button with this text returns true, once.
		public static void Press(string text) { pressed.Add(text); }

		// Types a text into a text field: the next TextField drawn at this index (0 = a frame's first) returns it, once.
		public static void Type(int index, string text) { typed[index] = text; }

		// The latest frame's controls, started afresh on a frame's first control.
		static List<string> Drawn()
		{
			if (frame != Time.frameCount)
			{
				frame = Time.frameCount;
				drawn = new List<string>();
			}
			return drawn;
		}

		static void Record(string kind, string text) { Drawn().Add(kind + ": " + text); }

		public static bool Button(string text, params GUILayoutOption[] options) { return Button(text, null, options); }

		public static bool Button(string text, GUIStyle style, params GUILayoutOption[] options)
		{
			Record("Button", text);
			return pressed.Remove(text);
		}

		public static void Label(string text, params GUILayoutOption[] options) { Record("Label", text); }
		public static void Label(string text, GUIStyle style, params GUILayoutOption[] options) { Record("Label", text); }

		public static string TextField(string text, GUIStyle style, params GUILayoutOption[] options)
		{
			int index = Drawn().FindAll(c => c.StartsWith("TextField")).Count;
			string t;
			if (typed.Remove(index, out t))
				text = t;
			Record("TextField " + index, text);
			return text;
		}

		public static void Space(float pixels) { }
		public static void BeginHorizontal(params GUILayoutOption[] options) { }
		public static void EndHorizontal() { }
		public static void BeginVertical(params GUILayoutOption[] options) { }
		public static void EndVertical() { }
		public static GUILayoutOption Height(float height) { return new GUILayoutOption("Height", height); }
		public static GUILayoutOption MinWidth(float minWidth) { return new GUILayoutOption("MinWidth", minWidth); }
	}
}
