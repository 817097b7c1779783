// Stands in for the Unity Ads plug-in (UnityEngine.Advertisements): ready once initialised; a shown video plays to the end.
using System;

namespace UnityEngine.Advertisements
{
	public enum ShowResult { Failed, Skipped, Finished }

	public class ShowOptions
	{
		public Action<ShowResult> resultCallback;
	}

	public static class Advertisement
	{
		static string _gameId;

		public static bool isSupported { get { return true; } }

		public static void Initialize(string gameId)
		{
			_gameId = gameId;
			Debug.Log("Unity Ads: initialised with " + gameId);
		}

		public static bool IsReady() { return !string.IsNullOrEmpty(_gameId); }

		public static void Show(string placementId, ShowOptions options)
		{
			ShowResult result = IsReady() ? ShowResult.Finished : ShowResult.Failed;
			Debug.Log("Unity Ads: show " + (placementId ?? "default placement") + ": " + result);
			if (options != null && options.resultCallback != null) options.resultCallback(result);
		}
	}
}
