/*
 * Keeps the current score, two running totals and the best score, clamps each to [0, 999999999]
 * and persists them through SaveWrapper. Points enter through gainScore, which turns a level into
 * points and passes them to attachCurrentScore. That method updates every counter and tracks
 * whether this game has beaten the record. Each change posts onScoreChange to NotificationCenter,
 * and getScoreRank and getScoreLevel turn a score into display labels.
 */
using UnityEngine;

public class ScoreModel : Tack.SingletonMonoBehaviour<ScoreModel>
{
    public readonly int MIN_VAL = 0;
    public readonly int MAX_VAL = 999999999;
    /// <summary>
    /// Marks that no lowest score exists yet, so the first updateLowestScore call with any score
    /// below 99999999 records it.
    /// </summary>
    public readonly int DEFAULT_LOWEST_SCORE = 99999999;

    //データ
    public int current_score = 0;
    public int total_current_score = 0;
    public int total_all_score = 0;
    public int high_score = 0;

    /// <summary>
    /// Assigned in Start by finding the CommonClasses object. attachCurrentScore reads its ticker,
    /// so that path needs Start to have run.
    /// </summary>
    CommonClasses common;

    void Awake()
    {
        SaveWrapper.getInt(KeyDefine.LOWEST_SCORE, DEFAULT_LOWEST_SCORE);
    }
    void Start()
    {
        common = GameObject.Find("CommonClasses").transform.GetComponent<CommonClasses>();
    }

    /// <summary>
    /// Restores the session from saved values. current_score comes from LAST_CURRENT_SCORE, the key
    /// that save writes, and passes through the clamping setter without being written back.
    /// </summary>
    public void init()
    {
        setCurrentScore(SaveWrapper.getInt(KeyDefine.LAST_CURRENT_SCORE, 0));
        total_current_score = SaveWrapper.getInt(KeyDefine.TOTAL_CURRENT_SCORE, 0);
        total_all_score = SaveWrapper.getInt(KeyDefine.TOTAL_ALL_SCORE, 0);
        high_score = SaveWrapper.getInt(KeyDefine.HIGH_SCORE, 0);
        _scoreNotification();  //監視機能の起動
    }

    public void save(GameService.BOOT boot)
    {
        // A fresh start stores zero so the next init begins from nothing, while continuing keeps
        // the reached score.
        if (boot == GameService.BOOT.INIT)
        {   //始めからの場合
            SaveWrapper.setInt(KeyDefine.LAST_CURRENT_SCORE, 0);
        }
        else
        {   //つづきから
            SaveWrapper.setInt(KeyDefine.LAST_CURRENT_SCORE, current_score);
        }
    }

    //レベルによってポイントを加算します。
    public void gainScore(int level)
    {
        attachCurrentScore(calcGainScore(level));
    }

    /// <summary>
    /// Returns 3 × 3.33^(level − 1), rounded. Level 1 gives 3, level 2 gives 10 (9.99), level 3
    /// gives 33 (33.27) and level 4 gives 111 (110.78). Any level of 1 or less gives 3.
    /// </summary>
    public int calcGainScore(int level)
    {
        float base_num = 3.33f;
        float gain_score = 3f;

        for (int i = 1; i < level; i++)
        {
            gain_score *= base_num;
        }
        return Mathf.RoundToInt(gain_score);
    }

    public void updateRanking()
    {
        RankingUtility.totalscore();
        RankingUtility.bestscore();
        RankingUtility.lowestscore();
    }

    /// <summary>
    /// Reports a new best once per game. The flag set by attachCurrentScore is cleared here, so a
    /// second call returns false until another game beats the record.
    /// </summary>
    public bool updateBestScore()
    {
        if (SaveWrapper.getBool(KeyDefine.IS_HIGH_SCORE_GAME))
        {
            setBestScore(current_score);
            SaveWrapper.setBool(KeyDefine.IS_HIGH_SCORE_GAME, false);
            return true;
        }
        return false;
    }

