using System;
using System.Collections.Generic;
using System.Text;
using UnityEngine;

/// <summary>
/// Named timers in milliseconds, kept across scenes. A timer runs from its start time to its end time,
/// upward or downward, and is advanced with game time: by hand with addFixedDeltaTime, or every frame
/// when addOnUpdate is set. Persistent timers keep their time in PlayerPrefs "timers" through saveTimers.
/// </summary>
public static class TimerManager
{
	public class TimeData
	{
		public string name;
		public int startTime;
		public int endTime;
		public int time;
		public bool activated = true;
		public bool persistent;
		public bool addOnUpdate;
		float restMs;
		public Action timerFinishedEvent;
		// Filled by calculateFormattedTime: the time as "m:ss".
		public string formattedTime;

		public float progress
		{
			get
			{
				// A timer without length never finishes.
				if (endTime == startTime)
					return 0f;
				return Mathf.Clamp((float)(time - startTime) / (endTime - startTime), 0f, 1f);
			}
		}

		/// <summary>
		/// Moves the time toward the end, stopping there; the finished event fires when it gets there.
		/// </summary>
		public void advance(float seconds)
		{
			if (!activated || endTime == startTime || progress >= 1f)
				return;
			// Whole milliseconds are counted and the fraction carried, so a 1/30 s frame loses no time.
			float ms = seconds * 1000f + restMs;
			restMs = ms - (int)ms;
			time += Math.Sign(endTime - startTime) * (int)ms;
			if (progress >= 1f)
			{
				time = endTime;
				if (timerFinishedEvent != null)
					timerFinishedEvent();
			}
		}
	}

	// Advances the addOnUpdate timers once per frame.
	class Ticker : MonoBehaviour
	{
		void Update()
		{
			foreach (TimeData timer in new List<TimeData>(timers.Values))
			{
				if (timer.addOnUpdate)
					timer.advance(Time.deltaTime);
			}
		}
	}

	static Dictionary<string, TimeData> timers = new Dictionary<string, TimeData>();
	static Ticker ticker;

	/// <summary>
	/// Makes (or remakes) a running timer from startTime to endTime seconds. A persistent timer takes
	/// back its saved time and state.
	/// </summary>
	public static TimeData createTimer(string name, float startTime, float endTime, bool persistent = false)
	{
		if (ticker == null)
		{
			GameObject tickerObject = new GameObject("TimerManager");
			UnityEngine.Object.DontDestroyOnLoad(tickerObject);
			ticker = tickerObject.AddComponent<Ticker>();
		}

		TimeData timer = new TimeData();
		timer.name = name;
		timer.startTime = Mathf.RoundToInt(startTime * 1000f);
		timer.endTime = Mathf.RoundToInt(endTime * 1000f);
		timer.time = timer.startTime;
		timer.persistent = persistent;

		string saved;
		if (persistent && loadSavedTimes().TryGetValue(name, out saved))
		{
			string[] parts = saved.Split(',');
			timer.time = int.Parse(parts[0]);
			timer.activated = parts[1] == "1";
		}
		timers[name] = timer;
		return timer;
	}

	/// <summary>
	/// The timer called name, or null if there is none.
	/// </summary>
	public static TimeData getTimer(string name)
	{
		TimeData timer;
		timers.TryGetValue(name, out timer);
		return timer;
	}

	public static void startTimer(string name)
	{
		TimeData timer = getTimer(name);
		if (timer != null)
			timer.activated = true;
	}

	public static void stopTimer(string name)
	{
		TimeData timer = getTimer(name);
		if (timer != null)
			timer.activated = false;
	}

	/// <summary>
	/// Starts the timer over from its start time, running.
	/// </summary>
	public static void resetTimer(string name)
	{
		TimeData timer = getTimer(name);
		if (timer != null)
		{
			timer.time = timer.startTime;
			timer.activated = true;
		}
	}

	/// <summary>
	/// Advances a running timer by one fixed time step.
	/// </summary>
	public static void addFixedDeltaTime(string name)
	{
		TimeData timer = getTimer(name);
		if (timer != null)
			timer.advance(Time.fixedDeltaTime);
	}

	/// <summary>
	/// How far the timer is from start (0) to end (1).
	/// </summary>
	public static float getTimeProgress(string name)
	{
		TimeData timer = getTimer(name);
		return timer != null ? timer.progress : 0f;
	}

	public static bool hasTimerFinished(string name)
	{
		return getTimeProgress(name) >= 1f;
	}

	public static void setEndTime(string name, float seconds)
	{
		TimeData timer = getTimer(name);
		if (timer != null)
			timer.endTime = Mathf.RoundToInt(seconds * 1000f);
	}

	public static void setTime(string name, int seconds)
	{
		setTimeMilliSeconds(name, seconds * 1000);
	}

	public static void setTimeMilliSeconds(string name, int milliSeconds)
	{
		TimeData timer = getTimer(name);
		if (timer != null)
			timer.time = milliSeconds;
	}

	public static void calculateFormattedTime(string name)
	{
		TimeData timer = getTimer(name);
		if (timer != null)
		{
			int seconds = (timer.time + 999) / 1000;
			timer.formattedTime = seconds / 60 + ":" + (seconds % 60).ToString("00");
		}
	}

	/// <summary>
	/// Writes the time and state of the persistent timers, keeping saved ones not created this run.
	/// </summary>
	public static void saveTimers()
	{
		Dictionary<string, string> saved = loadSavedTimes();
		foreach (TimeData timer in timers.Values)
		{
			if (timer.persistent)
				saved[timer.name] = timer.time + "," + (timer.activated ? "1" : "0");
		}
		writeSavedTimes(saved);
	}

	/// <summary>
	/// Drops the timer and its saved time.
	/// </summary>
	public static void clearTimer(string name)
	{
		timers.Remove(name);
		Dictionary<string, string> saved = loadSavedTimes();
		if (saved.Remove(name))
			writeSavedTimes(saved);
	}

	/// <summary>
	/// The game reset: every timer goes back to its start, running, and the saved times are deleted.
	/// </summary>
	public static void clearAllTimers()
	{
		foreach (TimeData timer in timers.Values)
		{
			timer.time = timer.startTime;
			timer.activated = true;
		}
		PlayerPrefs.DeleteKey("timers");
	}

	// Saved as "name=time,activated;" per timer.
	static Dictionary<string, string> loadSavedTimes()
	{
		Dictionary<string, string> saved = new Dictionary<string, string>();
		string text = PlayerPrefs.HasKey("timers") ? PlayerPrefs.GetString("timers") : string.Empty;
		foreach (string entry in text.Split(';'))
		{
			int split = entry.LastIndexOf('=');
			if (split > 0)
				saved[entry.Substring(0, split)] = entry.Substring(split + 1);
		}
		return saved;
	}

	static void writeSavedTimes(Dictionary<string, string> saved)
	{
		StringBuilder text = new StringBuilder();
		foreach (KeyValuePair<string, string> entry in saved)
			text.Append(entry.Key).Append('=').Append(entry.Value).Append(';');
		PlayerPrefs.SetString("timers", text.ToString());
	}
}
