// Stand-in for Prime31's FlurryAndroid analytics plug-in: records (and logs, as its debug log does) the session start and
// every event it is given.
using System.Collections.Generic;
using System.Linq;

public class FlurryAndroid
{
	// "session <apiKey>", "logEvent <name>[ {key=value, ...}][ timed]" and "endTimedEvent <name>", in order.
	public static List<string> events = new List<string>();
	public static long continueSessionMillis;
	static void Record(string e) { events.Add(e); UnityEngine.Debug.Log("Flurry " + e); }

	public static void onStartSession(string apiKey, bool initializeAds, bool enableTestAds) { Record("session " + apiKey); }
	public static void setContinueSessionMillis(long milliseconds) { continueSessionMillis = milliseconds; }
	public static void logEvent(string eventName) { logEvent(eventName, null, false); }
	public static void logEvent(string eventName, bool isTimed) { logEvent(eventName, null, isTimed); }
	public static void logEvent(string eventName, Dictionary<string, string> parameters) { logEvent(eventName, parameters, false); }

	public static void logEvent(string eventName, Dictionary<string, string> parameters, bool isTimed)
	{
		Record("logEvent " + eventName + (parameters == null ? string.Empty : " {" + string.Join(", ", parameters.Select(p => p.Key + "=" + p.Value)) + "}") + (isTimed ? " timed" : string.Empty));
	}

	public static void endTimedEvent(string eventName) { Record("endTimedEvent " + eventName); }
}
