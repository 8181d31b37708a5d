// Stand-in for the Flurry analytics service: prints each event it is handed with its parameters.
using UnityEngine;

public static class FlurryAnalytics
{
	public static void LogEvent(string eventId, Dictionary<string, string> parameters)
	{
		Debug.Log("[flurry] " + eventId + " {" + string.Join(", ", parameters.Select(p => p.Key + "=" + p.Value)) + "}");
	}
}
