using System;
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Reflection;
using UnityEngine;
using DG.Tweening;

public class GameUtil: Tack.SingletonMonoBehaviour<GameUtil> {

	public void info (object message)
	{
		UnityEngine.Debug.Log (message);
	}

	public void error (object message)
	{
		UnityEngine.Debug.LogError (message);
	}

	public int convertStrToInt (string str)
	{
		return int.Parse (str);
	}
		
	/* Frame behabiour */
	public void changeFrameRateNormal ()
	{
		Application.targetFrameRate = 60;
	}

	public void changeFrameRateSlow ()
	{
		Application.targetFrameRate = 30;
	}

	/* Wait behabiour */
	public void wait (float time, System.Action callback)
	{
		StartCoroutine (_wait (time, callback));
	}

	IEnumerator _wait (float time, System.Action callback)
	{
		yield return new WaitForSeconds (time);
		callback ();
	}

    /// IOSかどうか
	public static bool isIOS()
	{
#if UNITY_IOS
            return true;
#endif
            return false;
	}

    /// Androidかどうか
	public static bool isAndroid()
	{
#if UNITY_ANDROID
            return true;
#endif
            return false;
	}

    /// Unity Editorかどうか
	public static bool isEditor()
	{
#if UNITY_EDITOR
            return true;
#endif
            return false;
	}

    /// IOS・Android以外のプラットフォームかどうか
	public static bool isUncorrespondingPlatform()
	{
		if (!isIOS() && !isAndroid()) { return true; }
		return false;
	}

	/// 縦長端末かどうか
	public static bool isVerticalLongDevice()
	{
		if (GameUtil.isiPhoneXAspect()) return true;
		if (GameUtil.isGalaxy8Aspect()) return true;
		return false;
	}

    /// iPhoneXの画面比かどうか
	public static bool isiPhoneXAspect()
	{
		var width = Screen.width;
		var height = Screen.height;

		var x_aspect = 1125f / 2436f;
		var device_aspect = (float)width / (float)height;

		return Mathf.Approximately(x_aspect, device_aspect);
	}

    /// Galaxy 8の画面比かどうか
	public static bool isGalaxy8Aspect()
	{
		var width = Screen.width;
		var height = Screen.height;

		var g8_aspect = 1080f / 2220f;
		var device_aspect = (float)width / (float)height;

		return Mathf.Approximately(g8_aspect, device_aspect);
	}

	public static string getLang()
	{
		var lang = SaveWrapper.getString(KeyDefine.SELECTED_LANG);
		if (lang != string.Empty) {
			return lang;
		}
		switch(Application.systemLanguage) {
			case SystemLanguage.Japanese: return "ja";
			case SystemLanguage.ChineseSimplified: return "zh_Hans";
			case SystemLanguage.ChineseTraditional:
			case SystemLanguage.Chinese: return "zh_Hant";
			case SystemLanguage.Korean: return "kr";
			case SystemLanguage.German: return "de";
			case SystemLanguage.Spanish: return "es";
			case SystemLanguage.French: return "fr";
			case SystemLanguage.Italian: return "it";
			case SystemLanguage.Portuguese: return "pt";
			case SystemLanguage.Russian: return "ru";
			case SystemLanguage.English:
			default: return "en";
		}
	}

	public static string getRandString(int length = 12)
	{
		return System.Guid.NewGuid().ToString("N").Substring(0, length);
	}

    /// オンライン判定
	public static bool isNetworkOnline()
	{
		var isOnline = false;
		switch(Application.internetReachability){
		case NetworkReachability.NotReachable:
			UnityEngine.Debug.Log("オフライン：ネットワークには到達不可");
			isOnline = false;
			break;
		case NetworkReachability.ReachableViaCarrierDataNetwork:
			UnityEngine.Debug.Log("オンライン：キャリアデータネットワーク経由で到達可能");
			isOnline = true;
			break;
		case NetworkReachability.ReachableViaLocalAreaNetwork:
			UnityEngine.Debug.Log("オンライン：Wifiまたはケーブル経由で到達可能");
			isOnline = true;
			break;
		}
		return isOnline;
	}

	public static T getRandom<T> (List<T> list)
	{
		return list[UnityEngine.Random.Range (0, list.Count)];
	}

	public Ease getRandomEase ()
	{
		Ease ease = getRandom<Ease> (new List<Ease>{
			Ease.Flash, Ease.Linear,
			Ease.InBack, Ease.InBounce, Ease.InCirc, Ease.InCubic,
			Ease.InElastic, Ease.InExpo, Ease.InFlash, Ease.InOutBack,
			Ease.InOutBounce, Ease.InOutCirc, Ease.InOutCubic, Ease.InOutElastic,
			Ease.InOutExpo, Ease.InOutFlash, Ease.InOutQuad, Ease.InOutQuart,
			Ease.InOutQuint, Ease.InOutSine, Ease.InQuad, Ease.InQuart,
			Ease.InQuint, Ease.InSine, Ease.OutBack, Ease.OutBounce,
			Ease.OutCirc, Ease.OutCubic, Ease.OutElastic, Ease.OutExpo,
			Ease.OutFlash, Ease.OutQuad, Ease.OutQuart, Ease.OutQuint,
			Ease.OutSine
		});
		UnityEngine.Debug.Log("Ease:" + ease);
		return ease;
	}

	public static string getCallerMethodName ()
	{
		var st = new StackTrace (false);
		return st.GetFrame(2).GetMethod().Name;
	}

	public static float getiOSVersion ()
	{
#if UNITY_IOS
		var ver_strs = UnityEngine.iOS.Device.systemVersion.Split(new char[]{'.'}, System.StringSplitOptions.RemoveEmptyEntries);

		if(ver_strs.Length == 1) return float.Parse(ver_strs[0], System.Globalization.CultureInfo.InvariantCulture);

		var ver_str = ver_strs[0] + "." + ver_strs[1];
		return float.Parse(ver_str, System.Globalization.CultureInfo.InvariantCulture);
#endif
		return -1f;
	}

}
