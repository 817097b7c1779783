/*
 * Keeps the block board in step with saved data and with each turn. init restores the block id
 * counter and empties the board. turnEndMethods runs one turn's end in a set order: move the
 * following blocks, drop the block count, generate a block, then check for moves. save writes the
 * counter, each block on the board and the wait list through SaveWrapper. Other methods rename
 * blocks, convert block types to and from strings and level types, and handle the yellow-level
 * notification.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class BlockManager : MonoBehaviour {

    private CommonClasses common;
    private BlockClasses bc;

    /// <summary>
    /// Set by turnEndMethods before the follow move starts, so they describe the block and
    /// direction of the most recent turn.
    /// </summary>
    public BlockMover.Dir prevDeleteDir;
    public Block.BlockInfo prevDeleteInfo;

    public int MAX_COL = 5, MAX_ROW = 5;

    /// <summary>
    /// Filled in Start as MAX_COL * MAX_ROW, so 25 with the default 5 by 5 grid; values set in the
    /// Inspector change it.
    /// </summary>
    public int MAX_STAGE_BLOCK_COUNT;
    public int current_block_count;

    public int last_block_id = 1;

    //-------------

    void Awake () {
        common = GameObject.Find("CommonClasses").transform.GetComponent<CommonClasses> ();
        bc = GameObject.Find("BlockClasses").transform.GetComponent<BlockClasses> ();
    }

    void Start () {
        MAX_STAGE_BLOCK_COUNT = MAX_COL * MAX_ROW;
        // Registers this object for the "onGetYellow" notification; the handler of that name below
        // reads its "level" entry.
        NotificationCenter.DefaultCenter.AddObserver(this, "onGetYellow");
    }

    public IEnumerator init(GameService.BOOT boot) {
        // Restores the id counter that save wrote; after an INIT save this reads back 1.
        last_block_id = SaveWrapper.getInt(KeyDefine.LAST_BLOCK_ID);
        current_block_count = 0;
        //----
        yield return StartCoroutine(_deleteAllBlocks());

        // Destroy only takes effect at the end of the frame, so waiting one frame lets the removed
        // blocks disappear before init's caller goes on.
        yield return null;
    }

    public void save(GameService.BOOT boot) {
        // A fresh start (INIT) writes only the id counter and skips the board and wait list.
        if(boot == GameService.BOOT.INIT) {
            SaveWrapper.setInt(KeyDefine.LAST_BLOCK_ID, 1);
        }
        else {
            SaveWrapper.setInt(KeyDefine.LAST_BLOCK_ID, last_block_id);
            _saveBlockList();
            _saveWaitList();
        }
    }

    public IEnumerator turnEndMethods(Block fromBlockClass, BlockMover.Dir dir) {

        // Tutorial turns return at once, so none of the steps below run and thingking_time keeps
        // its value.
        if (GameService.state == GameService.STATE.TUTORIAL)
            yield break;

        prevDeleteInfo = fromBlockClass.info;
        prevDeleteDir = dir;

        yield return StartCoroutine(bc.mover.followMoveBlocks(fromBlockClass, dir));
        // The count drops only after the follow move has finished, and the generator runs with the
        // lowered count.
        current_block_count -= 1;
        yield return StartCoroutine(bc.generator.generateBlock());

        yield return StartCoroutine(bc.mover.movableCheck());

        GameService.thingking_time = 0;
    }

    /// <summary>
    /// A zero id, column or row in newInfo keeps the block's current value, while the type and
    /// level are always taken from newInfo. The name is built from newInfo, so a zero position
    /// shows as 0 in the name.
    /// </summary>
    public void updateBlockInfo(GameObject blockObj, Block.BlockInfo newInfo) {
        Block blockClass = blockObj.transform.GetComponent<Block> ();
        blockObj.name = _getBlockName(newInfo);
        blockClass.info.id = newInfo.id != 0 ? newInfo.id : blockClass.info.id;
        blockClass.info.type = newInfo.type;
        bc.leveler.setBlockLevel (blockObj, newInfo.level);
        bc.designer.setBlockImage(blockObj, newInfo);
        blockClass.info.col_pos = newInfo.col_pos != 0 ? newInfo.col_pos : blockClass.info.col_pos;
        blockClass.info.row_pos = newInfo.row_pos != 0 ? newInfo.row_pos : blockClass.info.row_pos;
    }

    
    /// <summary>
    /// Any string other than the three known names, including null, maps to RED.
    /// </summary>
    public static Block.Type convertBlockTypeFromString(string type) {
        switch (type) {
            case "blue" : return Block.Type.BLUE;
            case "red" : return Block.Type.RED;
            case "yellow" : return Block.Type.YELLOW;
            default : return Block.Type.RED;        
        }
    }

    /// <summary>
    /// Level types other than the three create or appear kinds map to RED.
    /// </summary>
    public static Block.Type convertBlockTypeFromLevelType(BlockLeveler.LevelType type) {
        switch (type) {
            case BlockLeveler.LevelType.BLUE_CREATE : return Block.Type.BLUE;
            case BlockLeveler.LevelType.RED_APPEAR : return Block.Type.RED;
            case BlockLeveler.LevelType.YELLOW_CREATE : return Block.Type.YELLOW;
            default : return Block.Type.RED;        
        }
    }

    /// <summary>
    /// Returns an empty string for any type outside the three; for those three it gives back the
    /// strings convertBlockTypeFromString accepts.
    /// </summary>
    public static string getBlockTypeString(Block.Type type) {
        switch (type) {
            case Block.Type.BLUE : return "blue";
            case Block.Type.RED : return "red";
            case Block.Type.YELLOW : return "yellow";
            default : return string.Empty;        
        }
    }
    
    /*---- private ---*/

    private void _saveBlockList () {
        GameObject blockList = GameObject.Find ("BlockList");

        // Writes one entry per child of BlockList, in the order id, column, row, level, type,
        // rarity, value, so a reader must use the same order.
        foreach (Transform child in blockList.transform) {
            Block.BlockInfo info = child.GetComponent<Block>().info;
            List<int> blockInfoList = new List<int> () {
                info.id,
                info.col_pos,
                info.row_pos,
                info.level,
                (int) info.type,
                info.rarity,
                info.value
            };
            // The key is the prefix with the column and then the row appended; column 3, row 4
            // gives the prefix followed by "34".
            SaveWrapper.setList<int> (KeyDefine.SAVE_BLOCK_ID_ + info.col_pos + info.row_pos, blockInfoList);
        }
    }

    /// <summary>
    /// Wait entries leave out the position and hold id, level, type, rarity, value. They are keyed
    /// by their index 0, 1, 2 and so on, and the total is saved last so a reader knows how many
    /// keys to read.
    /// </summary>
    private void _saveWaitList () {
        int count = 0;
        foreach(Block.BlockInfo info in bc.generator.waitBlockInfoList) {
            List<int> blockInfoList = new List<int> () {
                info.id,
                info.level,
                (int) info.type,
                info.rarity,
                info.value
            };
            SaveWrapper.setList<int> (KeyDefine.SAVE_WAIT_BLOCK_ID_ + count++, blockInfoList);
        }
        SaveWrapper.setInt(KeyDefine.SAVE_WAIT_BLOCK_COUNT, count);
    }

    private string _getBlockName(Block.BlockInfo info) {
        string name = string.Empty;
        switch (info.type) {
            case Block.Type.RED : name = "Red"; break;
            case Block.Type.BLUE : name = "Blue"; break;
            case Block.Type.YELLOW : name = "Yellow"; break;
        }
        // A level 3 red block at column 2, row 4 is named "Red (Lv3, col: 2, row: 4)"; other types
        // get no colour word before the bracket.
        name = name + " (" + "Lv" + info.level + ", col: " + info.col_pos + ", row: " + info.row_pos + ")";
        return name;
    }

    private IEnumerator _deleteAllBlocks () {
        GameObject blockList = GameObject.Find ("BlockList");
        // Each child of BlockList is destroyed, so the board is empty after the next frame.
        foreach (Transform child in blockList.transform) {
            Destroy (child.gameObject);
        }
        yield break;
    }
    
    /*--- ユーティリティー ---*/

    public bool isUpdateTickerShowable (int level) {
        // True for level 6 and above, false for 1 to 5.
        int lv = 6;
        return level >= lv;
    }
    
    /*--- デバッグ ---*/
    
    public void debugBlock(Block block, Block block2 = null, string caption = null) {
        string string_ = string.Empty;
        Block.BlockInfo info = block.info;
        
        if(caption != null) string_ += caption + " ";
        
        string_ += "id:" + info.id + ", type: " + info.type + "Lv: " + info.level;
        string_ += ", 横: " + info.col_pos + ", 縦: " + info.row_pos;
        
        if(block2 != null) {
            info = block2.info;
            string_ += " & id:" + info.id + ", type: " + info.type + "Lv: " + info.level;
            string_ += ", 横: " + info.col_pos + ", 縦: " + info.row_pos;
        }
        
        Debug.Log(string_);
    }

    private void onGetYellow(NotificationCenter.Notification note) {
        object objLevel = note.data ["level"];
        // The "level" entry must hold a string, because a boxed number would fail this cast.
        int level = GameUtil.Instance.convertStrToInt ((string)objLevel);
        int unlockLevel = 0;
        switch (level) {
        // Levels 4 and 5 do nothing for now. Only level 6 unlocks the rare panel, with level 3.
        case 4:
            break;
        case 5:
            break;
        case 6:
            unlockLevel = 3;
            common.unlock.exec (Sick.UnlockManager.TYPE.RARE_PANEL, unlockLevel);
            break;
        default:
            break;
        } 
    }
}
