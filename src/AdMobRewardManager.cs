/*
 * Wraps the shared rewarded-video ad instance so a caller can show one video and learn whether it
 * earned a reward. init must run first: it fetches the shared instance, builds the request,
 * attaches the handlers and starts loading with the static unit id. Show clears the reward flag
 * and stores the callback. The rewarded event sets the flag, and the closed event reloads an ad
 * and then passes the flag to the callback. OnDestroy detaches the handlers.
 */
using UnityEngine;
using GoogleMobileAds.Api;
using System;

public class AdMobRewardManager : MonoBehaviour {
  /// <summary>
  /// Static so ADService can set it before init reads it; both init and the reload on close use it.
  /// </summary>
  public static string AD_UNIT_ID = null;

  private RewardBasedVideoAd rewardBasedVideo;
  private AdRequest adRequest;

  /// <summary>
  /// Handlers are attached once per manager to the shared ad instance and detached when it is
  /// destroyed, so a manager made later (e.g. on a scene reload) hears the events itself.
  /// </summary>
  private bool rewardBasedEventHandlersSet = false;

  private Action<bool> callback;
  /// <summary>
  /// Reset by Show and set only by the rewarded event, so a video closed before the reward reports
  /// false.
  /// </summary>
  private bool is_rewarded;

  public void init() {
    rewardBasedVideo = RewardBasedVideoAd.Instance;

    adRequest = new AdRequest.Builder()
                .AddTestDevice("SIMULATOR")
                .Build();
    if (!rewardBasedEventHandlersSet) {
      rewardBasedVideo.OnAdLoaded += HandleRewardBasedVideoLoaded;
      rewardBasedVideo.OnAdFailedToLoad += HandleRewardBasedVideoFailedToLoad;
      rewardBasedVideo.OnAdOpening += HandleRewardBasedVideoOpened;
      rewardBasedVideo.OnAdStarted += HandleRewardBasedVideoStarted;
      rewardBasedVideo.OnAdRewarded += HandleRewardBasedVideoRewarded;
      rewardBasedVideo.OnAdClosed += HandleRewardBasedVideoClosed;
      rewardBasedVideo.OnAdLeavingApplication +=
        HandleRewardBasedVideoLeftApplication;
      rewardBasedEventHandlersSet = true;
    }

    rewardBasedVideo.LoadAd(adRequest, AD_UNIT_ID);
  }

    /// <summary>
    /// Shows only when an ad is loaded; ADService checks canPlay before calling this.
    /// </summary>
    public void Show(Action<bool> callback) {
    is_rewarded = false;
    this.callback = callback;
    if (rewardBasedVideo.IsLoaded()) {
      rewardBasedVideo.Show();
    }
  }


  public bool canPlay() {
    if (rewardBasedVideo.IsLoaded()) {
      return true;
    }
    return false;
  }

    public void HandleRewardBasedVideoLoaded(object sender, EventArgs args) {
  }

  public void HandleRewardBasedVideoFailedToLoad(object sender, EventArgs args) {
  }

  public void HandleRewardBasedVideoOpened(object sender, EventArgs args) {
  }

  public void HandleRewardBasedVideoStarted(object sender, EventArgs args) {
  }

  public void HandleRewardBasedVideoRewarded(object sender, Reward args) {
    is_rewarded = true;
  }

  public void HandleRewardBasedVideoClosed(object sender, EventArgs args) {
   // Reloads only when the closed ad left nothing loaded, so canPlay can turn true again without
   // another init.
   if (!rewardBasedVideo.IsLoaded()) {
      rewardBasedVideo.LoadAd(adRequest, AD_UNIT_ID);
    }
    // The flag still holds the result of the video that just closed, since only Show resets it.
    callback(is_rewarded);
}

  public void HandleRewardBasedVideoLeftApplication(object sender, EventArgs args) {
  }

  void OnDestroy() {
    // When init never attached the handlers, there is nothing to detach.
    if (!rewardBasedEventHandlersSet) return;
    rewardBasedVideo.OnAdLoaded -= HandleRewardBasedVideoLoaded;
    rewardBasedVideo.OnAdFailedToLoad -= HandleRewardBasedVideoFailedToLoad;
    rewardBasedVideo.OnAdOpening -= HandleRewardBasedVideoOpened;
    rewardBasedVideo.OnAdStarted -= HandleRewardBasedVideoStarted;
    rewardBasedVideo.OnAdRewarded -= HandleRewardBasedVideoRewarded;
    rewardBasedVideo.OnAdClosed -= HandleRewardBasedVideoClosed;
    rewardBasedVideo.OnAdLeavingApplication -= HandleRewardBasedVideoLeftApplication;
  }
}
