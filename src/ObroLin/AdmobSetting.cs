/*
 * Holds the iOS and Android AdMob ids set in the Inspector on a settings prefab. Each getter
 * returns the id for the running platform, as GameUtil reports it.
 */
using UnityEngine;

namespace ObroLin {
public class AdmobSetting : MonoBehaviour
{
    /// <summary>
    /// Serializable so the nested id pair shows in the Inspector and is saved there.
    /// </summary>
    [System.Serializable]
    public class AppID
    {
        public string IOS_ID;
        public string AN_ID;
    }
    public AppID appID;

    [System.Serializable]
    public class InterstitialID
    {
        public string IOS_ID;
        public string AN_ID;
    }

    public InterstitialID interstitialID;

    [System.Serializable]
    public class MovieRewardID
    {
        public string IOS_ID;
        public string AN_ID;
    }
    public MovieRewardID movieRewardID;

    public string getAppID() {
        if (GameUtil.isIOS()) {
            return appID.IOS_ID;
        } else if (GameUtil.isAndroid()) {
            return appID.AN_ID;
        }
        // On a platform that is neither iOS nor Android, null is returned and passed on as the id.
        return null;
    }
    public string getInterstitialID() {
        if (GameUtil.isIOS()) {
            return interstitialID.IOS_ID;
        } else if (GameUtil.isAndroid()) {
            return interstitialID.AN_ID;
        }
        return null;
    }
    public string getMovieRewardID() {
        if (GameUtil.isIOS()) {
            return movieRewardID.IOS_ID;
        } else if (GameUtil.isAndroid()) {
            return movieRewardID.AN_ID;
        }
        return null;
    }
}
}
