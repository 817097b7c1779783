/*
 * Keeps the player's stone count as a singleton, saving it through SaveWrapper and posting an
 * "onStoneChange" notification on every change. init loads the saved count and resets two
 * got-stone flags; gain and use both route through one clamping step. rareDefeat awards stones and
 * spawns particles, and getGameoverStone maps a score level to a reward. Start must have resolved
 * the CommonClasses reference before rareDefeat or getGameoverStone run.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace Sick {
public class StoneModel: Tack.SingletonMonoBehaviour<StoneModel> {

    public readonly int MAX_VAL = 99999;
    /// <summary>
    /// Left at its default of 0, so the count never goes below zero.
    /// </summary>
    public readonly int MIN_VAL;

    /// 課金で取得可能な最大値
	public readonly int MAX_PURCHASE_VAL = 2000;

    /// 現在の欠片数
	public int have_count;

    private CommonClasses common;
    private BlockClasses bc;

	//---------------------------------------------
	// Mono Base

	void Start ()
	{
        common = GameObject.Find("CommonClasses").transform.GetComponent<CommonClasses>();
        bc = GameObject.Find("BlockClasses").transform.GetComponent<BlockClasses>();
	}

	public void init() {
        SaveWrapper.setBool(KeyDefine.IS_GOT_GAMEOVER_STONE, false);
        SaveWrapper.setBool(KeyDefine.IS_GOT_REWARD_STONE, false);

        have_count = SaveWrapper.getInt(KeyDefine.CURRENT_STONE_COUNT);
		_stoneNotification();
	}

	//---------------------------------------------
	// Public Functions

    public IEnumerator particle(Vector3 startPos, int create_num, float wait_time)
    {
        // Clamps the particle count to 1..100, so 0 spawns one and 250 spawns 100.
        create_num = Mathf.Min(create_num, 100);
        create_num = Mathf.Max(create_num, 1);
        for (int i = 0; i < create_num; ++i) {
            Instantiate((GameObject)Resources.Load("Prefab/effect/ThunderParticle"), startPos, Quaternion.identity);
            yield return new WaitForSeconds(wait_time);
        }
    }

    /// 欠片を獲得
    public void gain(int gain_val) {
        attachCurrentStone(gain_val);
    }

    /// 欠片を使用
    public void use(int use_val) {
        // Negates the amount so spending shares the clamp and save path; use(30) at 10 stones
        // leaves 0.
        attachCurrentStone(-1 * use_val);
     }

    /// 現在の欠片を加減算
    private void attachCurrentStone(int val) {
        var new_val = have_count + val;
        // Example: 99990 plus 20 gives 100010, stored as 99999.
        new_val = Mathf.Min(new_val, MAX_VAL);
        new_val = Mathf.Max(new_val, MIN_VAL);
        have_count = new_val;
        SaveWrapper.setInt(KeyDefine.CURRENT_STONE_COUNT, have_count);
        _stoneNotification();
    }

    public void rareDefeat(Vector3 pos, int rarity = 0, int value = 0) {
        // Only rarity and value from 1 to 5 award stones; anything else returns silently.
        if (rarity <= 0 || value <= 0) { return; }
        if (rarity >= 6 || value >= 6) { return; }

        common.sound.rare();
        var stone_str = StringManager.Instance.get("WORD_STONE");
        var ticker = StringManager.Instance.get("TICKER_RARE_DEFEAT01");
        ticker += '\n' + StringManager.Instance.get("TICKER_RARE_DEFEAT02", stone_str, value.ToString());
        common.ticker.add(ticker);

        common.stone.gain(value);
        StartCoroutine(common.stone.particle(pos, value, 0.2f));
    }

    /// ゲームオーバー時に付与する欠片の数
    public int getGameoverStone(int score) {
        // Levels outside 1..6 fall to the default and yield 0; level 4 yields 3.
        var stone_num = 0;
        var score_level = common.score.getScoreLevel(score);
        switch (score_level) {
            case  6: stone_num = 5; break; //a4
            case  5: stone_num = 4; break; //a3
            case  4: stone_num = 3; break; //a2
            case  3: stone_num = 2; break; //a1
            case  2: stone_num = 1; break; //b
            case  1: stone_num = 0; break; //c
            default: break;
        }
        return stone_num;
    }

	//---------------------------------------------
	// Notifer Functions..

	private void _stoneNotification ()
	{
		NotificationCenter.DefaultCenter.PostNotification (this, "onStoneChange");
	}
}

} // namespace Sick
