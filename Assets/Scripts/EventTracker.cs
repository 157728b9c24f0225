/*
 * Fans every analytics call out to each registered IEventTracker in the order they were added. The
 * list is created by the static constructor, so AddEventTracker can be called before anything
 * else, and InitEventTrackers starts only the trackers registered so far. With no trackers every
 * call does nothing, and an exception from one tracker keeps the call from reaching the later
 * ones.
 */
using UnityEngine;
using System.Collections.Generic;

public static class EventTracker
{
	public static List<IEventTracker> eventTrackers;

	static EventTracker ()
	{
		eventTrackers = new List<IEventTracker>();
	}

	public static void AddEventTracker(IEventTracker eventTrackerPlugin)
	{
		// There is no duplicate check: a tracker added twice receives every event twice.
		eventTrackers.Add(eventTrackerPlugin);
	}

	public static void InitEventTrackers()
	{
		foreach (IEventTracker eventTracker in eventTrackers)
		{
			eventTracker.InitTracker();
		}
	}
	
	
	public static void LogEvent(string eventName)
	{
		foreach (IEventTracker eventTracker in eventTrackers)
		{
			eventTracker.LogEvent(eventName);
		}
	}

	public static void LogEvent(string eventName, Dictionary<string, string> parameters)
	{
		foreach (IEventTracker eventTracker in eventTrackers)
		{
			eventTracker.LogEvent(eventName, parameters);
		}
	}
	
	public static void LogTimedEvent(string eventName)
	{
		foreach (IEventTracker eventTracker in eventTrackers)
		{
			eventTracker.LogTimedEvent(eventName);
		}
	}
	public static void LogTimedEvent(string eventName, Dictionary<string, string> parameters)
	{
		foreach (IEventTracker eventTracker in eventTrackers)
		{
			eventTracker.LogTimedEvent(eventName, parameters);
		}
	}
	
	public static void EndTimedEvent(string eventName)
	{
		foreach (IEventTracker eventTracker in eventTrackers)
		{
			eventTracker.EndTimedEvent(eventName);
		}
	}
	public static void EndTimedEvent(string eventName, Dictionary<string, string> parameters)
	{
		foreach (IEventTracker eventTracker in eventTrackers)
		{
			eventTracker.EndTimedEvent(eventName, parameters);
		}
	}	
}
