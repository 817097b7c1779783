/*
 * Holds the Unity Ads game IDs for each platform, set in the Inspector, and picks the one for the
 * running platform.
 */
using UnityEngine;

namespace ObroLin {
	public class UnityAdsSetting : MonoBehaviour {

		public MovieAccount movieAccount;

		[System.Serializable]
		public class MovieAccount {
			public string IOS_ID;
			public string AN_ID;
		}

		public string getId() {
			if (GameUtil.isIOS()) {
				return movieAccount.IOS_ID;
			} else if (GameUtil.isAndroid()) {
				return movieAccount.AN_ID;
			} else {
				return null;
			}
		}
	}
}
