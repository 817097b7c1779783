/*
 * Keeps a shuffled queue of pending blocks in waitBlockInfoList and spawns from its front until
 * bc.manager.current_block_count reaches MAX_STAGE_BLOCK_COUNT. On a fresh game, blocks fill the
 * grid column by column using tmp_col and tmp_row. After that, each new block enters at the edge
 * opposite bc.manager.prevDeleteDir, in the freed column or row. loadBlock rebuilds the saved
 * board and queue from SaveWrapper, then tops up the stage. Every spawn starts two cells outside
 * its target and is animated in, with a grid-to-world conversion that depends on whether the
 * tutorial is running.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;

public class BlockGenerator : MonoBehaviour {

	// params
	public GameObject BlockPrefab;
	public int tmp_col = 0;
	public int tmp_row = 0;
	/// <summary>
	/// Count of red blocks queued so far, kept across sessions through save and init; each new red
	/// entry raises it and looks up its level from it.
	/// </summary>
	public int red_block_appear_count = 0;
	public List<Block.BlockInfo> waitBlockInfoList = new List<Block.BlockInfo>();
    /// <summary>
    /// True only for a BOOT.INIT start until the first generateBlock finishes; selects grid fill
    /// over edge entry in _postBlock.
    /// </summary>
    public bool is_init = true;

    	
	public Dir dir;
	public enum Dir{
		UP, LEFT, RIGHT, DOWN
	}

	// 1ブロック分のブロックの種類別リスト数
	private int LIST_BLOCK_RED = 6;
	private int LIST_BLOCK_BLUE = 9;
	private int LIST_BLOCK_YELLOW = 10;
	
	CommonClasses common;
	BlockClasses bc;

	void Awake () {
		common = GameObject.Find("CommonClasses").transform.GetComponent<CommonClasses>();
		bc = GameObject.Find("BlockClasses").transform.GetComponent<BlockClasses>();
	}

	public void init(GameService.BOOT boot) {
        is_init = boot == GameService.BOOT.INIT;
        // 初期ブロック生成用変数
		tmp_col = 0;
		tmp_row = 0;
		red_block_appear_count = SaveWrapper.getInt(KeyDefine.LAST_RED_BLOCK_APPEAR_COUNT);
	}
	
	public void save(GameService.BOOT boot) {
		// リセット
		if (boot == GameService.BOOT.INIT) {
			SaveWrapper.setInt(KeyDefine.SAVE_WAIT_BLOCK_COUNT, waitBlockInfoList.Count);
			SaveWrapper.setInt(KeyDefine.LAST_RED_BLOCK_APPEAR_COUNT, 0);
			return;
		}
		SaveWrapper.setInt(KeyDefine.SAVE_WAIT_BLOCK_COUNT, waitBlockInfoList.Count);
		SaveWrapper.setInt(KeyDefine.LAST_RED_BLOCK_APPEAR_COUNT, red_block_appear_count);
	}

	public IEnumerator generateBlock() {
		yield return new WaitForSeconds(0.03f);

		int stage_exist_block_count = bc.manager.current_block_count;
		int shortage_block_count = bc.manager.MAX_STAGE_BLOCK_COUNT - stage_exist_block_count;

		if (shortage_block_count <= 0) yield break;

		// The queue is built only when empty, so a queue restored by loadBlock is used up before
		// any new one is made.
		yield return StartCoroutine(_prepareWaitBlockList());
		yield return StartCoroutine(_postBlock(shortage_block_count));

        is_init = false;
	}

	public IEnumerator loadBlock() {
		List<List<int>> postedList = new List<List<int>>();
		List<List<int>> waitList = new List<List<int>>();

		for (int col = 0; col < bc.manager.MAX_COL; col++) {
			for (int row = 0; row < bc.manager.MAX_ROW; row++) {
				// Board entries are read column by column, each row of a column in turn; each
				// saved list is [id, col, row, level, type, rarity, value].
				postedList.Add(SaveWrapper.getList<int>(KeyDefine.SAVE_BLOCK_ID_ + col + row));
			}
		}
		int save_wait_block_count = SaveWrapper.getInt(KeyDefine.SAVE_WAIT_BLOCK_COUNT);
		for (int a = 0; a < save_wait_block_count; a++) {
			// Queue entries use [id, level, type, rarity, value]; how many to read comes from the
			// count that save stored.
			waitList.Add(SaveWrapper.getList<int>(KeyDefine.SAVE_WAIT_BLOCK_ID_ + a));
		}

		yield return StartCoroutine(_loadWaitBlockList(waitList));
		yield return StartCoroutine(_postLoadedBlock(postedList));
		yield return StartCoroutine(generateBlock());
	}

	public void resetWaitBlockList() {
		bc.generator.waitBlockInfoList.Clear();
	}

	IEnumerator _loadWaitBlockList(List<List<int>> waitList) {
		List<Block.BlockInfo> lastWaitList = new List<Block.BlockInfo>();

		foreach (List<int> data in waitList) {
			Block.BlockInfo tmp = new Block.BlockInfo();
			tmp.id = data[0];
			tmp.level = data[1];
			tmp.type = (Block.Type) data[2];
			tmp.rarity = data[3];
			tmp.value = data[4];
			tmp.is_loaded = true;

			lastWaitList.Add(tmp);
		}

		Debug.Log("既存ブロックリスト読込開始...");
		resetWaitBlockList();

		waitBlockInfoList = lastWaitList;
		yield return null;
	}

	IEnumerator _postLoadedBlock(List<List<int>> postedList) {
		foreach (List<int> postedData in postedList) {
			Block.BlockInfo info = new Block.BlockInfo();
			info.id = postedData[0];
			info.col_pos = postedData[1];
			info.row_pos = postedData[2];
			info.level = postedData[3];
			info.type = (Block.Type) postedData[4];
			info.rarity = postedData[5];
			info.value = postedData[6];
			info.is_loaded = true;

			// Loaded blocks drop in from two rows above their saved cell.
			Vector3 from_pos = convertPosition(info.col_pos, info.row_pos + 2);

			yield return StartCoroutine(_commonSuffixLoadedBlock(info, from_pos));
		}
		yield return null;
	}

	public float _getBlockHeight() {
		float delta;
		if (GameService.state == GameService.STATE.TUTORIAL) {
			delta = 2.65f;
		} else {
			delta = 1.65f;
		}
		return delta;
	}

	public float _getBlockWidth() {
		float delta;
		if (GameService.state == GameService.STATE.TUTORIAL) {
			delta = 2.22f;
		} else {
			delta = 1.22f;
		}
		return delta;
	}

	float _getBlockMostLeftX() {
		float destin_x;
		if (GameService.state == GameService.STATE.TUTORIAL) {
			destin_x = -1.1f;
		} else {
			destin_x = -2.45f;
		}
		return destin_x;
	}

	float _getBlockMostBottomY() {
		float destin_y;
		if (GameService.state == GameService.STATE.TUTORIAL) {
			destin_y = -2f;
		} else {
			destin_y = -3.3f;
		}
		return destin_y;
	}

	IEnumerator _prepareWaitBlockList() {
		// 生成対象ブロック選択
		if (waitBlockInfoList.Count >= 1) {
			yield break;
		}

		Debug.Log("新規ブロックリスト作成開始...");

		resetWaitBlockList();
		int make_red_count = 0;
		int make_blue_count = 0;
		int make_yellow_count = 0;

		// Types go out in fixed order: the first 6 entries red, the next 9 blue, the next 10
		// yellow; past 25 entries no branch matches and type stays as BlockInfo starts it.
		for (int i = 0; i < bc.manager.MAX_STAGE_BLOCK_COUNT; i++) {
			Block.BlockInfo info = new Block.BlockInfo();
			info.id = bc.manager.last_block_id++;

			if (make_red_count != LIST_BLOCK_RED) {
				info.type = Block.Type.RED;
				make_red_count++;
			} else if (make_blue_count != LIST_BLOCK_BLUE) {
				info.type = Block.Type.BLUE;
				make_blue_count++;
			} else if (make_yellow_count != LIST_BLOCK_YELLOW) {
				info.type = Block.Type.YELLOW;
				make_yellow_count++;
			}

			// 前回出現経過数をもとにレベル算出
			info.level = _getGenerateBlockLevel(info);
			waitBlockInfoList.Add(info);
		}
		//  リストシャッフル
		for (int i = 0; i < waitBlockInfoList.Count; i++) {
			Block.BlockInfo tmp = waitBlockInfoList[i];
			int ran = Random.Range(i, waitBlockInfoList.Count);

			waitBlockInfoList[i] = waitBlockInfoList[ran];
			waitBlockInfoList[ran] = tmp;
		}
		yield return null;
	}

	IEnumerator _postBlock(int generate_count) {
		// Always takes from index 0: i-- undoes the increment and generate_count-- keeps the count
		// in step, so exactly generate_count blocks are removed from the front. A list that runs
		// out on the way is made anew.
		for (int i = 0; i < generate_count; i++) {
			if (waitBlockInfoList.Count == 0) yield return StartCoroutine(_prepareWaitBlockList());
			Block.BlockInfo info = waitBlockInfoList[i];
			waitBlockInfoList.RemoveAt(i);
			i--;
			generate_count--;

			Vector3 from_pos = default(Vector3);

			if (is_init) {
				//  座標割り振り
				info.col_pos = _getInitColPosition();
				info.row_pos = _getInitRowPosition(info.col_pos);
				from_pos = convertPosition(info.col_pos, info.row_pos + 2);
			} else {
				// The new block takes the freed line. After an UP delete it enters row 0 of that
				// column from two rows below; DOWN uses the top row from above, LEFT the last
				// column from the right, and RIGHT column 0 from the left. Any other value leaves
				// from_pos at zero.
				switch (bc.manager.prevDeleteDir) {
					case BlockMover.Dir.UP:
						info.col_pos = bc.manager.prevDeleteInfo.col_pos;
						info.row_pos = 0;
						from_pos	 = convertPosition(info.col_pos, info.row_pos - 2);
						break;
					case BlockMover.Dir.DOWN:
						info.col_pos = bc.manager.prevDeleteInfo.col_pos;
						info.row_pos = bc.manager.MAX_ROW - 1;
						from_pos	 = convertPosition(info.col_pos, info.row_pos + 2);
						break;
					case BlockMover.Dir.LEFT:
						info.col_pos = bc.manager.MAX_COL - 1;
						info.row_pos = bc.manager.prevDeleteInfo.row_pos;
						from_pos	 = convertPosition(info.col_pos + 2, info.row_pos);
						break;
					case BlockMover.Dir.RIGHT:
						info.col_pos = 0;
						info.row_pos = bc.manager.prevDeleteInfo.row_pos;
						from_pos	 = convertPosition(info.col_pos - 2, info.row_pos);
						break;
				}
			}
			yield return StartCoroutine(_commonSuffixLoadedBlock(info, from_pos));
		}
		yield return null;
	}

	IEnumerator _commonSuffixLoadedBlock(Block.BlockInfo info, Vector3 from_pos) {
		Vector3 to_pos = convertPosition(info.col_pos, info.row_pos);

		// ブロック発生
		GameObject blockObj = Instantiate(
			BlockPrefab, from_pos, transform.rotation);
		(blockObj.transform.GetComponent<SpriteRenderer>()).DOFade(1f, 0.1f);
		common.sound.blockAppear();

		// Bossキャラ出現音
		_bossAlert(info);

		bc.animator.moveBlock(blockObj, from_pos, to_pos);
		// The stage count rises as soon as the block is spawned, before its move animation
		// finishes.
		bc.manager.current_block_count++;

		// カテゴライズ
		blockObj.transform.parent = bc.mover.blockList.transform;

		info.is_touchable = true;
		bc.manager.updateBlockInfo(blockObj, info);

		// The short wait staggers spawns, since callers yield on this coroutine one block at a
		// time.
		yield return new WaitForSeconds(0.05f);
	}

	void _bossAlert(Block.BlockInfo info) {
		switch (info.type) {
			case Block.Type.RED:
				// Only red blocks report their level; a higher one raises the leveler's RED_APPEAR
				// maximum.
				bc.leveler.updateMaxLevel(BlockLeveler.LevelType.RED_APPEAR, info.level);
				break;
		}
	}

	int _getInitColPosition() {
		return tmp_col;
	}

	int _getInitRowPosition(int col_pos) {
		int row_pos = 0;
		// Returns the current tmp_row and advances it; after the last row the fill moves to row 0
		// of the next column, so with MAX_ROW 5, row 4 of column 1 is followed by row 0 of column
		// 2. The error log is reached only when tmp_row is already at or past MAX_ROW.
		for (int i = tmp_row; i < bc.manager.MAX_ROW; i++) {
			if (i == tmp_row) {
				row_pos = tmp_row++;

				if (tmp_row == bc.manager.MAX_ROW) {
					tmp_col++;
					tmp_row = 0;
				}
				return row_pos;
			}
		}
		Debug.LogError("例外発生");
		return row_pos;
	}

	Vector3 _getStartPos(Dir direction, int col_pos, int row_pos) {
		Vector3 pos = convertPosition(col_pos, row_pos);
		return pos;
	}

	// ブロックのPOSから座標絶対値変換
	public Vector3 convertPosition(int col_pos, int row_pos) {
		// Outside the tutorial, cell (2, 3) maps to x = 2 × 1.22 - 2.45 = -0.01 and y = 3 × 1.65 -
		// 3.3 = 1.65; the tutorial uses larger cells and another origin.
		Vector3 vec3 = new Vector3(
			_convertPositionX(col_pos),
			_convertPositionY(row_pos),
			0);
		return vec3; 
	}
	
	float _convertPositionX(int col_pos) {
		float x = col_pos * _getBlockWidth() + _getBlockMostLeftX();
		return x;
	}
	
	float _convertPositionY(int row_pos) {
		float y = row_pos * _getBlockHeight() + _getBlockMostBottomY();
		return y;
	}

	int _getGenerateBlockLevel(Block.BlockInfo info) {
		int level = 1;

		switch(info.type) {
			case Block.Type.RED:
				// The counter rises before the lookup, so the first red after a reset asks for the
				// level of count 1; blue and yellow stay at level 1.
				red_block_appear_count++;
				level = common.master.level.getLevel(red_block_appear_count).level;
			break;
			
			case Block.Type.BLUE:
			break;

			case Block.Type.YELLOW:
			break;
		}
		return level;
	}
}
