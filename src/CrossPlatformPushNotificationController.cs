/*
 * Starts OneSignal push notifications when the scene starts, using the Android and GMS ids set in
 * the Inspector; received notifications are only logged.
 */
using UnityEngine;
using System.Collections.Generic;

public class CrossPlatformPushNotificationController : MonoBehaviour
{
    public string _IOSOneSignalId;
    public string _androidOneSignalId;
    public string _gmsAppId;

    void Start()
    {
        OneSignal.Init(_androidOneSignalId, _gmsAppId, HandleNotification);

    }

    private static void HandleNotification(string message, Dictionary<string, object> additionalData, bool isActive)
    {
		Debug.Log("Handle push notification from One Signal");
    }
}
