// Stands in for the Area730 Android notifications plug-in: scheduled notifications are kept in a list.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Area730.Notifications
{
	public class Notification
	{
		public int id;
		public string title, body, ticker, sound, largeIcon;
		public TimeSpan delay;
		public bool alertOnlyOnce, autoCancel;
		public long[] vibrate;
	}

	public class NotificationBuilder
	{
		Notification _n = new Notification();

		public NotificationBuilder(int id, string title, string body) { _n.id = id; _n.title = title; _n.body = body; }

		public NotificationBuilder setTicker(string ticker) { _n.ticker = ticker; return this; }
		public NotificationBuilder setTitle(string title) { _n.title = title; return this; }
		public NotificationBuilder setBody(string body) { _n.body = body; return this; }
		public NotificationBuilder setAlertOnlyOnce(bool once) { _n.alertOnlyOnce = once; return this; }
		public NotificationBuilder setDelay(TimeSpan delay) { _n.delay = delay; return this; }
		public NotificationBuilder setAutoCancel(bool autoCancel) { _n.autoCancel = autoCancel; return this; }
		public NotificationBuilder setSound(string sound) { _n.sound = sound; return this; }
		public NotificationBuilder setLargeIcon(string icon) { _n.largeIcon = icon; return this; }
		public NotificationBuilder setVibrate(long[] pattern) { _n.vibrate = pattern; return this; }
		public Notification build() { return _n; }
	}

	public static class AndroidNotifications
	{
		// Notifications waiting to be shown, in the order they were scheduled.
		public static readonly List<Notification> scheduled = new List<Notification>();

		/// <summary>
		/// The notification is only stored and logged, never shown after its delay as the plug-in
		/// has Android do; a later one with the same id replaces it in the list.
		/// </summary>
		public static void scheduleNotification(Notification n)
		{
			scheduled.RemoveAll(s => s.id == n.id);
			scheduled.Add(n);
			Debug.Log("Notification " + n.id + " scheduled in " + n.delay + ": " + n.title + " / " + n.body);
		}

		public static void cancelAll()
		{
			scheduled.Clear();
			Debug.Log("Notifications: all scheduled cancelled");
		}

		public static void clearAll() { Debug.Log("Notifications: all shown cleared"); }
	}
}
