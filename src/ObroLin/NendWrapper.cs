/*
 * Forwards interstitial calls to the NendAdInterstitial singleton. initInterstitial loads an ad
 * using the static API_KEY and SPOT_ID, which callers must set first, and showInterstitial then
 * displays it.
 */
using UnityEngine;
using NendUnityPlugin.AD;
using ObroLin;

namespace ObroLin
{
	// Nendのラッパークラス
	public class NendWrapper: MonoBehaviour {
		
		// 取得した広告アカウント情報
		public static string API_KEY;
		
		// 取得した配信枠情報
		public static string SPOT_ID;
		
		public static void initInterstitial()
		{
			string key = API_KEY;
			string id = SPOT_ID;
			NendAdInterstitial.Instance.Load(key, id);
		}
		
		public static void showInterstitial()
		{
			NendAdInterstitial.Instance.Show();
		}
	}
}
