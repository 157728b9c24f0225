// Stand-in for the Everyplay SDK: the recording state (recording, paused, metadata), and the replays and sharing screens asked for
// (recorded and logged).
using System.Collections.Generic;

public static class Everyplay
{
	// Whether the device supports recording.
	public static bool supported = true;
	// Whether a finished recording exists, and the metadata of the current or last one.
	public static bool hasRecording;
	public static Dictionary<string, object> metadata = new Dictionary<string, object>();
	// What was shown: "play last recording" and "show <path>" lines.
	public static List<string> shown = new List<string>();
	static void Record(string e) { shown.Add(e); UnityEngine.Debug.Log("Everyplay " + e); }
	static bool recording, paused;

	public static bool IsSupported() { return supported; }
	public static bool IsRecording() { return recording; }
	public static bool IsPaused() { return paused; }

	public static void StartRecording()
	{
		recording = true;
		paused = false;
		metadata.Clear();
	}

	public static void StopRecording()
	{
		if (recording || paused)
			hasRecording = true;
		recording = paused = false;
	}

	public static void PauseRecording()
	{
		if (recording)
		{
			recording = false;
			paused = true;
		}
	}

	public static void ResumeRecording()
	{
		if (paused)
		{
			paused = false;
			recording = true;
		}
	}

	public static void SetMetadata(string key, object val) { metadata[key] = val; }

	public static void PlayLastRecording()
	{
		if (hasRecording)
			Record("play last recording");
	}

	public static void ShowWithPath(string path) { Record("show " + path); }
}
