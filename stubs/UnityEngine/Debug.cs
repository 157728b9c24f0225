// Stand-in for Unity's Debug: log lines go to standard output and to the registered log callback.
using System;
using System.Diagnostics;

namespace UnityEngine
{
	public static class Debug
	{
		static bool inCallback;

		public static void Log(object message) { Write(LogType.Log, message); }
		public static void LogWarning(object message) { Write(LogType.Warning, message); }
		public static void LogError(object message) { Write(LogType.Error, message); }
		public static void LogException(Exception exception) { Write(LogType.Exception, exception); }
		/// <summary>
		/// These draw nothing here; in Unity they draw lines in the Scene view.
		/// </summary>
		public static void DrawLine(Vector3 start, Vector3 end, Color color) { }
		public static void DrawRay(Vector3 start, Vector3 dir, Color color) { }

		static void Write(LogType type, object message)
		{
			Exception e = message as Exception;
			string text = message == null ? "Null" : e != null ? e.GetType().Name + ": " + e.Message : message.ToString();
			string stack = e != null ? e.StackTrace ?? "" : null;
			Console.Out.WriteLine((type == LogType.Log ? "[Log] " : "[" + type + "] ") + text + (e != null ? "\n" + stack : ""));
			Application.LogCallback cb = Application.logCallback;
			if (cb == null || inCallback) return;
			inCallback = true;
			try { cb(text, stack ?? new StackTrace(2, false).ToString(), type); }
			finally { inCallback = false; }
		}
	}
}
