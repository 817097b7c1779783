/*
 * Loads MissionMaster rows from Master/MissionMaster and offers lookups by id, all rows, or rows
 * sharing a key. Each lookup walks All in order, so results keep the loaded row order.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// MissionのマスタTable定義
/// </summary>
public class MissionMasterTable : MasterTableBase<MissionMaster>
{
	private static readonly string FilePath = "Master/MissionMaster";

	public MissionMasterTable() { }

	public void Load()
	{
		Load(MissionMasterTable.FilePath);
	}

	/// <summary>
	/// 指定IDのミッション取得
	/// </summary>
	/// <returns>The data.</returns>
	public MissionMaster getData (int id) {
		foreach(MissionMaster data in this.All) {
			// The first matching id wins. An unknown id returns a new default MissionMaster rather
			// than null.
			if (data.id == id) {
				return data;
			}
		}

		//該当なし
		return new MissionMaster();
	}

	/// <summary>
	/// 全ミッション情報を取得
	/// </summary>
	/// <returns>The list.</returns>
	public List<MissionMaster> getList () {
		List<MissionMaster> result = new List<MissionMaster>();
		// Builds a new list, so adding or removing entries in it does not change All.
		foreach(MissionMaster data in this.All) {
			result.Add(data);
		}
		return result;
	}

	/// <summary>
	/// -keyで取得
	/// </summary>
	/// <returns>The list.</returns>
	public List<MissionMaster> getKeyList (string key) {
		List<MissionMaster> result = new List<MissionMaster>();
		foreach(MissionMaster data in this.All) {
			// An unmatched key gives an empty list, not null.
			if (data.key == key) {
				result.Add(data);
			}
		}
		return result;
	}
}

public class MissionMaster : MasterBase {
	public int id { get; private set; }
	public int is_default { get; private set; }
	public int lock_id { get; private set; }
	public int unlock_id { get; private set; }
	public string word { get; private set; }
	public string key { get; private set; }
	public int value { get; private set; }
}
