// Stand-in for Prime31's FlurryAndroid analytics plug-in: records the session start and every event it is given.
using System.Collections.Generic;
using System.Linq;

public class FlurryAndroid
{
	// "session <apiKey>", "logEvent <name>[ {key=value, ...}][ timed]" and "endTimedEvent <name>", in order.
	public static List<string> events = new List<string>();
	public static long continueSessionMillis;

	public static void onStartSession(string apiKey, bool initializeAds, bool enableTestAds) { events.Add("session " + apiKey); }
	public static void setContinueSessionMillis(long milliseconds) { continueSessionMillis = milliseconds; }
	public static void logEvent(string eventName) { logEvent(eventName, null, false); }
	public static void logEvent(string eventName, bool isTimed) { logEvent(eventName, null, isTimed); }
	public static void logEvent(string eventName, Dictionary<string, string> parameters) { logEvent(eventName, parameters, false); }

	public static void logEvent(string eventName, Dictionary<string, string> parameters, bool isTimed)
	{
		events.Add("logEvent " + eventName + (parameters == null ? string.Empty : " {" + string.Join(", ", parameters.Select(p => p.Key + "=" + p.Value)) + "}") + (isTimed ? " timed" : string.Empty));
	}

	public static void endTimedEvent(string eventName) { events.Add("endTimedEvent " + eventName); }
}
