/*
 * Runs a limited power that picks random red blocks and turns them one by one into level-1 yellow
 * blocks, with camera, sound, vibration and icon effects. init resets the saved use count for a
 * new game. check spends nothing but builds targetBlockList, and exec spends one use and animates
 * the change of that list, so check must run before exec. After the last block, the playing state
 * is restored and bc.mover.movableCheck runs.
 */
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Grants a fixed number of uses per new game and turns up to TARGET_MAX_NUM red blocks per use
/// into level-1 yellow blocks.
/// </summary>
public class ThunderManager : MonoBehaviour
{

    private CommonClasses common;
    private BlockClasses bc;

    private RectTransform thunderIconObj;

    /// <summary>
    /// Filled by check and read by exec; it keeps its previous contents when check returns -1.
    /// </summary>
    private List<Transform> targetBlockList = new List<Transform>();

    /// <summary>
    /// These fields are public, so values set in the Unity inspector replace these defaults.
    /// </summary>
    public int TARGET_MAX_NUM = 7;
    public int USABLE_MAX_NUM = 3;

    private void Awake()
    {
        common = GameObject.Find("CommonClasses").transform.GetComponent<CommonClasses>();
        bc = GameObject.Find("BlockClasses").transform.GetComponent<BlockClasses>();

        thunderIconObj = GameObject.Find("Canvases/UICanvas/Buttons/ThunderIcon").GetComponent<RectTransform>();
    }

    public void init(GameService.BOOT boot) {
        // A loaded game keeps its saved count; any other boot resets it to USABLE_MAX_NUM.
        if (boot == GameService.BOOT.LOAD) return;

        SaveWrapper.setInt(KeyDefine.LAST_THUNDER_COUNT, USABLE_MAX_NUM);
    }

    /// <summary>
    /// Returns -1 when no uses remain. Otherwise it returns the number of chosen blocks plus one,
    /// because count starts at 1 and grows with every block added. With seven red blocks
    /// available, it returns 8.
    /// </summary>
    public int check() {
        if (SaveWrapper.getInt(KeyDefine.LAST_THUNDER_COUNT) <= 0) return -1;

        common.sound.tutorial();

        targetBlockList = new List<Transform>();
        int count = 1;

        Block.BlockInfo info;
        GameObject blockList = GameObject.Find("BlockList");

        // ブロックランダム化
        foreach (var block in blockList.transform.GetComponentsInChildren<Transform>())
        {
            // Shuffling the sibling order makes the first red children met below a random pick
            // rather than the same blocks each time.
            int random_sibling_index = Random.Range(0, blockList.transform.childCount);
            block.SetSiblingIndex(random_sibling_index);
        }

        // 対象作成
        foreach (Transform block in blockList.transform) {
            info = block.GetComponent<Block>().info;

            if (info.type != Block.Type.RED) continue;

            targetBlockList.Add(block);
            // The test runs before the increment: the seventh red block is added when count is 7,
            // the test passes and count ends at 8.
            if (count++ >= TARGET_MAX_NUM) break;
        }

        return count;
    }

    public IEnumerator exec() {
        // The use is spent before any animation starts.
        SaveWrapper.decrementInt(KeyDefine.LAST_THUNDER_COUNT);

        yield return StartCoroutine( common.ui.changeCameraColor(Pallete.GRAY, 1f) );

        common.music.changeVolume(0.5f);

        yield return StartCoroutine(_exec());

        // The playing state returns only after every target has been changed.
        common.game.changeState(GameService.STATE.PLAYING);

        thunderIconObj.DOAnchorPosY(500, 1);
        common.sound.thunderMove(false);

        common.music.changeVolume(AudioManager.Instance.MAX_VOLUME);

        yield return StartCoroutine(common.ui.changeCameraColor(Pallete.LIGHTGRAY, 1f));

        yield return StartCoroutine(bc.mover.movableCheck());
    }

    private IEnumerator _exec() {

        thunderIconObj.DOAnchorPosY(0, 1.5f);

        yield return new WaitForSeconds(0.5f);
        common.sound.thunderMove(true);
        yield return new WaitForSeconds(1.5f);

        foreach (var target in targetBlockList)
        {
            VibrationWrapper.impact(3);
            common.sound.maxLevelup(5);

            thunderIconObj.DOShakeScale(0.5f,2);
            yield return StartCoroutine( common.ui.changeCameraColor(Pallete.LIGHTGRAY, 0.1f) );

            Block block = target.GetComponent<Block>();
            Block.BlockInfo info = block.info;
            SpriteRenderer sr = target.GetComponent<SpriteRenderer>();

            // These effects and rewards use the level, rarity and value read before the type
            // change below.
            block.execRedParticle(info.level);

            bc.animator.win(target.gameObject, 1);
            common.record.incrementCollectionCount(target);
            common.stone.rareDefeat(target.position, info.rarity, info.value);

            sr.DOFade(0, 0.1f);
            // The fixed waits per block are 0.1, 0.3 and 0.5 seconds, so each block takes at least
            // 0.9 seconds plus the camera-color coroutines.
            yield return new WaitForSeconds(0.1f);

            target.gameObject.SetActive(false);

            yield return StartCoroutine( common.ui.changeCameraColor(Pallete.GRAY, 0.3f) );

            yield return new WaitForSeconds(0.3f);

            // The new type and level take effect through updateBlockInfo while the block is
            // reactivated still faded out, and then it fades back in.
            info.type = Block.Type.YELLOW;
            info.level = 1;
            target.gameObject.SetActive(true);

            bc.manager.updateBlockInfo(target.gameObject, info);

            sr.DOFade(1, 0.5f);
            bc.animator.levelUp(target.gameObject, info.level);

            common.sound.play("Item1A");

            yield return new WaitForSeconds(0.5f);
        }

        yield return null;
    }

    public int getNeedStoneCount(int remain_count) {
        int need_stone = 50;
        switch (remain_count)
        {
            case 3:
                need_stone = 3;
                break;
            case 2:
                need_stone = 10;
                break;
            case 1:
                need_stone = 30;
                break;
            default:
                // Any other count, such as 0 or 4, logs an error and returns 50.
                Debug.LogError("例外発生");
                break;
        }
        return need_stone;
    }

}
