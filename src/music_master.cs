/*
 * Loads MusicMaster rows from Master/MusicMaster and finds one by id.
 */
using UnityEngine;

/// <summary>
/// 楽曲管理テーブル
/// </summary>
public class MusicMasterTable : MasterTableBase<MusicMaster>
{
	private static readonly string FilePath = "Master/MusicMaster";

	public MusicMasterTable() { }

	public void Load()
	{
		Load(MusicMasterTable.FilePath);
	}

	public MusicMaster getData (int id) {
		foreach (MusicMaster data in this.All) {
			if (data.id == id) {
				return data;
			}
		}
		// An unknown id returns a new default MusicMaster, not null.
		return new MusicMaster();
	}
}

public class MusicMaster : MasterBase {
	public int id { get; private set; }
	public string name { get; private set; }
}
