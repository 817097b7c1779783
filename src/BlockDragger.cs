/*
 * Drags a block by one cell along the axis of the drag's first movement, driven by IT_Gesture drag
 * events. onDraggingStart picks the direction and the hovered block, asks bc.mover for a merge
 * result and, when there is no partner, hands the block straight to common.gesture.flickBlock.
 * onDragging moves the block along that axis, snapping back when the drag reverses and clamping it
 * at one cell. onDraggingEnd flicks the block if it went past the threshold, then restores its
 * sorting layer and start position.
 */
using UnityEngine;

public class BlockDragger : MonoBehaviour {

	CommonClasses common;
	BlockClasses bc;

    [SerializeField]
    private GameObject blockList;

    [SerializeField]
    [Header("移動完了時の閾値")]
    private float devideValue = 1f;

    private BlockMover.Dir currentDraggingDir;
    private GameObject draggingObj;
    private Vector2 startObjectPostion;
    private float currentDelta;
    /// <summary>
    /// Cleared when a drag is refused or already handed to a flick, so the later handlers ignore
    /// that drag.
    /// </summary>
    private bool ableToDragging;

    private bool DraggableX
    {
        get
        {
            // True while the summed delta points the same way as the chosen direction or is zero;
            // for a RIGHT drag that went +8 then -10, currentDelta is -2 and this turns false.
            return currentDraggingDir == BlockMover.Dir.LEFT && currentDelta <= 0f ||
                currentDraggingDir == BlockMover.Dir.RIGHT && currentDelta >= 0f;
        }
    }

    private bool DraggableY
    {
        get
        {
            return currentDraggingDir == BlockMover.Dir.DOWN && currentDelta <= 0f ||
                currentDraggingDir == BlockMover.Dir.UP && currentDelta >= 0f;
        }
    }
    

    void Start () {
		common = GameObject.Find("CommonClasses").transform.GetComponent<CommonClasses>();
		bc = GameObject.Find("BlockClasses").transform.GetComponent<BlockClasses>();
        // Turning the object off right after caching runs OnDisable, so no drag handlers are
        // registered until something enables this object again.
        gameObject.SetActive(false);
    }


    void OnEnable()
    {
        IT_Gesture.onDraggingStartE += onDraggingStart;
        IT_Gesture.onDraggingE += onDragging;
        IT_Gesture.onDraggingEndE += onDraggingEnd;
    }


    void OnDisable()
    {
        IT_Gesture.onDraggingStartE -= onDraggingStart;
        IT_Gesture.onDraggingE -= onDragging;
        IT_Gesture.onDraggingEndE -= onDraggingEnd;
    }


    private void onDraggingStart(DragInfo dragInfo)
    {
        if (GameService.state == GameService.STATE.TUTORIAL) return;
        if (GameService.state != GameService.STATE.PLAYING && GameService.state != GameService.STATE.TUTORIAL) return;
        if (!GameService.is_avalable) return;

        ableToDragging = true;
        currentDelta = 0;

        currentDraggingDir = getDraggingStartDir(dragInfo);
        draggingObj = IT_Utility.GetHovered2DObject(dragInfo.pos);

        if (draggingObj == null)
        {
            ableToDragging = false;
            return;
        }

        // A block still on the level-up sorting layer is rejected, so its running animation is not
        // disturbed.
        bool isLevelingUp = draggingObj.GetComponent<SpriteRenderer>().sortingLayerName == "OnTheLevelUp";
        if(isLevelingUp)
        {
            Debug.Log("<color=green>CantMove.AnimationIsNotFinished</color>");
            ableToDragging = false;
            return;
        }

        draggingObj.transform.GetComponent<SpriteRenderer>().sortingLayerName = "Moving";
        // This anchored start position is the reference for every distance, snap and reset in the
        // later handlers.
        startObjectPostion = draggingObj.GetComponent<RectTransform>().anchoredPosition;
        // The lookup happens at drag start, before the block has moved; a CANT_MERGE result means
        // the block is flicked at once and the drag itself is dropped.
        BlockMover.MergeResult result = getMergeResult(draggingObj, currentDraggingDir);

        if(result == BlockMover.MergeResult.CANT_MERGE)
        {
            ableToDragging = false;
            StartCoroutine(common.gesture.flickBlock(draggingObj, currentDraggingDir));
        }
    }


    private void onDragging(DragInfo dragInfo)
    {
        if (!ableToDragging || GameService.state == GameService.STATE.TUTORIAL) return;
        if (draggingObj == null) return;

        float VICINITY = 0.1f;
        // Only the drag axis follows the pointer, as its world coordinate minus blockList's world
        // position; the other axis keeps its start value.
        Vector3 pos = Camera.main.ScreenToWorldPoint(dragInfo.pos);
        Vector2 currentObjectPosition = draggingObj.GetComponent<RectTransform>().anchoredPosition;

        float currentDistance = getDraggingDistance(currentDraggingDir, startObjectPostion, currentObjectPosition);

        if (currentDraggingDir == BlockMover.Dir.LEFT || currentDraggingDir == BlockMover.Dir.RIGHT)
        {
            currentDelta += dragInfo.delta.x;
            if (!DraggableX)
            {
                resetDraggingObjectPostion();
            }
            else if (bc.generator._getBlockWidth() < currentDistance + VICINITY)
            {
                // Reached within 0.1 of one cell: outside the tutorial the width is 1.22, so at a
                // distance of 1.15 the test 1.22 < 1.25 holds and the block is set exactly 1.22
                // from its start.
                PiledUpTargetBlock(currentDraggingDir);
            }
            else
            {
                draggingObj.GetComponent<RectTransform>().anchoredPosition = new Vector2(pos.x - blockList.transform.position.x, startObjectPostion.y);
            }
                       
        }
        else //UP or DOWN
        {
            currentDelta += dragInfo.delta.y;
            if(!DraggableY)
            {
                resetDraggingObjectPostion();
            }
            else if (bc.generator._getBlockHeight() < currentDistance + VICINITY)
            {
                PiledUpTargetBlock(currentDraggingDir);
            }
            else
            {
                draggingObj.GetComponent<RectTransform>().anchoredPosition = new Vector2(startObjectPostion.x, pos.y - blockList.transform.position.y);
            }
        }
    }


