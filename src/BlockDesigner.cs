/*
 * Chooses a block's color sprite and its icon and panel data from the panel master. For a new
 * block, getIconData picks the icon, drawing a weighted random entry for yellow blocks outside the
 * menu, and the chosen rarity and value are written into the block's info. A loaded block instead
 * looks up its panel by saved level, type and rarity and keeps its saved values.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Collections;

public class BlockDesigner : MonoBehaviour {
	//Common参照//
	CommonClasses common;
	string BLOCK_PATH = "Sprite/block/";

	void Awake(){
		common = GameObject.Find ("CommonClasses").transform.GetComponent<CommonClasses> ();
	}

	public void setBlockImage(GameObject block, Block.BlockInfo newInfo){
		var block_class = block.transform.GetComponent<Block> ();

		//ブロック//
		var block_sprite = block.transform.GetComponent<SpriteRenderer> ();
		var icon_sprite = block.transform.Find ("Icon").transform.GetComponent<SpriteRenderer> ();

		//色決め//
		block_sprite.sprite = _getBlockColorSprite (block_class.info);

		PanelMaster panel_data;
		//アイコンデータ取得//
		if (!newInfo.is_loaded) {
			panel_data = getIconData(block_class.info.level, block_class.info.type);                        
			icon_sprite.sprite = Resources.Load<Sprite>( Define.GAMEICONS_PATH + panel_data.img);
			block_class.info.rarity = panel_data.rarity;
			block_class.info.value = panel_data.value;

		}else{
			panel_data = common.master.panel.getData( newInfo.level, BlockManager.getBlockTypeString(newInfo.type), newInfo.rarity);
			icon_sprite.sprite = Resources.Load<Sprite>( Define.GAMEICONS_PATH + panel_data.img);
			block_class.info.rarity = newInfo.rarity;
			block_class.info.value = newInfo.value;

		}
	}

	private Sprite _getBlockColorSprite(Block.BlockInfo info){
		Sprite img = null;
		switch (info.type) {
		case Block.Type.RED:
			img = Resources.Load<Sprite>( BLOCK_PATH + "block_red");
			break;
        case Block.Type.BLUE:
			img = Resources.Load<Sprite>( BLOCK_PATH + "block_blue");
			break;
		case Block.Type.YELLOW:
			img = Resources.Load<Sprite>( BLOCK_PATH + "block_yellow");
			break;

		}
		return img;

	}

	public string getIconName(int level, Block.Type type){
		// Level 0 is treated as level 1 when looking up an icon name.
		if (level == 0) {
			level = 1;
		}
		return getIconData (level, type).img;
	}

	public PanelMaster getIconData(int level, Block.Type type){

		int MAX_LEVEL = 10;

		// Levels above 10 are clamped to 10 and logged as an error instead of failing the lookup.
		if (level > MAX_LEVEL) {
			level = MAX_LEVEL;
			Debug.LogError ("Max Level Over!");
		}

		var list = common.master.panel.getList(level, BlockManager.getBlockTypeString( type ) );
        // yellow専用　ランダム性の高い特殊な方式の確立
		var panel = ( type != Block.Type.YELLOW || GameService.state == GameService.STATE.MENU ) ? _getPanelData( list ) : _getPanelDataRandomized( list );

        return panel;
    }

	/// <summary>
	/// Returns the first entry with rarity 0, or the first entry in the list when none has it.
	/// </summary>
	private PanelMaster _getPanelData( List<PanelMaster> list ){
		foreach(var data in list){
			if (data.rarity == 0) {
				return data;
			}
		}
		return list[0];
	}

    /// <summary>
    /// 黄色ブロック専用のランダム性の高いアイコンデータの取得処理
    /// </summary>
    private PanelMaster _getPanelDataRandomized(List<PanelMaster> list) {
        var hashtable = _getWeights();
        var new_hashtable = new Hashtable();
        for (var i = 0; i < hashtable.Count; i++) {
            new_hashtable[i] = hashtable[i];
        }
        // The weights are copied into a table keyed 0 to Count-1, and the returned key is used
        // directly as an index into list, so list order must match weight order.
        var randomIndex = Randomizer.makeRandomWithWeight(new_hashtable);
        return list[randomIndex];
    }

    private Hashtable _getWeights() {
        var weights = new Hashtable();
        var inits = new[] { 8888, 50, 13, 2, 2 };
        // The saved unlock level sets how many weights are used: with 2 saved, keys 0, 1 and 2 get
        // weights and the later entries stay out of the draw.
        var max = SaveWrapper.getInt(KeyDefine.RARE_UNLOCK_LEVEL, 0);
        for (var i = 0; max >= i; i++) {
            weights[i] = inits[i];
        }
        return weights;
    }

}
