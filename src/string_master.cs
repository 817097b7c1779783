/*
 * Loads StringMaster rows from Master/StringMaster and looks one up by key. Each row holds one
 * text per language column.
 */
using UnityEngine;

/// <summary>
/// 文字列のマスタTable定義
/// </summary>
public class StringMasterTable : MasterTableBase<StringMaster>
{
	private static readonly string FilePath = "Master/StringMaster";

	public StringMasterTable() { }

	public void Load()
	{
		Load(StringMasterTable.FilePath);
	}

	public StringMaster get(string key) {
		foreach(StringMaster data in this.All) {
			// The first equal key wins. An unknown key returns a new default StringMaster, not
			// null.
			if (data.key == key) {
				return data;
			}
		}

		//該当なし
		return new StringMaster();
	}
}

public class StringMaster : MasterBase {
	public string key { get; private set; }
	public string ja { get; private set; }
	public string en { get; private set; }
	public string de { get; private set; }
	public string es { get; private set; }
	public string fr { get; private set; }
	public string it { get; private set; }
	public string kr { get; private set; }
	public string zh_Hans { get; private set; }
	public string zh_Hant { get; private set; }
	public string pt { get; private set; }
	public string ru { get; private set; }
}
