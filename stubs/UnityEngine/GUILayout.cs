// Stand-in for Unity's immediate-mode GUILayout: records the controls each OnGUI pass draws; the player presses buttons by text.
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

		// The controls ("Button: text", "Label: text", "TextField: text") drawn by the latest frame's OnGUI passes.
		public static IReadOnlyList<string> lastDrawn { get { return frame >= Time.frameCount - 1 ? drawn : new List<string>(); } }

		// Marks a button as pressed: the next Button with this text returns true, once.
		public static void Press(string text) { pressed.Add(text); }

		static void Record(string kind, string text)
		{
			if (frame != Time.frameCount)
			{
				frame = Time.frameCount;
				drawn = new List<string>();
			}
			drawn.Add(kind + ": " + text);
		}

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
			Record("TextField", text);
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
