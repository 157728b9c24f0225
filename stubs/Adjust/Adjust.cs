// Stand-in for the Adjust SDK's AdjustSdk.Adjust: records the events it is asked to track.
using System.Collections.Generic;
using System.Linq;

namespace AdjustSdk
{
	public class Adjust
	{
		// Every tracked event, as "token" or "token {key=value, ...}".
		public static List<string> events = new List<string>();

		public static void trackEvent(string eventToken)
		{
			events.Add(eventToken);
		}

		public static void trackEvent(string eventToken, Dictionary<string, string> parameters)
		{
			events.Add(eventToken + " {" + string.Join(", ", parameters.Select(p => p.Key + "=" + p.Value)) + "}");
		}
	}
}
