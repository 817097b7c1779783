/*
 * Sends screen views and events through a GoogleAnalyticsForApps tracker built from the profile
 * ID, app name and bundle version. init must run first: Connect creates the tracker and reports a
 * "/boot/" screen. The send methods use m_ga without a null check. Each send wraps one hit between
 * a session start and a session end.
 */
using UnityEngine;

namespace Tack {
    /// <summary>
    /// アナリティクス用サービス
    /// </summary>
	public class GoogleAnalyticsService:SingletonMonoBehaviour<GoogleAnalyticsService> {

        private GoogleAnalyticsForApps m_ga = null;
        public static GoogleAnalyticsService instance = null;

        public string profileId =  Define.GOOGLE_ANALYTICS_ID;

        //Google Analytics に表示されるアプリ名、バージョンを入力する
        public string appname = "Levels";
        private string appversion = Define.BUNDLE_VERSION;
        public bool autoConnect = true;

        #region MonoBehaviour methods and DataRequest callbacks
        public void init() {
            this.Connect();
        }

        /// <summary>
        ///Analitycs用の画面タイトルのみのトラッキングをまとめて送信するメソッド *
        /// </summary>
        public void SendScreenTitle(string screenTitle) {
            //セッション開始
            m_ga.TrackSession(true);
            //送信したい情報をよびだす
            m_ga.TrackAppview(screenTitle);
            //セッション終了、送信
            m_ga.TrackSession(false);
        }

        /// <summary>
        ///Analitycs用のイベントのトラッキングをまとめて送信するメソッド *
        /// </summary>
        public void SendEvent(string eventName) {
            //セッション開始
            var category = eventName;
            // Only the category varies per call; label, action and value are fixed for every
            // event.
            var label = "label";
            var action = "action";
            var value = 1;
            m_ga.TrackSession(true);
            m_ga.TrackEvent(category, label, action, value);
            m_ga.TrackSession(false);
        }

        #endregion

        #region Interface
        /// <summary>
        /// 初期化
        /// </summary>
        private void Connect() {

            Debug.Log("Analytics");
            Debug.Log(m_ga);
            // A second call leaves the existing tracker in place and sends no further boot screen.
            if(m_ga == null) {
                m_ga = new GoogleAnalyticsForApps(this.profileId, this.appname, this.appversion, this);
                this.SendScreenTitle("/boot/");
            }
        }
        #endregion
    }
}
