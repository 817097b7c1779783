// Stands in for the GoogleAnalyticsForApps tracker: sessions, app views and events are logged.
using UnityEngine;

/// <summary>
/// Nothing reaches Google Analytics: each call only writes to the log.
/// </summary>
public class GoogleAnalyticsForApps
{
	public GoogleAnalyticsForApps(string profileId, string appName, string appVersion, MonoBehaviour owner)
	{
		Debug.Log("Analytics: connect " + profileId + " for " + appName + " " + appVersion);
	}

	public void TrackSession(bool start) { Debug.Log("Analytics: session " + (start ? "start" : "end")); }
	public void TrackAppview(string screen) { Debug.Log("Analytics: app view " + screen); }
	public void TrackEvent(string category, string label, string action, int value)
	{
		Debug.Log("Analytics: event " + category + " " + label + " " + action + " " + value);
	}
}