    public bool updateLowestScore()
    {
        int saved_score = SaveWrapper.getInt(KeyDefine.LOWEST_SCORE, DEFAULT_LOWEST_SCORE);
        if (saved_score > current_score)
        {
            setLowestScore(current_score);
            return true;
        }
        return false;
    }

    /// <summary>
    /// Clamps into [MIN_VAL, MAX_VAL] but does not persist, unlike the other setters.
    /// </summary>
    public void setCurrentScore(int val)
    {
        current_score = Mathf.Min(val, MAX_VAL);
        current_score = Mathf.Max(current_score, MIN_VAL);
        _scoreNotification();
    }
    public void setTotalCurrentScore(int val)
    {
        total_current_score = Mathf.Min(val, MAX_VAL);
        total_current_score = Mathf.Max(total_current_score, MIN_VAL);
        SaveWrapper.setInt(KeyDefine.TOTAL_CURRENT_SCORE, total_current_score);
        _scoreNotification();
    }
    public void setTotalAllScore(int val)
    {
        total_all_score = Mathf.Min(val, MAX_VAL);
        total_all_score = Mathf.Max(total_all_score, MIN_VAL);
        SaveWrapper.setInt(KeyDefine.TOTAL_ALL_SCORE, total_all_score);
        _scoreNotification();
    }
    public void setBestScore(int val)
    {
        high_score = Mathf.Min(val, MAX_VAL);
        high_score = Mathf.Max(high_score, MIN_VAL);
        SaveWrapper.setInt(KeyDefine.HIGH_SCORE, high_score);
        _scoreNotification();
        NotificationCenter.DefaultCenter.PostNotification(this, "onBestScoreChange");
    }
    public void setLowestScore(int score)
    {
        score = Mathf.Min(score, MAX_VAL);
        score = Mathf.Max(score, MIN_VAL);
        SaveWrapper.setInt(KeyDefine.LOWEST_SCORE, score);
        _scoreNotification();
    }

    //---------- add method ---------- 
    public void attachCurrentScore(int val)
    {
        attachTotalCurrentScore(val);
        attachTotalAllScore(val);

        int temp = (current_score + val);
        temp = Mathf.Min(temp, MAX_VAL);
        temp = Mathf.Max(temp, MIN_VAL);
        current_score = temp;
        SaveWrapper.setInt(KeyDefine.CURRENT_SCORE, current_score);

        // The first time a game beats the record, this sets IS_HIGH_SCORE_GAME and, if the old
        // record was at least 200, adds a ticker line carrying that old record. Later gains in the
        // same game only raise high_score, which setBestScore saves and announces.
        if (current_score > high_score)
        {
            if (!SaveWrapper.getBool(KeyDefine.IS_HIGH_SCORE_GAME, false))
            {
                SaveWrapper.setBool(KeyDefine.IS_HIGH_SCORE_GAME, true);
                if (_isHighScoreUpdateTickerShowable(high_score))
                {
                    common.ticker.add(StringManager.Instance.get("TICKER_UPDATE_HIGHSCORE", high_score.ToString()));
                }
            }
            high_score = current_score;
            setBestScore(high_score);
        }
        _scoreNotification();
    }

    private bool _isHighScoreUpdateTickerShowable(int score)
    {
        int limitScore = 200;
        return (score >= limitScore);
    }

    public void attachTotalCurrentScore(int val)
    {
        int temp = (total_current_score + val);
        temp = Mathf.Min(temp, MAX_VAL);
        temp = Mathf.Max(temp, MIN_VAL);
        total_current_score = temp;
        SaveWrapper.setInt(KeyDefine.TOTAL_CURRENT_SCORE, total_current_score);
        _scoreNotification();
    }
    public void attachTotalAllScore(int val)
    {
        int temp = (total_all_score + val);
        temp = Mathf.Min(temp, MAX_VAL);
        temp = Mathf.Max(temp, MIN_VAL);
        total_all_score = temp;
        SaveWrapper.setInt(KeyDefine.TOTAL_ALL_SCORE, total_all_score);
        _scoreNotification();
        NotificationCenter.DefaultCenter.PostNotification(this, "onTotalScoreChange");
    }


