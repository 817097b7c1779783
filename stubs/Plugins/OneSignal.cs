// Stands in for the OneSignal push plug-in: initialising is logged; no push ever arrives.
using System.Collections.Generic;
using UnityEngine;

public static class OneSignal
{
	public delegate void NotificationReceived(string message, Dictionary<string, object> additionalData, bool isActive);

	public static void Init(string appId, string googleProjectNumber, NotificationReceived received)
	{
		Debug.Log("OneSignal: init " + appId + " (project " + googleProjectNumber + ")");
	}
}
