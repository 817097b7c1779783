/*
 * Loads LevelMaster rows from Master/LevelMaster and maps a count to its row by a linear scan.
 */
using UnityEngine;

/// <summary>
/// ゲームレベルのマスタ定義
/// </summary>
public class LevelMasterTable : MasterTableBase<LevelMaster>
{
	private static readonly string FilePath = "Master/LevelMaster";

	public LevelMasterTable() { }

	public void Load()
	{
		Load(LevelMasterTable.FilePath);
	}

	/// <summary>
	/// 指定回数のレベル取得
	/// </summary>
	/// <returns>The level.</returns>
	public LevelMaster getLevel (int count) {
		foreach(LevelMaster data in this.All) {
			// The first equal count wins. An unmatched count yields a new default LevelMaster, not
			// null.
			if (data.count == count) {
				return data;
			}
		}

		//該当なし
		return new LevelMaster();
	}
}

public class LevelMaster : MasterBase {
	public int count { get; private set; }
	public int level { get; private set; }
}
