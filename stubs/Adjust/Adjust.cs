// Stand-in for the Adjust SDK's AdjustSdk.Adjust: records (and logs, as its debug log does) the events it is asked to track.
using System.Collections.Generic;
using System.Linq;

namespace AdjustSdk
{
	public class Adjust
	{
		// Every tracked event, as "token" or "token {key=value, ...}".
		public static List<string> events = new List<string>();
		static void Record(string e) { events.Add(e); UnityEngine.Debug.Log("Adjust " + e); }

		public static void trackEvent(string eventToken)
		{
			Record(eventToken);
		}

		public static void trackEvent(string eventToken, Dictionary<string, string> parameters)
		{
			Record(eventToken + " {" + string.Join(", ", parameters.Select(p => p.Key + "=" + p.Value)) + "}");
		}
	}
}
