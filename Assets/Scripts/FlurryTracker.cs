/*
 * Reports analytics events through the FlurryAndroid plugin with the Android app id; appId_ios is
 * not read here. InitTracker starts the session, so it has to run before events are logged.
 */
using UnityEngine;
using System.Collections.Generic;

public class FlurryTracker : Singleton<FlurryTracker>, IEventTracker
{
	
	public string appId_ios;
	public string appId_android;
	public bool enableAds = false;
	public bool useTestAds = false;

	public override void Init()
	{		
		DiagnosticManager.AwakeBegin(this);

		if (initialized) return;
		
		initialized = true;
		
		DontDestroyOnLoad(this);
		
		DiagnosticManager.AwakeEnd(this);
	}

	public void InitTracker()
	{
		// 1800000 milliseconds is 30 minutes.
		FlurryAndroid.setContinueSessionMillis(1800000);
		FlurryAndroid.onStartSession(appId_android, enableAds, useTestAds);
	}

	public void LogEvent(string eventName)
	{
		FlurryAndroid.logEvent(eventName);
	}
	
	public void LogEvent(string eventName, Dictionary<string, string> parameters)
	{
		FlurryAndroid.logEvent(eventName, parameters);
	}
	
	public void LogTimedEvent(string eventName)
	{
		// The true flag marks the event as timed, to be closed by endTimedEvent with the same
		// name.
		FlurryAndroid.logEvent(eventName, true);
	}
	
	public void LogTimedEvent(string eventName, Dictionary<string, string> parameters)
	{
		FlurryAndroid.logEvent(eventName, parameters, true);
	}
	
	public void EndTimedEvent(string eventName)
	{
		FlurryAndroid.endTimedEvent(eventName);
	}
	
	public void EndTimedEvent(string eventName, Dictionary<string, string> parameters)
	{
		// The event is ended by name only; the parameters are not passed on.
		FlurryAndroid.endTimedEvent(eventName);
	}
}
