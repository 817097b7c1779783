/*
 * Static helpers around Unity Ads: init starts the service with UNITY_ADS_ID, canPlay reports
 * whether an ad is ready, and play shows an ad and reports through a callback whether it was
 * watched to the end.
 */
using System;
using UnityEngine;
using UnityEngine.Advertisements;

namespace ObroLin {
    public class UnityAdsWrapper : MonoBehaviour {
        public static string UNITY_ADS_ID;

        /// <summary>
        /// UNITY_ADS_ID must be assigned before this call; on unsupported platforms nothing is
        /// initialized.
        /// </summary>
        public static void init() {
            if (Advertisement.isSupported) {
                Advertisement.Initialize(UNITY_ADS_ID);
            }
        }

        public static bool canPlay() {
            if (Advertisement.isSupported && Advertisement.IsReady()) {
                return true;
            } else {
                return false;
            }
        }

        public static void play(Action<bool> callback) {
            //再生終了コールバック
            ShowOptions options = new ShowOptions();
            options.resultCallback = res => {
                // Skipped and Failed both report false.
                if (res == ShowResult.Finished) {
                    //視聴完了
                    callback(true);
                } else {
                    //視聴完了せず
                    callback(false);
                }
            };

            //動画再生
            Advertisement.Show(null, options);
        }
    }
}