    //---------- util methods ----------
    public string getScoreRank(int score)
    {
        // Splits the score into its last five decimal digits, ones first, so 25480 gives 0, 8, 4,
        // 5, 2. Only the hundreds, thousands and ten-thousands digits are used, so 125480 ranks
        // the same as 25480.
        int temp = score;
        int[] tempList = new int[5];
        tempList[0] = temp % 10;
        temp /= 10;
        tempList[1] = temp % 10;
        temp /= 10;
        tempList[2] = temp % 10;
        temp /= 10;
        tempList[3] = temp % 10;
        temp /= 10;
        tempList[4] = temp % 10;
        temp /= 10;
        // Builds the ten-thousands prefix, the thousands letter and the hundreds suffix, so 25480
        // becomes "HYPER " + "SSS" + "+" = "HYPER SSS+".
        string targetScoreRank = _get10000Score(tempList[4]) + _get1000Score(tempList[3]) + _get100Score(tempList[2]);

        // Below 1000 the digit result is replaced by a coarse C, D or E grade.
        if (score < 1000)
        {
            targetScoreRank = _getLowScoreRank(score);
        }
        return StringManager.Instance.get("WORD_RANK") + ": " + targetScoreRank;
    }

    private string _getLowScoreRank(int score)
    {
        string targetScoreRank = string.Empty;
        if (score >= 700)
        {
            targetScoreRank = "C";
        }
        else if (score >= 300)
        {
            targetScoreRank = "D";
        }
        else
        {
            targetScoreRank = "E";
        }
        return targetScoreRank;

    }

    /// <summary>
    /// Each name ends in a space that separates it from the thousands rank, and a zero digit adds
    /// no prefix.
    /// </summary>
    private string _get10000Score(int i)
    {
        string s = string.Empty;

        switch (i)
        {
            case 9: s = "MAGIC "; break;
            case 8: s = "DIAMOND "; break;
            case 7: s = "PLATINUM "; break;
            case 6: s = "GOLD "; break;
            case 5: s = "SILVER "; break;
            case 4: s = "BRONZE "; break;
            case 3: s = "ULTRA "; break;
            case 2: s = "HYPER "; break;
            case 1: s = "SUPER "; break;
            case 0:

            default: s = string.Empty; break;
        }
        return s;
    }

    private string _get1000Score(int i)
    {
        string s = string.Empty;

        switch (i)
        {
            case 9: s = "GOD"; break;
            case 8: s = "MASTER"; break;
            case 7: s = "PRO"; break;
            case 6: s = "DX"; break;
            case 5: s = "SSS"; break;
            case 4: s = "SS"; break;
            case 3: s = "S"; break;
            case 2: s = "A"; break;
            case 1: s = "B"; break;
            case 0:
            default: s = "C"; break;
        }

        return s;
    }

    /// <summary>
    /// A hundreds digit of 0–3 adds nothing, 4–6 adds "+", and 7–9 adds "++".
    /// </summary>
    private string _get100Score(int i)
    {
        string s = string.Empty;

        switch (i)
        {
            case 7:
            case 8:
            case 9: s = "++"; break;

            case 4:
            case 5:
            case 6: s = "+"; break;

            case 0:
            case 1:
            case 2:
            case 3:
            default: s = string.Empty; break;
        }
        return s;
    }

    /// <summary>
    /// Maps a score to level 1–6 by fixed thresholds, so 2500 gives 4 and 499 gives 1.
    /// </summary>
    public int getScoreLevel(int score)
    {
        int rank_level = 1;
        if (score >= 4000)
        {
            rank_level = 6;
        }
        else if (score >= 3000)
        {
            rank_level = 5;
        }
        else if (score >= 2000)
        {
            rank_level = 4;
        }
        else if (score >= 1000)
        {
            rank_level = 3;
        }
        else if (score >= 500)
        {
            rank_level = 2;
        }
        else
        {
            rank_level = 1;
        }
        return rank_level;
    }

    //スコアの監視用
    void _scoreNotification()
    {
        NotificationCenter.DefaultCenter.PostNotification(this, "onScoreChange");
    }
}
