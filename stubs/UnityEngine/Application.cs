// Stand-in for Unity's Application: platform and language, level loading, quitting, log callback, screenshots and data paths.
using System;
using System.Collections.Generic;
using System.IO;

namespace UnityEngine
{
	public enum RuntimePlatform { OSXEditor = 0, WindowsEditor = 7, IPhonePlayer = 8, Android = 11, WP8Player = 21 }

	public enum SystemLanguage { English = 10, French = 14, German = 15 }

	public enum NetworkReachability { NotReachable = 0, ReachableViaLocalAreaNetwork = 2 }

	public enum LogType { Error = 0, Warning = 2, Log = 3, Exception = 4 }

	public static class Application
	{
		public delegate void LogCallback(string condition, string stackTrace, LogType type);

		internal static LogCallback logCallback;
		static string data;

		public static RuntimePlatform platform { get; set; }
		public static SystemLanguage systemLanguage { get; set; }
		public static NetworkReachability internetReachability { get; set; }
		public static bool isPlaying { get { return true; } }
		public static int loadedLevel { get; internal set; }
		public static string loadedLevelName { get; internal set; }
		// Set when the game calls Quit; the player reads it.
		public static bool quitRequested { get; internal set; }

		// Scene names by build index (set by the player) and the scene loader called with a name by LoadLevel.
		public static List<string> levelNames = new List<string>();
		public static Action<string> sceneLoader;

		// The project's Assets folder: found by walking up from the current folder, then from the program's folder.
		public static string dataPath
		{
			get { return data ?? (data = FindAssets(Directory.GetCurrentDirectory()) ?? FindAssets(AppContext.BaseDirectory) ?? "Assets"); }
			set { data = value; }
		}
		static string FindAssets(string dir)
		{
			for (DirectoryInfo d = new DirectoryInfo(dir); d != null; d = d.Parent)
				if (Directory.Exists(Path.Combine(d.FullName, "Assets"))) return Path.Combine(d.FullName, "Assets");
			return null;
		}
		public static string persistentDataPath { get; set; } = Path.Combine(Path.GetTempPath(), "unity-persistent");

		static Application() { Reset(); }
		internal static void Reset()
		{
			platform = RuntimePlatform.Android;
			systemLanguage = SystemLanguage.English;
			internetReachability = NetworkReachability.ReachableViaLocalAreaNetwork;
			loadedLevel = 0;
			loadedLevelName = "";
			quitRequested = false;
			logCallback = null;
		}

		// The level is loaded at the end of the frame, as Unity does.
		public static void LoadLevel(int index) { EngineLoop.pendingLevel = levelNames[index]; }
		public static void LoadLevel(string name) { EngineLoop.pendingLevel = name; }
		public static void Quit() { quitRequested = true; }
		public static void OpenURL(string url) { Debug.Log("OpenURL: " + url); }
		// One handler at a time, as in Unity 4; null removes it.
		public static void RegisterLogCallback(LogCallback handler) { logCallback = handler; }

		// Writes a placeholder file where the screenshot would go.
		public static void CaptureScreenshot(string filename)
		{
			string path = Path.Combine(persistentDataPath, filename);
			Directory.CreateDirectory(Path.GetDirectoryName(path));
			File.WriteAllText(path, "screenshot " + Screen.width + "x" + Screen.height + "\n");
		}
	}
}
