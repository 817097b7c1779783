/*
 * Requests a promotional app entry from a server and, when the JSON reply names a complete chosen
 * title, posts it to NotificationCenter as onServerNotifyModel. request builds the query URL,
 * downloads asynchronously and passes any non-null reply to _setData. _setData validates the reply
 * with _isShowableData before filling a Response.
 */
using UnityEngine;
using System.Collections;
using SimpleJSON;

namespace Sick
{
    public class AppTransferService : Tack.SingletonMonoBehaviour<AppTransferService>
    {
        public class Response
        {
            public string id;
            public string app_id;
            public string user_lang;
            public string user_os;

            public string title;
            public string message;
            public string url;
            public string img;
        }

        public class Request
        {
            public string app_id;
            public string api_url;
            public string play_count;
            public string os;
            public string lang;
            public string remove_ads;
        }

        /// <summary>
        /// Returns at once, and the result arrives only through the notification. A null reply
        /// produces nothing.
        /// </summary>
        public void request(Request req)
        {
            var url = _makeUrl(req);
            Debug.Log(url);
            //通信
            Tack.NetworkService.Instance.downloadJson(url, delegate (JSONNode json)
            {
                if (json != null)
                {
                    _setData(json);
                }
            });
        }

        void _setData(JSONNode json)
        {
            Response response = new Response();
            response.id = json["id"].Value;
            response.app_id = json["app_id"].Value;
            response.user_os = json["user_os"].Value;
            response.user_lang = json["user_lang"].Value;

            // An empty chosen_title id means nothing is to be shown, so no notification is posted.
            if (string.IsNullOrEmpty(json["chosen_title"]["id"]))
            {
                Debug.Log("自社アプリ広告を表示しない");
                return;
            }
            //データの信頼性
            if (!_isShowableData(json))
            {
                Debug.LogError("タイトルデータに不足あり");
                return;
            }

            // The check requires the title field, but the posted title is always the fixed text
            // "Information".
            JSONNode chosen_title = json["chosen_title"];
            response.title = "Information";
            response.message = chosen_title["message"].Value;
            response.url = chosen_title["url"].Value;
            response.img = chosen_title["img"].Value;

            // Listeners find the Response under the key "response".
            Hashtable h = new Hashtable();
            h.Add("response", response);
            NotificationCenter.DefaultCenter.PostNotification(this, "onServerNotifyModel", h);
        }

        /// <summary>
        /// All four of title, message, url and img must be non-empty.
        /// </summary>
        bool _isShowableData(JSONNode json)
        {
            if (string.IsNullOrEmpty(json["chosen_title"]["title"]))
            {
                return false;
            }
            if (string.IsNullOrEmpty(json["chosen_title"]["message"]))
            {
                return false;
            }
            if (string.IsNullOrEmpty(json["chosen_title"]["url"]))
            {
                return false;
            }
            if (string.IsNullOrEmpty(json["chosen_title"]["img"]))
            {
                return false;
            }
            return true;
        }

        /// <summary>
        /// Appends the five Request fields as query parameters in this fixed order, concatenated as
        /// they are.
        /// </summary>
        string _makeUrl(Request req)
        {
            string url = req.api_url;
            url = url +
                   "?app_id=" + req.app_id +
                   "&play_count=" + req.play_count +
                   "&os=" + req.os +
                   "&lang=" + req.lang +
                   "&remove_ads=" + req.remove_ads;
            return url;
        }
    }
}
