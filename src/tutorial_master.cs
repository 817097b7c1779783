/*
 * Loads TutorialMaster rows from Master/TutorialMaster and looks one up by id.
 */
using UnityEngine;

/// <summary>
/// Tutorialのマスタ定義
/// </summary>
public class TutorialMasterTable : MasterTableBase<TutorialMaster>
{
	private static readonly string FilePath = "Master/TutorialMaster";

	public TutorialMasterTable() { }

	public void Load()
	{
		Load(TutorialMasterTable.FilePath);
	}

	/// <summary>
	/// 指定IDのチュートリアル取得
	/// </summary>
	/// <returns>The data.</returns>
	public TutorialMaster getData (int id) {
		foreach(TutorialMaster data in this.All) {
			// The first matching id wins. An unknown id returns a new default TutorialMaster
			// rather than null, so callers must check its fields.
			if (data.id == id) {
				return data;
			}
		}

		//該当なし
		return new TutorialMaster();
	}
}

public class TutorialMaster : MasterBase {
	public int id { get; private set; }
	public int level { get; private set; }
	public string type { get; private set; }
	public int col { get; private set; }
	public int row { get; private set; }
}
