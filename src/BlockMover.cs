/*
 * Decides whether a block may move onto an orthogonally adjacent block, classifies the merge
 * outcome, and animates the board's response. isMovablePosition checks adjacency and then hands
 * off to isMovablePositionDetail for the colour and level rules. execMerge reruns that check on
 * the FromBlock and ToBlock fields and maps the pair to a MergeResult. After a move,
 * followMoveBlocks shifts the blocks behind the mover one cell and locks every block; movableCheck
 * then restores touch, flags which blocks can still move and reports a dead board to common.game,
 * while cantMergeMove plays a short bump for a refused move.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class BlockMover : MonoBehaviour
{
	// 共通クラス観覧
	private CommonClasses	common;
	private BlockClasses	bc;

	// 移動させたいブロックオブジェクト
	public GameObject		blockList;
	/// <summary>
	/// execMerge calls GetComponent&lt;Block&gt;() on both of these, so both must be set to objects
	/// that carry a Block before it is called.
	/// </summary>
	public GameObject		FromBlock;
	public GameObject		ToBlock;

	// 結合結果
	public enum MergeResult
	{
		/// <summary>
		/// execMerge in this class returns only WIN, OPEN, LEVEL_UP, DELETE and CANT_MERGE; WIN_R
		/// and OPEN_R are not produced here.
		/// </summary>
		WIN,
		WIN_R, // WIN判定をしたが、リバースされていて実は直行方向への連続移動中
		LEVEL_UP,
		OPEN,
		OPEN_R, // OPEN判定をしたが、リバースされていて実は直行方向への連続移動中
		CANT_MERGE,
		DELETE,
	}

	public MergeResult		mergeResult;

	// 移動方向
	public enum Dir
	{
		UP,
		LEFT,
		RIGHT,
		DOWN,
		NONE
	}

	public Dir				dir;

	#region 共通処理

	//Start()
	private void Start ()
	{
		// 共通クラス観覧
		common	= GameObject.Find ("CommonClasses").transform.GetComponent<CommonClasses> ();
		// Both lookups go by scene object name, so if either object is missing, GameObject.Find
		// returns null and the .transform access throws.
		bc	= GameObject.Find ("BlockClasses").transform.GetComponent<BlockClasses> ();
	}

	/// <summary>
	/// 指定したふたつのブロックが移動可能な(場所に存在する)ものかをチェック
	/// </summary>
	/// <param name="FromBlockClass">移動させたいブロック</param>
	/// <param name="ToBlockClass">移動先のブロック</param>
	public bool isMovablePosition (Block FromBlockClass, Block ToBlockClass, bool is_play_move = false)
	{
		// 同じ場所なら、文字列IDの一致を調べて終わる
		if (FromBlockClass.info.id == ToBlockClass.info.id) { return false; }

		// 場所の差分を出して、-1か1なら隣接していると判定
		float col_diff	= Mathf.Abs (FromBlockClass.info.col_pos - ToBlockClass.info.col_pos);
		float row_diff	= Mathf.Abs (FromBlockClass.info.row_pos - ToBlockClass.info.row_pos);

		if ((col_diff == 0 && row_diff == 1) ||
			(col_diff == 1 && row_diff == 0))
		{
			return isMovablePositionDetail (FromBlockClass, ToBlockClass, is_play_move);
		}

		return false;
	}

	/// <summary>
	/// 指定したふたつのブロックが移動可能なのものかの細かい条件チェック
	/// </summary>
	/// <param name="FromBlockClass">移動させたいブロック</param>
	/// <param name="ToBlockClass">移動先のブロック</param>
	public bool isMovablePositionDetail (Block FromBlockClass, Block ToBlockClass, bool is_play_move)
	{
		// Allowed pairs are: blue onto blue or yellow onto yellow at equal level, blue onto red or
		// yellow when the blue level is at least the target's, and red or yellow onto blue when
		// the mover's level is at most the blue one's; every other pair, including red onto red,
		// is refused.
		if (FromBlockClass.info.type == ToBlockClass.info.type)
		{
			switch (FromBlockClass.info.type)
			{
				case Block.Type.RED:
					return false;

				case Block.Type.BLUE:	// レベル同じなら結合できるのでtrue
					if (FromBlockClass.info.level == ToBlockClass.info.level) { return true; }
					else
					{
						// Advice appears only in the OJT tutorial and only when is_play_move is
						// true; movableCheck uses the default false, so scanning the board never
						// pops up advice.
						if (common.tuto.isOJT () && is_play_move) { common.tuto.showInstantAdvice (StringManager.Instance.get ("ADVICE_UNITE_SAME_BLUE")); }
						return false;
					}

				case Block.Type.YELLOW: // レベル同じなら結合できるのでtrue
					if (FromBlockClass.info.level == ToBlockClass.info.level) { return true; }
					else
					{
						if (common.tuto.isOJT () && is_play_move) { common.tuto.showInstantAdvice (StringManager.Instance.get ("ADVICE_UNITE_SAME_YELLOW")); }
						return false;
					}

				default:
					break;
			}
		}
		else
		{
			// For example, blue level 3 onto red level 3 passes, and blue level 2 onto red level 3
			// is refused.
			if (FromBlockClass.info.type == Block.Type.BLUE &&
				ToBlockClass.info.type == Block.Type.RED)
			{
				// 青は移動すると、レベルが一つ下がるため、0になるときは出来ないようにする。
				if (FromBlockClass.info.level >= ToBlockClass.info.level) { return true; }
				else
				{
					if (common.tuto.isOJT () && is_play_move) { common.tuto.showInstantAdvice (StringManager.Instance.get ("ADVICE_SHORTAGE_BLUE_LEVEL")); }
					return false;
				}
			}
			else if (FromBlockClass.info.type == Block.Type.RED &&
					 ToBlockClass.info.type == Block.Type.BLUE)
			{
				// 青は移動すると、レベルが一つ下がるため、0になるときは出来ないようにする。
				if (FromBlockClass.info.level <= ToBlockClass.info.level) { return true; }
				else
				{
					if (common.tuto.isOJT () && is_play_move) { common.tuto.showInstantAdvice (StringManager.Instance.get ("ADVICE_SHORTAGE_BLUE_LEVEL")); }
					return false;
				}
			}
			else if (FromBlockClass.info.type == Block.Type.BLUE &&
					 ToBlockClass.info.type == Block.Type.YELLOW)
			{
				if (FromBlockClass.info.level >= ToBlockClass.info.level) { return true; }
				else
				{
					if (common.tuto.isOJT () && is_play_move) { common.tuto.showInstantAdvice (StringManager.Instance.get ("ADVICE_SHORTAGE_BLUE_LEVEL")); }
					return false;
				}
			}
			else if (FromBlockClass.info.type == Block.Type.YELLOW &&
					 ToBlockClass.info.type == Block.Type.BLUE)
			{
				if (FromBlockClass.info.level <= ToBlockClass.info.level) { return true; }
				else
				{
					if (common.tuto.isOJT () && is_play_move) { common.tuto.showInstantAdvice (StringManager.Instance.get ("ADVICE_UNITE_SAME_YELLOW")); }
					return false;
				}
			}
			else if (FromBlockClass.info.type == Block.Type.YELLOW &&
					 ToBlockClass.info.type == Block.Type.RED)
			{
				// A yellow block can never move onto a red block, whatever the levels.
				if (common.tuto.isOJT () && is_play_move) { common.tuto.showInstantAdvice (StringManager.Instance.get ("ADVICE_UNITE_SAME_YELLOW")); }
				return false;
			}
		}

		// Reached by same-colour pairs that hit the default branch and by any cross-colour pair
		// not listed above, such as red onto yellow.
		return false;
	}

	/// <summary>
	/// FromとToの情報から結合させて、その結果を返す
	/// </summary>
	public MergeResult execMerge ()
	{
		Block FromBlockClass	= FromBlock.GetComponent<Block>();
		Block ToBlockClass		= ToBlock.GetComponent<Block>();
		// Passing true means a refused player move may show tutorial advice before CANT_MERGE is
		// returned.
		if (isMovablePosition (FromBlockClass, ToBlockClass, true) == false)
		{
			return MergeResult.CANT_MERGE;
		}

		if (FromBlockClass.info.type == ToBlockClass.info.type)
		{
			switch (FromBlockClass.info.type)
			{
				case Block.Type.RED:
					return MergeResult.CANT_MERGE;

				case Block.Type.BLUE:	// レベル同じならLEVEL_UP
					if (FromBlockClass.info.level == ToBlockClass.info.level) { return MergeResult.LEVEL_UP; }
					else { return MergeResult.DELETE; }

				case Block.Type.YELLOW: // レベル同じならLEVEL_UP
					if (FromBlockClass.info.level == ToBlockClass.info.level) { return MergeResult.LEVEL_UP; }
					// Yellow pairs at different levels break out here, match neither of the blue
					// checks below and end as CANT_MERGE.
					break;

				default:
					Debug.LogError ("例外発生");
					break;
			}
		}

		// Only a blue mover yields WIN or OPEN. Pairs that passed the check with another mover,
		// such as RED onto BLUE or YELLOW onto BLUE, fall through to CANT_MERGE.
		if (FromBlockClass.info.type == Block.Type.BLUE &&
			ToBlockClass.info.type == Block.Type.RED &&
			FromBlockClass.info.level >= ToBlockClass.info.level) { return MergeResult.WIN; }

		if (FromBlockClass.info.type == Block.Type.BLUE &&
			ToBlockClass.info.type == Block.Type.YELLOW &&
			FromBlockClass.info.level >= ToBlockClass.info.level) { return MergeResult.OPEN; }

		return MergeResult.CANT_MERGE;
	}

	/// <summary>
	/// 移動方向を出す
	/// </summary>
	public Dir getMoveDir (Block fromBlockClass, Block toBlockClass)
	{
		// Differences are from minus to, so col_diff -1 means the target is one column right, and
		// row_diff -1 means the target's row is one higher, which maps to UP; e.g. (1,1) to (1,2)
		// gives 0 and -1, hence UP.
		int col_diff	= fromBlockClass.info.col_pos - toBlockClass.info.col_pos;
		int row_diff	= fromBlockClass.info.row_pos - toBlockClass.info.row_pos;

		switch (col_diff)
		{
			case -1:
				if (row_diff == 0) { return Dir.RIGHT; }
				break;

			case 0:
				if (row_diff == -1) { return Dir.UP; }
				else if (row_diff == 1) { return Dir.DOWN; }
				break;

			case 1:
				if (row_diff == 0) { return Dir.LEFT; }
				break;

			default:
				break;
		}

		return Dir.NONE;
	}

	/// <summary>
	/// 付随移動するブロックを取得する
	/// </summary>
	public IEnumerator followMoveBlocks (Block fromBlockClass, Dir dir)
	{
		// This local lookup by name hides the blockList field for the rest of the method.
		GameObject blockList	= GameObject.Find ("BlockList");
		// Sorting first makes the foreach below visit blocks in the order the sort leaves them,
		// e.g. highest row first for UP.
		_sortBlockForFollowMoveOrder (blockList, dir);

		foreach (Transform t in blockList.transform)
		{
			Block blockClass	= t.GetComponent<Block>();
			// Every block, not just shifted ones, is locked here; only movableCheck turns
			// is_touchable and is_movable back on.
			blockClass.info.is_movable		= false;
			blockClass.info.is_touchable	= false;

			switch (dir)
			{
				// Blocks in the mover's column with a smaller row shift up one row; with the mover
				// at row 3, blocks at rows 2, 1 and 0 become 3, 2 and 1 and are animated to the
				// matching cell positions.
				case Dir.UP:
					// from→toの移動方向の列と移動させたいブロックの列が一致したら
					if (blockClass.info.col_pos == fromBlockClass.info.col_pos &&
						blockClass.info.row_pos < fromBlockClass.info.row_pos)
					{
						// 移動後の場所を出す
						blockClass.info.row_pos ++;
						bc.animator.moveBlock (t.gameObject, t.position, bc.generator.convertPosition (blockClass.info.col_pos, blockClass.info.row_pos));
					}
					break;

				case Dir.DOWN:
					// from→toの移動方向の列と移動させたいブロックの列が一致したら
					if (blockClass.info.col_pos == fromBlockClass.info.col_pos &&
						blockClass.info.row_pos > fromBlockClass.info.row_pos)
					{
						// 移動後の場所を出す
						blockClass.info.row_pos --;
						bc.animator.moveBlock (t.gameObject, t.position, bc.generator.convertPosition (blockClass.info.col_pos, blockClass.info.row_pos));
					}
					break;

				case Dir.RIGHT:
					// from→toの移動方向の列と移動させたいブロックの列が一致したら
					if (blockClass.info.row_pos == fromBlockClass.info.row_pos &&
						blockClass.info.col_pos < fromBlockClass.info.col_pos)
					{
						// 移動後の場所を出す
						blockClass.info.col_pos ++;
						bc.animator.moveBlock (t.gameObject, t.position, bc.generator.convertPosition (blockClass.info.col_pos, blockClass.info.row_pos));
					}
					break;

				case Dir.LEFT:
					// from→toの移動方向の列と移動させたいブロックの列が一致したら
					if (blockClass.info.row_pos == fromBlockClass.info.row_pos &&
						blockClass.info.col_pos > fromBlockClass.info.col_pos)
					{
						// 移動後の場所を出す
						blockClass.info.col_pos --;
						bc.animator.moveBlock (t.gameObject, t.position, bc.generator.convertPosition (blockClass.info.col_pos, blockClass.info.row_pos));
					}
					break;

				default:
					break;
			}
		}

		// All grid updates and animation calls happen before this first yield, so a single step of
		// the coroutine does the whole job.
		yield return null;
	}

	/// <summary>
	/// 移動方向によって付随移動のブロックの位置順番をソートしてくれる
	/// </summary>
	private void _sortBlockForFollowMoveOrder (GameObject parentObj, Dir dir)
	{
		// Listに入れて降順か昇順に並び変える
		// ここで参照渡し(Listでは、オブジェクトは参照渡しになる)をすると、
		// 後にTransformを取るとポインタがきちんと指しているものになるが参照渡しでないとソートしたものがはじめのオブジェクトになる。
		List<Transform> childList = new List<Transform>();

		// Children are copied into a list because the Transform hierarchy cannot be sorted
		// directly; the order is written back through sibling indices afterwards.
		int childCount = parentObj.transform.childCount;

		for (int i = 0; i < childCount; i++)
		{
			childList.Add (parentObj.transform.GetChild (i));
		}

		switch (dir)
		{
			case Dir.UP:
				// Swapping the delegate's parameter names reverses the comparison, so UP and RIGHT
				// sort descending and DOWN and LEFT ascending; positions are compared by their
				// ToString text, not numerically.
				childList.Sort (delegate (Transform obj2, Transform obj1)
				{
					return string.Compare (
						obj1.transform.GetComponent<Block>().info.row_pos.ToString (),
						obj2.transform.GetComponent<Block>().info.row_pos.ToString ()
					);
				});
				break;

			case Dir.DOWN:
				childList.Sort (delegate (Transform obj1, Transform obj2)
				{
					return string.Compare (
						obj1.transform.GetComponent<Block>().info.row_pos.ToString (),
						obj2.transform.GetComponent<Block>().info.row_pos.ToString ()
					);
				});
				break;

			case Dir.RIGHT:
				childList.Sort (delegate (Transform obj2, Transform obj1)
				{
					return string.Compare (
						obj1.transform.GetComponent<Block>().info.col_pos.ToString (),
						obj2.transform.GetComponent<Block>().info.col_pos.ToString ()
					);
				});
				break;

			case Dir.LEFT:
				childList.Sort (delegate (Transform obj1, Transform obj2)
				{
					return string.Compare (
						obj1.transform.GetComponent<Block>().info.col_pos.ToString (),
						obj2.transform.GetComponent<Block>().info.col_pos.ToString ()
					);
				});
				break;

			default:
				break;
		}

		// 並び変えた後に、SiblingIndexにセットしてやる
		foreach (Transform t in childList)
		{
			// Sending each child to the last slot in list order rebuilds the hierarchy in exactly
			// the sorted order, which the caller's foreach then follows.
			t.SetSiblingIndex (childCount - 1);			// 子のGameObjectを末っ子にする
		}
	}

	/// <summary>
	/// 動かせなかったときの挙動
	/// </summary>
	public IEnumerator cantMergeMove (Transform t, Dir dir)
	{
		Block block		= t.GetComponent<Block>();

		// The return target is recomputed from the grid cell, while the nudge starts from the
		// current transform position, so the block ends on its cell position.
		Vector3 oldPos	= bc.generator.convertPosition (block.info.col_pos, block.info.row_pos);
		Vector3 newPos	= getHarfMovePosition (t, dir);

		bc.animator.moveBlock (t.gameObject, t.position, newPos);	// ちょっと移動
		yield return new WaitForSeconds (0.1f);
		bc.animator.moveBlock (t.gameObject, t.position, oldPos);	// 元に戻る

		yield break;
	}

	/// <summary>
	/// 移動方向に応じて、少しずらした位置を取得
	/// </summary>
	public Vector3 getHarfMovePosition (Transform t, Dir dir)
	{
		// With Dir.NONE no case matches and the current position is returned unchanged; other
		// directions shift it by 0.3 world units along one axis.
		Vector3 newPos	= t.position;
		float offset	= 0.3f;

		switch (dir)
		{
			case Dir.UP:
				newPos	= new Vector3 (t.position.x, t.position.y + offset, t.position.z);
				break;

			case Dir.DOWN:
				newPos	= new Vector3 (t.position.x, t.position.y - offset, t.position.z);
				break;

			case Dir.RIGHT:
				newPos	= new Vector3 (t.position.x + offset, t.position.y, t.position.z);
				break;

			case Dir.LEFT:
				newPos	= new Vector3 (t.position.x - offset, t.position.y, t.position.z);
				break;

			default:
				break;
		}

		return newPos;
	}

	/// <summary>
	/// 動かせるブロックがあるかをチェック
	/// ひとつもない場合は、動かせない表示をさせる
	/// </summary>
	public IEnumerator movableCheck ()
	{
		// This counts movable pairs, not blocks; a blue block with two valid neighbours adds 2,
		// and only whether the total is zero is used.
		int total_find_count = 0;

		foreach (Transform t in blockList.transform)
		{
			Block checkBlockClass = t.GetComponent<Block>();
			// Every block, red ones included, becomes touchable again. is_movable is only ever
			// set to true here.
			checkBlockClass.info.is_touchable = true;

			// 赤ブロックは自分から動けないので処理をパス
			if (checkBlockClass.info.type == Block.Type.RED) { continue; }

			// The inner loop includes the block itself and every non-adjacent block;
			// isMovablePosition rejects these through the id check and the adjacency test.
			foreach (Transform p in blockList.transform)
			{
				Block aroundBlockClass = p.GetComponent<Block> ();

				if (isMovablePosition (checkBlockClass, aroundBlockClass) == true)
				{
					checkBlockClass.info.is_movable = true;
					total_find_count ++;
				}
			}
		}

		// When no non-red block has any valid neighbour, common.game.cantMove is called once
		// before the coroutine ends.
		if (total_find_count <= 0)
		{
			common.game.cantMove ();
		}

		yield return null;
	}
	#endregion
}
