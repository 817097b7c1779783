/*
 * Holds the ad settings edited in the Unity inspector: a banner prefab and two API key and Spot ID
 * records, one for iOS and one for Android. getInterstitialAccount picks one of the two records
 * based on the platform the app is running on.
 */
using UnityEngine;

namespace ObroLin
{
	// 広告表示に必要な情報を定義するファイルです。
	// TackAdのインスペクタのNend設定から広告IDの情報の設定を行うことができます
	public class NendSetting: MonoBehaviour {
		
		// バナー生成用のプレハブ
		// Nend設定より変更可能
		public GameObject BANNER_PREFAB;
		
		// 広告アカウント情報
		// Nend運用サイトにて登録した情報を設定してください
		[System.Serializable]
		public class InterstitialAccount
		{
			// Nendアプリに紐づくAPI Keyの文字列。
			public string API_KEY; 
			// Nendアプリ、配信枠にひも付けられたSpot IDの文字列。
			public string SPOT_ID;
		}
		// iOS用の広告アカウント情報
		// Nend設定より変更可能
		public InterstitialAccount IOS_INTERSTITIAL = null;
		// Android用の広告アカウント情報
		// Nend設定より変更可能
		public InterstitialAccount AN_INTERSTITIAL = null;

		public GameObject getBannerPrefab()
		{
			return BANNER_PREFAB;
		}
		
		// 広告アカウント情報を実行環境に合わせて取得するメソッド
		public InterstitialAccount getInterstitialAccount()
		{
			InterstitialAccount interstitialAccount = null;
			
			switch (Application.platform) {

				case RuntimePlatform.Android:
				interstitialAccount = AN_INTERSTITIAL;
				break;
				
				// Any platform that is not Android falls through to this branch, including the
				// Unity editor, so it gets the iOS record.
				default:
				interstitialAccount = IOS_INTERSTITIAL;
				break;
			}
			return interstitialAccount;
		}
	}

}
