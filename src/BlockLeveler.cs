/*
 * Tracks the highest level reached for each LevelType in currentMaxLevel, loaded from SaveWrapper
 * by init and written back or reset by save. updateMaxLevel only ever raises a value, and each
 * raise updates its UI text. Some kinds also play sounds, change the music track or pass the level
 * to the record keeper. setBlockLevel writes a level into one block's info and its child text.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class BlockLeveler : MonoBehaviour {

    CommonClasses common;
    BlockClasses bc;

    /// <summary>
    /// init must have run before updateMaxLevel or save, since reading a key that was never set
    /// throws.
    /// </summary>
    public Dictionary<LevelType, int> currentMaxLevel = new Dictionary<LevelType, int>();
	
	public enum LevelType {
		RED_APPEAR,
		BLUE_CREATE,
		YELLOW_CREATE,
		DEFEAT,
		GET,
	}

	void Start () {
		common = GameObject.Find("CommonClasses").transform.GetComponent<CommonClasses>();
		bc = GameObject.Find("BlockClasses").transform.GetComponent<BlockClasses>();
	}

	public void init() {
		// Saved values that are missing start at 1; common is set in Start, so this needs Start to
		// have run.
		currentMaxLevel[BlockLeveler.LevelType.RED_APPEAR] = SaveWrapper.getInt(KeyDefine.LAST_MAX_LEVEL_RED, 1);
        currentMaxLevel[BlockLeveler.LevelType.BLUE_CREATE] = SaveWrapper.getInt(KeyDefine.LAST_MAX_LEVEL_BLUE, 1);
        currentMaxLevel[BlockLeveler.LevelType.YELLOW_CREATE] = SaveWrapper.getInt(KeyDefine.LAST_MAX_LEVEL_YELLOW, 1);
		currentMaxLevel[BlockLeveler.LevelType.DEFEAT] = SaveWrapper.getInt(KeyDefine.LAST_MAX_LEVEL_DEFEAT, 1);
		currentMaxLevel[BlockLeveler.LevelType.GET] = SaveWrapper.getInt(KeyDefine.LAST_MAX_LEVEL_GET, 1);
		common.ui.updateMaxLevelUI();
	}
	
	public void save(GameService.BOOT boot) {
		// A fresh start stores 1 for red, blue and yellow and 0 for defeat and get, in place of
		// the current maxima.
		if (boot == GameService.BOOT.INIT) {
			// リセット
			SaveWrapper.setInt(KeyDefine.LAST_MAX_LEVEL_RED, 1);
			SaveWrapper.setInt(KeyDefine.LAST_MAX_LEVEL_BLUE, 1);
			SaveWrapper.setInt(KeyDefine.LAST_MAX_LEVEL_YELLOW, 1);
			SaveWrapper.setInt(KeyDefine.LAST_MAX_LEVEL_DEFEAT, 0);
			SaveWrapper.setInt(KeyDefine.LAST_MAX_LEVEL_GET, 0);
		} else {
			SaveWrapper.setInt(KeyDefine.LAST_MAX_LEVEL_RED, currentMaxLevel[LevelType.RED_APPEAR]);
            SaveWrapper.setInt(KeyDefine.LAST_MAX_LEVEL_BLUE, currentMaxLevel[LevelType.BLUE_CREATE]);
            SaveWrapper.setInt(KeyDefine.LAST_MAX_LEVEL_YELLOW, currentMaxLevel[LevelType.YELLOW_CREATE]);
			SaveWrapper.setInt(KeyDefine.LAST_MAX_LEVEL_DEFEAT, currentMaxLevel[LevelType.DEFEAT]);
			SaveWrapper.setInt(KeyDefine.LAST_MAX_LEVEL_GET, currentMaxLevel[LevelType.GET]);
		}
	}
	
	public void setBlockLevel(GameObject block, int level) {
		Block blockClass = block.transform.GetComponent<Block>();
		// Expects a child at Canvas/Text carrying a UI Text component that shows the number.
		Text text = block.transform.Find("Canvas/Text").gameObject
			.transform.GetComponent<Text>();

		blockClass.info.level = level;
		text.text = level.ToString();
	}

	public void updateMaxLevel(LevelType type, int next_level) {
		switch(type) {
			case LevelType.RED_APPEAR:
				// Equal or lower levels change nothing; with 4 stored, a 5 raises it and plays the
				// boss alert, and a second 5 is ignored.
				if(currentMaxLevel[type] < next_level) {
					currentMaxLevel[type] = next_level;
					common.ui.changeMaxLevelText(type, next_level);

                    common.sound.bossAlert(next_level);

                    if (common.record.updateMaxLevelRecord(KeyDefine.HIGH_RED_APPEAR_LEVEL, next_level))
                    {
                    }
				}
			break;

			case LevelType.BLUE_CREATE:
                if (currentMaxLevel[type] < next_level)
                {
                    currentMaxLevel[type] = next_level;
                    common.ui.changeMaxLevelText(type, next_level);

                    common.sound.maxLevelup(next_level);
					// Raises for blue and yellow both play the level-up sound and move to the next
					// music track.
					common.music.nextTrack();
				}
			break;

			case LevelType.YELLOW_CREATE:
                if (currentMaxLevel[type] < next_level)
                {
                    currentMaxLevel[type] = next_level;
                    common.ui.changeMaxLevelText(type, next_level);

                    common.sound.maxLevelup(next_level);
					common.music.nextTrack();
				}
			break;

			case LevelType.DEFEAT:
                if (currentMaxLevel[type] < next_level)
                {
                    // Raises for defeat and get only update the stored value and its text.
                    currentMaxLevel[type] = next_level;
                    common.ui.changeMaxLevelText(type, next_level);
                }
            break;

			case LevelType.GET:
				if (currentMaxLevel[type] < next_level) {
					currentMaxLevel[type] = next_level;
					common.ui.changeMaxLevelText(type, next_level);
				}
			break;
		} 
	}
}
