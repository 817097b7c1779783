/*
 * Wraps Unity's Social API for Game Center. Auth starts sign-in, and its callback stores the
 * result in a static flag that IsAvailable reads back. ReportScore and GetRank forward leaderboard
 * calls and log the outcomes.
 */
using System;
using UnityEngine;
using UnityEngine.SocialPlatforms;
using UnityEngine.SocialPlatforms.GameCenter;

public class GameCenter {
    /// <summary>
    /// Stays false until the first authentication callback runs.
    /// </summary>
    static bool isAvailable = false;

    // 認証処理
    public static void Auth() {
        Social.localUser.Authenticate(ProcessAuthentication);
    }

    // 認証処理
    private static void ProcessAuthentication(bool success) {
        // Stored on failure too, so a later failed Auth sets IsAvailable back to false.
        isAvailable = success;
        
        if (success) {
            Debug.Log("Authenticated, checking achievements");
        } else {
            Debug.Log("Failed to authenticate");
        }
    }

    // リーダーボードのUIを表示します
    public static void ShowLeaderboardUI() {
        Social.ShowLeaderboardUI();
    }

    // スコアを報告します
    public static void ReportScore(string leaderboardID, long score, System.Action<bool> callback = null) {
        Debug.Log("スコア " + score + " を次の Leaderboard に報告します。" + leaderboardID);

        Social.ReportScore(score, leaderboardID, (bool success) => {
            Debug.Log(success ? "スコア報告は成功しました" : "スコア報告は失敗しました");
            // The caller's callback is optional, so a report without one still completes.
            callback?.Invoke(success);
        });
    }

    // 順位を取得
    public static void GetRank(string leaderboardID, Action<int> callback) {
        Social.LoadScores(leaderboardID, (scores) => {
            if (scores.Length > 0) {
                Debug.Log("Got " + scores.Length + " scores");
                string lb = "Leaderboard:\n";

                foreach (IScore score in scores) {
                    lb += "\t" + score.userID + " " + score.formattedValue + " " + score.date + " " + score.rank + "\n";
                }
                Debug.Log(lb);
                // Passes the rank of the first entry in the loaded array.
                callback(scores[0].rank);
                return;
            }

            // An empty score list gives the callback 0 as the rank.
            callback(0);
        });
    }

    // 認証されているかどうかを返します
    public static bool IsAvailable() {
        return isAvailable;
    }
}
