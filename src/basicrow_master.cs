/*
 * Queries BasicRowMaster rows that the MasterTableBase base class loads from the path
 * Master/BasicRowMaster. Load must run before any query. Each query scans All linearly.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// BasicRowのマスタ定義
/// </summary>
public class BasicRowMasterTable : MasterTableBase<BasicRowMaster>
{
	private static readonly string FilePath = "Master/BasicRowMaster";

	public BasicRowMasterTable() { }

	public void Load()
	{
		Load(BasicRowMasterTable.FilePath);
	}

	/// <summary>
	/// 指定ID・タイプのデータ取得
	/// </summary>
	/// <returns>The data.</returns>
	public BasicRowMaster getData (int id,string type) {
		foreach(BasicRowMaster data in this.All) {
			// The first row matching both id and type wins. With no match a new default row is
			// returned instead of null.
			if (data.id == id && data.type == type) {
				return data;
			}
		}

		//該当なし
		return new BasicRowMaster();
	}

	/// <summary>
	/// 指定タイプの情報を取得（未指定なら全件）
	/// </summary>
	/// <returns>The list.</returns>
	public List<BasicRowMaster> getList (string type=null) {
		List<BasicRowMaster> result = new List<BasicRowMaster>();
		if (type == null) {
			// A null type returns All itself instead of the new list. An empty string still
			// filters, and matches only rows whose type is "".
			result = this.All;
		} else {
			foreach(BasicRowMaster data in this.All) {
				if (data.type == type) {
					result.Add(data);
				}
			}
		}
		return result;
	}
}

public class BasicRowMaster : MasterBase {
	public int id { get; set; }
	public string type { get; set; }
	public string name { get; set; }
	public string img { get; set; }
	public string description { get; set; }
	public string option01 { get; set; }
	public string option02 { get; set; }
	public string button_action { get; set; }
	public string url { get; set; }
}
