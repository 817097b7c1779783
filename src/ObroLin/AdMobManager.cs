/*
 * Loads and shows one interstitial ad, held in a static field that every instance shares. init
 * starts the first load. Each time the ad closes, it is destroyed and a fresh one is loaded, so an
 * ad is kept ready for the next showInterstital call.
 */
using System;
using UnityEngine;
using GoogleMobileAds.Api;

namespace ObroLin {
    public class AdMobManager : MonoBehaviour {
        public string APP_ID,INTERSTITIAL_ID;

        private const string ANDROID_TEST_DEVICE_ID = "ANDROID_TEST_DEVICE_ID_PLACEHOLDER";
        private const string IOS_TEST_DEVICE_ID = "IOS_TEST_DEVICE_ID_PLACEHOLDER";

        //ステータス
        public static GoogleMobileAds.Api.InterstitialAd interstitial;
        AdRequest request;

        bool is_close_interstitial;

        public delegate void CallBack();

        CallBack callback;



        public void init() {
            loadInterstitial();
        }


        public void loadInterstitial() {
            string unitId = INTERSTITIAL_ID;

            // An ad still loaded and not shown is released before it is replaced.
            if (interstitial != null) interstitial.Destroy();
            interstitial = new InterstitialAd(unitId);


            // Closing the ad releases it and starts the next load at once; the stored callback
            // runs only on iOS, and only if one has been set.
            interstitial.OnAdClosed += (sender, args) => {
                interstitial.Destroy();
                loadInterstitial();

                if (GameUtil.isIOS() && callback != null)
                {
                    callback();
                }
               
            };
            // Both test device IDs go on every request, whichever platform is running.
            request = new AdRequest.Builder()
                .AddTestDevice(ANDROID_TEST_DEVICE_ID)
                .AddTestDevice(IOS_TEST_DEVICE_ID)
                .Build();
            interstitial.LoadAd(request);
        }

        //インタースティシャル広告閉じられた
        private void HandleInterstitalClosed(object sender, System.EventArgs e) {
            HideInterstitial();
        }

        //インタースティシャル広告が閉じられる
        public void HideInterstitial() {
            // Destroys the current ad and starts a new load, as the close handler does.
            interstitial.Destroy();

            loadInterstitial();
        }

        //インタースティシャル広告表示
        public void showInterstital() {
            interstitial.Show();
        }
    }
}
