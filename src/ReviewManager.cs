using UnityEngine;

/// <summary>
/// Asks for a store review.
/// </summary>
public class ReviewManager : MonoBehaviour {

	// Opens the store page; the review counts as done from then on.
	public void RequestReview() {
		Application.OpenURL(GameUtil.isIOS() ? Define.REVIEW_URL_IOS : Define.REVIEW_URL);
		SaveWrapper.setBool(KeyDefine.REVIEW_DONE, true);
	}

	// The OS review popup: only iOS has one, so this Android build shows none.
	public void RequestReviewPopUpForIos() {
	}
}
