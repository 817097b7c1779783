/*
 * Scene-wide ad service that takes its ad ids from settings prefabs chosen at random and drives
 * interstitial and rewarded-video ads. init sets up the AdMob interstitial (skipped while offline)
 * and both rewarded-video providers. Each public call checks the network first. The interstitial
 * calls also build a missing interstitial setup once the network is back. Rewarded videos try
 * AdMob first and fall back to Unity Ads.
 */
using UnityEngine;
using Tack;
using System;
namespace ObroLin{
public class ADService : SingletonMonoBehaviour<ADService>
{
    public enum TYPE{
        ADMOB,
        UNITY_ADS
    }

    public GameObject[] ad_setting_prefab_list;

    GameObject interstitialObject;
    GameObject movieObject;

    TYPE _interstitialType;
    TYPE _movieType;

    int movieCount;

    public void init() {

        _initInterstitial(TYPE.ADMOB);
        _initMovie(TYPE.ADMOB);
    }

    /// <summary>
    /// Each call instantiates a new copy, so the interstitial and movie setups can come from
    /// different prefabs; with three prefabs, Range(0, 3) yields 0, 1 or 2. The list must not be
    /// empty.
    /// </summary>
    private GameObject __getUsePrefab() {
        var index = UnityEngine.Random.Range(0, ad_setting_prefab_list.Length);
        return Instantiate(ad_setting_prefab_list[index]);
    }

    void _initInterstitial(TYPE type) {
        // When offline, no prefab is created and the interstitial type keeps its default until
        // _canShowAds finds the network back.
        if (!GameUtil.isNetworkOnline()) {
            return;
        }
            _interstitialType = type;

            interstitialObject = __getUsePrefab();

            switch (type) {
                case TYPE.ADMOB:
                    var admob = FindObjectOfType<AdMobManager>();
                    // The chosen prefab's AdmobSetting supplies the platform-specific ids, and
                    // they must be assigned before admob.init reads them.
                    admob.APP_ID = interstitialObject.GetComponent<AdmobSetting>().getAppID();
                    admob.INTERSTITIAL_ID = interstitialObject.GetComponent<AdmobSetting>().getInterstitialID();
                    admob.init();
                    break;
                case TYPE.UNITY_ADS:
                    break;
            }

    }
        

    void _initMovie(TYPE type) {
            _initMovieBoth();
    }
    /// <summary>
    /// One prefab configures both Unity Ads and AdMob rewarded video, so either provider can serve
    /// a movie.
    /// </summary>
    void _initMovieBoth() {
        movieObject = __getUsePrefab();

        UnityAdsWrapper.UNITY_ADS_ID = movieObject.GetComponent<UnityAdsSetting>().getId();
        UnityAdsWrapper.init();

        AdMobRewardManager.AD_UNIT_ID = movieObject.GetComponent<AdmobSetting>().getMovieRewardID();
        FindObjectOfType<AdMobRewardManager>().init();
    }

        public void showInterstitial(int per = 100) {

        if (!_canShowAds()) return;
        // The upper bound of Range is exclusive, so roll is 1 to 100. With per = 30, rolls 31 to
        // 100 return early, which gives a 30 percent chance to show. A per of 100 or more never
        // returns here.
        var roll = UnityEngine.Random.Range(1, 100 + 1);
        if (roll > per) return;
        Debug.Log("Show Interstitial");

        switch (_interstitialType) {
                case TYPE.ADMOB:
                    FindObjectOfType<AdMobManager>().showInterstital();
                    break;
                case TYPE.UNITY_ADS:
                    break;
            }
        return;
    }
    bool _canShowAds() {
        if (!GameUtil.isNetworkOnline())
            return false;
        // Set up offline at start, the interstitial is set up once the network is back.
        if (interstitialObject == null) _initInterstitial(TYPE.ADMOB);

        return true;
    }

        public void loadInterstitial() {
        if (!_canShowAds())
            return;
        Debug.Log("Load Interstitial");
         switch(_interstitialType){
                case TYPE.ADMOB:
                    FindObjectOfType<AdMobManager>().loadInterstitial();
                    break;
                case TYPE.UNITY_ADS:
                    break;
            }
    }
    public TYPE getMovieType() {
        return TYPE.ADMOB;
    }
    public bool canPlayMovie() {
        if (!GameUtil.isNetworkOnline()) {
            return false;
        }
        return _canPlayMovieBoth();

    }

       bool _canPlayMovieBoth() {
        // AdMob is checked first, the same order _playMovieBoth uses to pick a provider.
        if (FindObjectOfType<AdMobRewardManager>().canPlay()) return true;
        if (UnityAdsWrapper.canPlay()) return true;
        return false;


    }
       public void playMovie(Action<bool> callback = null) {
        if (!GameUtil.isNetworkOnline()) {
            return;
        }
        _playMovieBoth(callback);

    }

       /// <summary>
       /// Uses AdMob when it has a loaded video and otherwise Unity Ads; the callback gets that
       /// provider's reward result.
       /// </summary>
       void _playMovieBoth(Action<bool> callback = null) {
        var admob = FindObjectOfType<AdMobRewardManager>();
        if (admob.canPlay()) {
            admob.Show((res) => {
                if (callback != null) {
                    callback(res);
                }else {
                    if (callback != null) {
                        callback(false);
                    }
                }

            });
            return;
        }
           if (UnityAdsWrapper.canPlay()) {
            if (UnityAdsWrapper.canPlay()) {
                UnityAdsWrapper.play((res) => {
                    if (callback != null) {
                        callback(res);
                    }
                });
            } else {
                if (callback != null) {
                    callback(false);
                }
            }
        }
    }
}
}
