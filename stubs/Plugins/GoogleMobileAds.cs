// Stands in for the Google Mobile Ads plug-in: an ad loads when asked; showing it raises opening, reward and closed.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace GoogleMobileAds.Api
{
	public class AdRequest
	{
		public List<string> testDevices = new List<string>();

		public class Builder
		{
			AdRequest _request = new AdRequest();

			public Builder AddTestDevice(string deviceId) { _request.testDevices.Add(deviceId); return this; }
			public AdRequest Build() { return _request; }
		}
	}

	public class Reward : EventArgs { }

	public class InterstitialAd
	{
		public event EventHandler OnAdClosed;

		string _unitId;
		bool _loaded, _destroyed;

		public InterstitialAd(string unitId) { _unitId = unitId; }

		public void LoadAd(AdRequest request)
		{
			// Loading succeeds at once for any non-empty unit id, where the real ad loads over the
			// network and may fail.
			_loaded = !_destroyed && !string.IsNullOrEmpty(_unitId);
			Debug.Log("AdMob: interstitial " + _unitId + (_loaded ? " loaded" : " failed to load"));
		}

		public void Show()
		{
			if (!_loaded) { Debug.Log("AdMob: interstitial " + _unitId + " not loaded, nothing shown"); return; }
			_loaded = false;
			Debug.Log("AdMob: interstitial " + _unitId + " shown and closed");
			if (OnAdClosed != null) OnAdClosed(this, EventArgs.Empty);
		}

		public void Destroy() { _destroyed = true; _loaded = false; }
	}

	public class RewardBasedVideoAd
	{
		static RewardBasedVideoAd _instance;
		public static RewardBasedVideoAd Instance { get { return _instance ?? (_instance = new RewardBasedVideoAd()); } }

		public event EventHandler<EventArgs> OnAdLoaded, OnAdFailedToLoad, OnAdOpening, OnAdStarted, OnAdClosed, OnAdLeavingApplication;
		public event EventHandler<Reward> OnAdRewarded;

		bool _loaded;

		public void LoadAd(AdRequest request, string unitId)
		{
			_loaded = !string.IsNullOrEmpty(unitId);
			Debug.Log("AdMob: reward video " + unitId + (_loaded ? " loaded" : " failed to load"));
			// OnAdLoaded or OnAdFailedToLoad fires inside LoadAd itself, where the plug-in raises
			// it later.
			_raise(_loaded ? OnAdLoaded : OnAdFailedToLoad, EventArgs.Empty);
		}

		public bool IsLoaded() { return _loaded; }

		public void Show()
		{
			if (!_loaded) { Debug.Log("AdMob: reward video not loaded, nothing shown"); return; }
			_loaded = false;
			Debug.Log("AdMob: reward video shown to the end, rewarded and closed");
			_raise(OnAdOpening, EventArgs.Empty);
			_raise(OnAdStarted, EventArgs.Empty);
			// The reward is always given, as if every video were watched to the end.
			_raise(OnAdRewarded, new Reward());
			_raise(OnAdClosed, EventArgs.Empty);
		}

		// The ad outlives scenes: handlers of a destroyed behaviour are skipped.
		void _raise<T>(EventHandler<T> handler, T args)
		{
			if (handler == null) return;
			foreach (EventHandler<T> h in handler.GetInvocationList())
				if (!(h.Target is UnityEngine.Object owner) || owner != null) h(this, args);
		}
	}
}
