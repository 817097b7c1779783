using UnityEngine;

/// <summary>
/// Sign-in and score reports to the leaderboards, through GameCenter.
/// </summary>
public static class RankingUtility {

	public static void Auth() {
		GameCenter.Auth();
	}

	public static void totalscore() {
		_report(Define.LEADERBOARD_TOTAL_SCORE, KeyDefine.TOTAL_ALL_SCORE);
	}

	public static void bestscore() {
		_report(Define.LEADERBOARD_BEST_SCORE, KeyDefine.HIGH_SCORE);
	}

	public static void lowestscore() {
		_report(Define.LEADERBOARD_LOWEST_SCORE, KeyDefine.LOWEST_SCORE);
	}

	// Only a signed-in player's saved scores are sent.
	private static void _report(string leaderboard_id, string key) {
		if (!GameCenter.IsAvailable() || !PlayerPrefs.HasKey(key)) return;
		GameCenter.ReportScore(leaderboard_id, SaveWrapper.getInt(key));
	}
}
