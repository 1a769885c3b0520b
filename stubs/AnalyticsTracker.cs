// Stand-in for the analytics service's tracker: logs each event GameAnalytics hands on.
using UnityEngine;

public static class AnalyticsTracker {
	public static int count;
	public static string lastEvent;

	public static void LogEvent (string category, string action, string label, long value) {
		Log(category + "/" + action + "/" + label + "/" + value);
	}

	public static void LogExit (float sessionTime) {
		Log("ApplicationExit/" + sessionTime);
	}

	static void Log (string e) {
		count++;
		lastEvent = e;
		Debug.Log("Analytics: " + e);
	}
}
