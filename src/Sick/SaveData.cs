/*
 * Serializable containers for an ad network configuration. NetworkConfigClass holds shared
 * identifiers and dates plus one NetworkConfigOSClass per platform. That class carries dialog
 * texts, a URL and ad type settings, all stored as strings.
 */
using System;
using UnityEngine;

namespace Sick
{
	[Serializable]
	public class SaveData
	{
        //広告情報
        [Serializable]
        public class NetworkConfigClass
        {
            public string connection_id;
            public string dialog_id;
            public NetworkConfigOSClass ios;
            public NetworkConfigOSClass android;
            public string current_date;
            public string modified;
        }

        [Serializable]
        public class NetworkConfigOSClass
        {
            public string dialog_message_ja;
            public string dialog_message_en;
            public string dialog_url;
            public string ad_type_banner;
            public string ad_type_interstitial;
            public string ad_interstitial_percent;
        }

	}
}
