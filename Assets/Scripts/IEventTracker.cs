using System.Collections.Generic;

/// <summary>
/// An analytics service that EventTracker forwards events to.
/// </summary>
public interface IEventTracker
{
	void InitTracker();
	void LogEvent(string eventName);
	void LogEvent(string eventName, Dictionary<string, string> parameters);
	void LogTimedEvent(string eventName);
	void LogTimedEvent(string eventName, Dictionary<string, string> parameters);
	void EndTimedEvent(string eventName);
	void EndTimedEvent(string eventName, Dictionary<string, string> parameters);
}
