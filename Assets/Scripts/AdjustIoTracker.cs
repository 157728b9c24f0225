/*
 * Sends game analytics events to the Adjust SDK, first turning each game-side event name into the
 * platform token built from the inspector list ids. Until Init has run, mappedIds is null and
 * every LogEvent call is dropped without a log line. Timed events go out as ordinary events, and
 * ending one does nothing.
 */
using UnityEngine;
using System.Collections.Generic;
using AdjustSdk;

public class AdjustIoTracker : Singleton<AdjustIoTracker>, IEventTracker 
{
	
	public IdMapper.IdPair[] ids;
	
	private Dictionary<string, string> mappedIds;
	
	public override void Init()
	{		
		DiagnosticManager.AwakeBegin(this);
		
		if (initialized) return;
		
		initialized = true;
		
		DontDestroyOnLoad(this);
		
		// Keyed by IdPair.id; a repeated id makes MapIds throw, and mappedIds then stays null.
		mappedIds = IdMapper.MapIds(ids);
		
		DiagnosticManager.AwakeEnd(this);
	}
	
	public void InitTracker()
	{

	}
	
	public void LogEvent(string eventName)
	{
		if (mappedIds != null)
		{
			// A name without a mapping is reported as an error rather than sent under its raw
			// name.
			if (mappedIds.ContainsKey(eventName))
			{
				Adjust.trackEvent(mappedIds[eventName]);
			}
			else
			{
				DebugManager.cBugError(this, "Event id not found: " + eventName);
			}
		}
	}

	public void LogEvent(string eventName, Dictionary<string, string> parameters)
	{
		if (mappedIds != null)
		{
			if (mappedIds.ContainsKey(eventName))
			{
				Adjust.trackEvent(mappedIds[eventName],parameters);
			}
			else
			{
				DebugManager.cBugError(this, "Event id not found: " + eventName);
			}
		}
	}
	
	public void LogTimedEvent(string eventName)
	{
		LogEvent(eventName);
	}
	public void LogTimedEvent(string eventName, Dictionary<string, string> parameters)
	{
		LogEvent(eventName, parameters);
	}
	
	public void EndTimedEvent(string eventName)
	{
		
	}
	public void EndTimedEvent(string eventName, Dictionary<string, string> parameters)
	{
		
	}
}
