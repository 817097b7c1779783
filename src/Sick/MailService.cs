/*
 * Opens the device's mail client with a prefilled report. A lazily created singleton that persists
 * across scenes exposes claim. claim fills in a default recipient, subject and body, and appends
 * app and device details to the body. It then percent-encodes the subject and body and passes a
 * mailto URL to Application.OpenURL.
 */
using UnityEngine;
using System;

namespace Sick {
    /// <summary>
    /// バグ報告用クラス
    /// </summary>
    public class MailService :  MonoBehaviour {

        #region Singleton
        static MailService _instance = null;
        /// <summary>
        /// Created on first access as a new GameObject and kept across scene loads, so callers need
        /// no scene setup. Only this getter assigns _instance.
        /// </summary>
        public static MailService Instance {
            get {
                if(_instance == null){

                    //グローバルにアクセス可能
                    _instance = new GameObject("MailService").AddComponent<MailService>();

                    //シーン間で持ち運び
                    DontDestroyOnLoad(_instance.gameObject);
                }
                return _instance;
            }
        }
        #endregion

        #region Public Methods
        /// <summary>
        /// claim用メーラー起動
        /// </summary>
        /// <param name="subject">Subject.</param>
        public void claim(string subject) {
            // Recipient and body are left null, so _send substitutes Define.MAIL_ADDRESS and an
            // empty body. The body then holds only the appended device details.
            _send(null,subject,null);
        }

        #endregion
        #region Private Methods

        /// <summary>
        /// 手動で送信パターンの場合
        /// </summary>
        /// <param name="email">Email.</param>
        /// <param name="subject">Subject.</param>
        /// <param name="body">Body.</param>
        private void _send(string email = null, string subject = null, string body = null) {

            // Only null falls back to a default. An empty string is kept as given, so claim("")
            // sends an empty subject, not "(No Title)".
            if (email == null) {
                email = Define.MAIL_ADDRESS;
            }
            if (subject == null) {
                subject = "(No Title)";
            }
            if (body == null) {
                body = string.Empty;
            }

            //デバイス情報を追加
            body += "\n\n";
            body += "version: "+Define.BUNDLE_VERSION+"\n";
            body += "lang: "+Application.systemLanguage+"\n";
            body += "platform: "+Application.platform+"\n";
            body += "app: "+Define.AN_APP_ID+"\n";

            //制御文字はエスケープ処理
            body = Uri.EscapeDataString(body);
            // Encoding turns the appended newlines into %0A and characters such as & or ? into
            // escapes, so they cannot end the subject or body parameter early. The address is
            // joined in unencoded.
            subject = Uri.EscapeDataString(subject);

            //https://developer.mozilla.org/ja/docs/Web/HTTP/Gecko_Mail_URL_Format
            Application.OpenURL("mailto:"+email+"?subject="+subject+"&body="+body);
        }

        #endregion
    }
}
