using UnityEngine;
using System.Collections;
using Sick;
using Tack;

namespace Sick
{
	public class GestureManager : MonoBehaviour
	{

		private CommonClasses common;
		private BlockClasses bc;

		private GameObject blockManagerObj;
		private BlockMover.Dir dir = BlockMover.Dir.NONE;

		void Start()
		{
			common = GameObject.Find("CommonClasses").transform.GetComponent<CommonClasses>();
			bc = GameObject.Find("BlockClasses").transform.GetComponent<BlockClasses>();
			blockManagerObj = GameObject.Find("BlockManager");
		}

		void OnEnable()
		{
			IT_Gesture.onSwipeE += OnSwipe;
		}

		void OnDisable()
		{
			IT_Gesture.onSwipeE -= OnSwipe;
		}
        
        bool isAndroid{
            get{
                bool result = false;

                #if UNITY_ANDROID
                    result = true;
                #endif

                return result;
            }
        }

		private void OnSwipe(SwipeInfo sw)
		{
			if (GameService.state == GameService.STATE.TUTORIAL) {
				SwipeMove(sw);
				return;
			}

			if (isAndroid == false) return;
			if (GameService.state != GameService.STATE.PLAYING) return;
			if (GameService.is_avalable == false) return;

			SwipeMove(sw);
		}

		private void SwipeMove(SwipeInfo sw)
		{
			GameUtil.Instance.changeFrameRateNormal();

			dir = BlockMover.Dir.NONE;
			GameObject target = IT_Utility.GetHovered2DObject(sw.startPoint);
			if (target != null) {
				if (sw.angle >= 45 && sw.angle < 135) {
					if (target) dir = BlockMover.Dir.UP;
				} else if (sw.angle >= 135 && sw.angle < 225) {
					if (target) dir = BlockMover.Dir.LEFT;
				} else if (sw.angle >= 225 && sw.angle < 315) {
					if (target) dir = BlockMover.Dir.DOWN;
				} else {
					if (target) dir = BlockMover.Dir.RIGHT;
				}

				if (target && dir != BlockMover.Dir.NONE) StartCoroutine(flickBlock(target, dir));
				dir = BlockMover.Dir.NONE;
			}
		}

		public IEnumerator flickBlock(GameObject fromBlock, BlockMover.Dir dir)
		{
			Block fromBlockClass = fromBlock.transform.GetComponent<Block>();
			if (!fromBlockClass || !fromBlockClass.info.is_touchable) yield break;

			bc.mover.FromBlock = fromBlock;
			fromBlockClass.setToBlock(dir);

			if (!bc.mover.ToBlock) yield break;
			Block blockClass = bc.mover.ToBlock.GetComponent<Block>();

			BlockMover.MergeResult mergeResult = bc.mover.execMerge();

			switch (mergeResult)
			{
				case BlockMover.MergeResult.LEVEL_UP:
					fromBlockClass.touchDelete(dir);
					blockClass.touchLevelup(fromBlockClass);
					common.sound.levelup(blockClass.info.level);
					yield return StartCoroutine(bc.manager.turnEndMethods(fromBlockClass, dir));
					_mergeSuccessNotification();
					break;
				case BlockMover.MergeResult.WIN:
					fromBlockClass.touchDelete(dir);
					blockClass.touchWin(fromBlockClass, bc.mover.FromBlock);
					yield return StartCoroutine(bc.manager.turnEndMethods(fromBlockClass, dir));
					_mergeSuccessNotification();
					break;
				case BlockMover.MergeResult.WIN_R:
					fromBlockClass.touchDelete(dir);
					blockClass.touchWinR(fromBlockClass, bc.mover.FromBlock);
					yield return StartCoroutine(bc.manager.turnEndMethods(fromBlockClass, dir));
					_mergeSuccessNotification();
					break;
				case BlockMover.MergeResult.OPEN:
					fromBlockClass.touchDelete(dir);
					blockClass.touchOpen(fromBlockClass, bc.mover.FromBlock);
					yield return StartCoroutine(bc.manager.turnEndMethods(fromBlockClass, dir));
					_mergeSuccessNotification();
					break;
				case BlockMover.MergeResult.OPEN_R:
					fromBlockClass.touchDelete(dir);
					blockClass.touchOpenR(fromBlockClass, bc.mover.FromBlock);
					yield return StartCoroutine(bc.manager.turnEndMethods(fromBlockClass, dir));
					_mergeSuccessNotification();
					break;
				case BlockMover.MergeResult.CANT_MERGE:
					if (_isNeedCantMoveAnimation(fromBlockClass, blockClass))
					{
						yield return StartCoroutine(bc.mover.cantMergeMove(fromBlock.transform, dir));
						common.sound.cantMerge();
						_mergeFailureNotification();
					}
					else
					{
						common.sound.cantMove();
						bc.animator.cantMove(fromBlock);

						if (fromBlockClass.info.type == Block.Type.RED && common.tuto.isOJT())
						{
							common.tuto.showInstantAdvice(StringManager.Instance.get("ADVICE_CANT_MOVE_RED"));
						}
					}

					blockClass.touchClear();
					fromBlockClass.touchClear();

					break;
			}

			yield return new WaitForSeconds(0.2f);
		}

		private bool _isNeedCantMoveAnimation(Block from, Block to)
		{
			if (from.info.type == Block.Type.BLUE)
				return true; // 強制CantMove
			if (from.info.type == Block.Type.YELLOW && to.info.type == Block.Type.YELLOW)
				return true;
			if (from.info.type == Block.Type.YELLOW && to.info.type == Block.Type.BLUE)
				return true;
			if (from.info.type == Block.Type.RED && to.info.type == Block.Type.BLUE)
				return false;
			return false;
		}

		/**
	 * 通知イベント
	 */
		private void _mergeSuccessNotification()
		{
			NotificationCenter.DefaultCenter.PostNotification(this, "onMergeSuccess");
		}

		private void _mergeFailureNotification()
		{
			NotificationCenter.DefaultCenter.PostNotification(this, "onMergeFailure");
		}

	}
}
