// Stands in for the Unity engine: Social and UnityEngine.SocialPlatforms, a sign-in and leaderboard kept in memory.
using System;
using System.Collections.Generic;
using UnityEngine.SocialPlatforms;

namespace UnityEngine.SocialPlatforms
{
	public interface ILocalUser
	{
		string id { get; }
		string userName { get; }
		bool authenticated { get; }
		void Authenticate(Action<bool> callback);
	}

	public interface IScore
	{
		string leaderboardID { get; }
		long value { get; }
		string formattedValue { get; }
		string userID { get; }
		DateTime date { get; }
		int rank { get; }
	}
}

namespace UnityEngine.SocialPlatforms.GameCenter
{
	// The game names this namespace only; off iOS nothing in it is used.
	public static class GameCenterPlatform { }
}

namespace UnityEngine
{
	public static class Social
	{
		class LocalUser : ILocalUser
		{
			public string id { get { return "local"; } }
			public string userName { get { return "Player"; } }
			public bool authenticated { get; set; }

			public void Authenticate(Action<bool> callback) {
				authenticated = true;
				Debug.Log("Social: signed in as " + userName);
				callback?.Invoke(true);
			}
		}

		class Score : IScore
		{
			public string leaderboardID { get; set; }
			public long value { get; set; }
			public string formattedValue { get { return value.ToString(); } }
			public string userID { get; set; }
			public DateTime date { get; set; }
			public int rank { get; set; }
		}

		static LocalUser _user = new LocalUser();
		// board → the latest score the local user reported there
		static readonly Dictionary<string, Score> _boards = new Dictionary<string, Score>();

		public static ILocalUser localUser { get { return _user; } }

		public static void ReportScore(long score, string board, Action<bool> callback) {
			bool ok = _user.authenticated;
			if (ok) _boards[board] = new Score { leaderboardID = board, value = score, userID = _user.id, date = DateTime.Now, rank = 1 };
			Debug.Log("Social: report " + score + " to " + board + (ok ? "" : " refused, not signed in"));
			callback?.Invoke(ok);
		}

		// Signed in: the board's entries (only the local user's), best rank first.
		public static void LoadScores(string board, Action<IScore[]> callback) {
			Score s;
			IScore[] scores = _user.authenticated && _boards.TryGetValue(board, out s) ? new IScore[] { s } : new IScore[0];
			Debug.Log("Social: load " + board + ", " + scores.Length + " scores");
			callback?.Invoke(scores);
		}

		public static void ShowLeaderboardUI() {
			string text = "Social: leaderboards";
			foreach (Score s in _boards.Values) text += " " + s.leaderboardID + "=" + s.value;
			Debug.Log(text);
		}

		// Signed out, boards empty (for the host between runs).
		internal static void reset() {
			_user = new LocalUser();
			_boards.Clear();
		}
	}
}
