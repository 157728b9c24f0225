using System;
using UnityEngine;

/// <summary>
/// Local and server time, and the time the app spent closed or in the background: measured at
/// start and at each resume, then announced with the Messenger event TimeManager_TimeChanged.
/// </summary>
public class TimeManager : Singleton<TimeManager>
{
	public event Action<long> OnServerTimeReceived;

	/// <summary>
	/// Seconds between leaving the app (pause or quit) and the last start or resume.
	/// </summary>
	public float LocalOfflineTime { get; private set; }

	void Awake()
	{
		Init();
	}

	public override void Init()
	{
		if (initialized)
			return;
		initialized = true;
		DontDestroyOnLoad(this);
		measureOfflineTime();
	}

	// After the scene's listeners have subscribed.
	void Start()
	{
		Messenger.Broadcast(EventName.TimeManager.TimeChanged);
	}

	void OnApplicationPause(bool pause)
	{
		if (pause)
		{
			storeLeaveTime();
		}
		else
		{
			measureOfflineTime();
			Messenger.Broadcast(EventName.TimeManager.TimeChanged);
		}
	}

	void OnApplicationQuit()
	{
		storeLeaveTime();
	}

	/// <summary>
	/// The local time in ticks.
	/// </summary>
	public long GetLocalTime()
	{
		return DateTime.Now.Ticks;
	}

	/// <summary>
	/// Asks for the server time; OnServerTimeReceived gets it in ticks. There is no time server: the
	/// local clock answers.
	/// </summary>
	public void GetServerTime()
	{
		if (OnServerTimeReceived != null)
			OnServerTimeReceived(GetLocalTime());
	}

	void storeLeaveTime()
	{
		PlayerPrefs.SetString("timeLeftApp", GetLocalTime().ToString());
		PlayerPrefs.Save();
	}

	// The stored leave time is used once, so a later resume does not count it again.
	void measureOfflineTime()
	{
		LocalOfflineTime = 0f;
		if (PlayerPrefs.HasKey("timeLeftApp"))
		{
			LocalOfflineTime = Math.Max(0f, (float)TimeSpan.FromTicks(GetLocalTime() - long.Parse(PlayerPrefs.GetString("timeLeftApp"))).TotalSeconds);
			PlayerPrefs.DeleteKey("timeLeftApp");
		}
	}
}
