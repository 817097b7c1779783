/*
 * Clears and schedules local notifications through an Android notifications plugin. Registering
 * always takes the Android path.
 */
using UnityEngine;
using System;

namespace Sick
{
    public class Notification : MonoBehaviour
    {
        /// <summary>
        /// ローカルノーティフィケーション初期化
        /// </summary>
        public static void ResetAllLocalNotifications()
        {
            Area730.Notifications.AndroidNotifications.cancelAll();
            Area730.Notifications.AndroidNotifications.clearAll();
        }

        /// <summary>
        /// ローカルノーティフィケーションセット
        /// </summary>
        public static void RegisterLocalNotification(int id, double sec, string body)
        {
            SetAndroidLocalNotification(id, sec, body);
        }

        private static void SetIOSLocalNotification(double sec, string body)
        {
        }

        private static void SetAndroidLocalNotification(int id, double sec, string body)
        {
            // Seconds are truncated to an int, so 86,400.7 becomes a delay of 86,400 seconds.
            var delay = new TimeSpan(0, 0, (int)sec);
            var title = StringManager.Instance.get("APP_TITLE");
            var builder = new Area730.Notifications.NotificationBuilder(id, title, body);
            // Each notification uses the APP_TITLE string as its title and the body as its ticker
            // text. It alerts once, cancels itself when tapped, plays the "notice" sound with the
            // "ic_launcher" large icon, and vibrates in the pattern 300, 200, 300, 200.
            builder.setTicker(body)
                   .setTitle(title)
                   .setBody(body)
                   .setAlertOnlyOnce(true)
                   .setDelay(delay)
                   .setAutoCancel(true)
                   .setSound("notice")
                   .setLargeIcon("ic_launcher")
                   .setVibrate(new long[] {300, 200, 300, 200});
            Area730.Notifications.AndroidNotifications.scheduleNotification(builder.build());
        }
    }
}
