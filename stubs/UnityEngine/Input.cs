// Stand-in for Unity's Input: touches, mouse and keys, set from outside (the player, tests) for the next frame.
using System.Collections.Generic;

namespace UnityEngine
{
	public enum TouchPhase { Began = 0, Moved = 1, Stationary = 2, Ended = 3, Canceled = 4 }

	public enum KeyCode { Escape = 27 }

	public struct Touch
	{
		public int fingerId { get; set; }
		public Vector2 position { get; set; }
		public Vector2 deltaPosition { get; set; }
		public TouchPhase phase { get; set; }
	}

	public static class Input
	{
		static readonly List<Touch> fingers = new List<Touch>();
		static readonly HashSet<KeyCode> keysDown = new HashSet<KeyCode>();
		static Vector3 mouse;

		public static Touch[] touches { get { return fingers.ToArray(); } }
		public static int touchCount { get { return fingers.Count; } }
		// Touches also act as the mouse (left button), as on a device.
		public static Vector3 mousePosition { get { return mouse; } }
		public static bool GetMouseButton(int button)
		{
			return button == 0 && fingers.Exists(f => f.phase != TouchPhase.Ended && f.phase != TouchPhase.Canceled);
		}
		public static bool GetKeyDown(KeyCode key) { return keysDown.Contains(key); }

		// Sets one finger: a new finger id adds a touch; the delta is taken from its last position. Ended touches go after one frame,
		// Began and Moved become Stationary.
		public static void SetTouch(int fingerId, Vector2 position, TouchPhase phase)
		{
			int i = fingers.FindIndex(f => f.fingerId == fingerId);
			Touch t = new Touch { fingerId = fingerId, position = position, phase = phase, deltaPosition = i < 0 ? Vector2.zero : position - fingers[i].position };
			if (i < 0) fingers.Add(t);
			else fingers[i] = t;
			if (fingers[0].fingerId == fingerId) mouse = position;
		}
		// Down for the next frame only.
		public static void SetKeyDown(KeyCode key) { keysDown.Add(key); }

		internal static void EndFrame()
		{
			keysDown.Clear();
			fingers.RemoveAll(f => f.phase == TouchPhase.Ended || f.phase == TouchPhase.Canceled);
			for (int i = 0; i < fingers.Count; i++)
				fingers[i] = new Touch { fingerId = fingers[i].fingerId, position = fingers[i].position, phase = TouchPhase.Stationary };
		}

		internal static void Reset()
		{
			fingers.Clear();
			keysDown.Clear();
			mouse = Vector3.zero;
		}
	}
}