    private void onDraggingEnd(DragInfo dragInfo)
    {
        if (!ableToDragging || draggingObj == null || GameService.state == GameService.STATE.TUTORIAL) return;
        Vector2 currentObjectPosition = draggingObj.GetComponent<RectTransform>().anchoredPosition;
        Rect rect = draggingObj.GetComponent<RectTransform>().rect;

        if (ableToDragging)
        {
            float currentDistance = getDraggingDistance(currentDraggingDir, startObjectPostion, currentObjectPosition);
            float distanceForMover = getBlockVicinityLength(currentDraggingDir, rect) * devideValue;
            // The test is strictly greater: with devideValue 1 and a rect 1.5 wide, a horizontal
            // move of exactly 1.5 does not flick.
            bool isMergeDistance = distanceForMover < currentDistance;
            if (isMergeDistance)
            {
                StartCoroutine(common.gesture.flickBlock(draggingObj, currentDraggingDir));
            }
        }

        draggingObj.transform.GetComponent<SpriteRenderer>().sortingLayerName = "Default";

        // The block goes back to its start in both cases, right after any flick coroutine has been
        // started.
        resetDraggingObjectPostion();
    }

    private BlockMover.MergeResult getMergeResult(GameObject fromBlock, BlockMover.Dir dir)
    {
        Block fromBlockClass = fromBlock.transform.GetComponent<Block>();

        // 動かすブロックを setup
        bc.mover.FromBlock = fromBlock;

        // 動かした結果の Merge 対象ブロックを explore
        fromBlockClass.setToBlock(dir);

        if (bc.mover.ToBlock == null)
        {
            return BlockMover.MergeResult.CANT_MERGE;
        }

        // マージ実行
        return bc.mover.execMerge();
    }

    private BlockMover.Dir getDraggingStartDir(DragInfo dragInfo)
    {
        Vector2 delta = dragInfo.delta;
        // A tie between |x| and |y| counts as vertical, and a zero delta matches no branch and
        // gives NONE, after which every onDragging call resets the block; for example, (3, -5)
        // gives DOWN.
        bool isX = Mathf.Abs(delta.x) > Mathf.Abs(delta.y);
        bool isY = !isX;

        if (delta.x > 0 && isX) return BlockMover.Dir.RIGHT;
        if (delta.x < 0 && isX) return BlockMover.Dir.LEFT;
        if (isY && delta.y > 0) return BlockMover.Dir.UP;
        if (isY && delta.y < 0) return BlockMover.Dir.DOWN;

        return BlockMover.Dir.NONE;
    }

    /// <summary>
    /// Only the component along the drag axis counts; LEFT, RIGHT and NONE all use x.
    /// </summary>
    private float getDraggingDistance(BlockMover.Dir dir, Vector2 from, Vector2 to)
    {
        if (dir == BlockMover.Dir.UP || dir == BlockMover.Dir.DOWN)
        {
            return Mathf.Abs(from.y - to.y);
        }
        else {
            return Mathf.Abs(from.x - to.x);
        }
    }

    private float getBlockVicinityLength(BlockMover.Dir dir, Rect rect)
    {
        if (dir == BlockMover.Dir.UP || dir == BlockMover.Dir.DOWN)
        {
            return rect.height;
        }
        else {
            return rect.width;
        }
    }

    private void resetDraggingObjectPostion()
    {
        draggingObj.GetComponent<RectTransform>().localPosition = startObjectPostion;
    }

    private void PiledUpTargetBlock(BlockMover.Dir dir)
    {
        // Places the block exactly one cell from its start along dir, using the generator's size
        // for the current state; NONE leaves it where it is.
        switch(dir)
        {
            case BlockMover.Dir.DOWN:
                draggingObj.GetComponent<RectTransform>().anchoredPosition
                    = new Vector2(startObjectPostion.x, startObjectPostion.y - bc.generator._getBlockHeight());
                break;
            case BlockMover.Dir.UP:
                draggingObj.GetComponent<RectTransform>().anchoredPosition
                    = new Vector2(startObjectPostion.x, startObjectPostion.y + bc.generator._getBlockHeight());
                break;
            case BlockMover.Dir.LEFT:
                draggingObj.GetComponent<RectTransform>().anchoredPosition
                    = new Vector2(startObjectPostion.x - bc.generator._getBlockWidth(), startObjectPostion.y);
                break;
            case BlockMover.Dir.RIGHT:
                draggingObj.GetComponent<RectTransform>().anchoredPosition
                    = new Vector2(startObjectPostion.x + bc.generator._getBlockWidth(), startObjectPostion.y);
                break;
        }
    }
}
