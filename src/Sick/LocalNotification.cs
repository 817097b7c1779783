/*
 * commonExec clears all pending notifications. Only when the saved flag
 * KeyDefine.TUTORIAL_IS_COMPLETE_ALL_ACHIVEMENTS is true does it record the current time as the
 * quit time and register reminders one and two days out. The message includes the high score when
 * a nonzero one is saved. showPermissionDialog calls the native permission request only on iOS
 * outside the editor.
 */
using System;
using System.Runtime.InteropServices;
using UnityEngine;
using Tack;

namespace Sick
{
    public class LocalNotification : SingletonMonoBehaviour<LocalNotification>
    {
		#region external

        [DllImport("__Internal")]
        static extern float askNotificationPermission();

		#endregion
        

        #region public

        /// <summary>
        /// 共通処理
        /// </summary>
        public void commonExec()
        {
            // Clearing happens before the flag check, so reminders left from an earlier run are
            // removed even when none are registered.
            Notification.ResetAllLocalNotifications();
            if (!SaveWrapper.getBool(KeyDefine.TUTORIAL_IS_COMPLETE_ALL_ACHIVEMENTS))
                return;
            TimeClass.saveDateTime(KeyDefine.DATETIME_APP_QUIT, DateTime.Now);
            _register();
        }

        /// <summary>
        /// パーミッション表示（iOSのみ）
        /// </summary>
        public void showPermissionDialog()
        {
            if (GameUtil.isIOS() && !GameUtil.isEditor())
                askNotificationPermission();
        }

        #endregion public

        #region private

        private void _register()
        {
            Notification.ResetAllLocalNotifications();
            int id = 0;
            double sec;
            var highScore = SaveWrapper.getInt(KeyDefine.HIGH_SCORE);
            var message = string.Empty;
            var trophyMark = GameUtil.isIOS() ? "🏆" : string.Empty;
            if (highScore != 0)
                message += StringManager.Instance.get("LN_MESSAGE02", trophyMark, highScore.ToString());
            else
                message = StringManager.Instance.get("LN_MESSAGE01");

            // 1日後
            sec = _getDaySec(1);
            // Ids count only the reminders that are registered, so if the first one is skipped,
            // the second gets id 0.
            if (sec > 0)
                Notification.RegisterLocalNotification(id++, sec, message);

            // 2日後
            sec = _getDaySec(2);
            if (sec > 0)
                Notification.RegisterLocalNotification(id++, sec, message);
        }
        
        private double _getDaySec(int day)
        {
            var oneday = 60 * 60 * 24;
            // One day is 86,400 seconds, so day 2 gives 172,800 before the value passes through
            // TimeClass.getSafeSec.
            var sec = oneday * day;
            sec = TimeClass.getSafeSec(sec);
            return sec;
        }

        #endregion private
    }
}
