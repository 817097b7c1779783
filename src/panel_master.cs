/*
 * Loads PanelMaster rows from Master/PanelMaster and filters them by level, type and rarity. Each
 * query is a linear scan of All in loaded order and returns a new list or a single row.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// PanelのマスタTable定義
/// </summary>
public class PanelMasterTable : MasterTableBase<PanelMaster>
{
	private static readonly string FilePath = "Master/PanelMaster";

	public PanelMasterTable() { }

	public void Load()
	{
		Load(PanelMasterTable.FilePath);
	}

	/// <summary>
	/// 指定したレベル・タイプ・レアリティのパネル取得
	/// </summary>
	/// <returns>The data.</returns>
	public PanelMaster getData (int level,string type,int rarity) {
		foreach(PanelMaster data in this.All) {
			// All three fields must match, and the first such row is returned. With no match a new
			// default PanelMaster is returned rather than null.
			if (data.level == level && data.type == type && data.rarity == rarity) {
				return data;
			}
		}

		//該当なし
		return new PanelMaster();
	}

	/// <summary>
	/// 指定したレベル・タイプのパネル
	/// </summary>
	public List<PanelMaster> getList(int level,string type) {
		List<PanelMaster> result = new List<PanelMaster>();
		foreach(PanelMaster data in this.All) {
			if (data.level == level && data.type == type) {
				result.Add(data);
			}
		}
		return result;
	}

	/// <summary>
	/// 赤パネル全部
	/// </summary>
	/// <returns>The red list.</returns>
	public List<PanelMaster> getRedList() {
		List<PanelMaster> result = new List<PanelMaster>();
		foreach(PanelMaster data in this.All) {
			// The type comparison is exact and case-sensitive, so "Red" would not match.
			if (data.type == "red") {
				result.Add(data);
			}
		}
		return result;
	}

	/// <summary>
	/// レアな赤パネル全部
	/// </summary>
	/// <returns>The rare list.</returns>
	public List<PanelMaster> getRareList() {
		List<PanelMaster> result = new List<PanelMaster>();
		foreach(PanelMaster data in this.All) {
			// Rarity 0 counts as not rare; any positive rarity is included.
			if (data.type == "red" && data.rarity > 0) {
				result.Add(data);
			}
		}
		return result;
	}

	/// <summary>
	/// 全パネル
	/// </summary>
	/// <returns>The all list.</returns>
	public List<PanelMaster> getAllList() {
		// A new list, so adding or removing entries in it leaves All unchanged.
		List<PanelMaster> result = new List<PanelMaster>();
		foreach(PanelMaster data in this.All) {
			result.Add(data);
		}
		return result;
	}
}

public class PanelMaster : MasterBase {
	public string type { get; private set; }
	public int level { get; private set; }
	public string img { get; set; }
	public int value { get; private set; }
	public int rarity { get; private set; }
}
