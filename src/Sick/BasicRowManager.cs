using UnityEngine;
using UnityEngine.UI;

namespace Sick {
/// <summary>
/// Fills the item list with one row per BasicRowMaster of a type: name, description and a button
/// that sends the row's button_action to UIManager.onButtonClick.
/// </summary>
public class BasicRowManager : MonoBehaviour {

	private const string ROW_PREFAB_PATH = "Prefab/UIs/BasicRow";
	private const string LIST_PATH = "List";

	private CommonClasses common;

	void Start() {
		common = GameObject.Find("CommonClasses").transform.GetComponent<CommonClasses>();
	}

	public void createRowsFromMaster(string type) {
		Transform list = common.ui.itemListCanvasView.Find(LIST_PATH);
		foreach (Transform child in list) {
			Destroy(child.gameObject);
		}

		GameObject prefab = Resources.Load<GameObject>(ROW_PREFAB_PATH);
		foreach (BasicRowMaster data in common.master.row.getList(type)) {
			GameObject row = Instantiate(prefab);
			row.transform.SetParent(list, false);
			row.transform.Find("Name").GetComponent<Text>().text = StringManager.Instance.get(data.name);
			row.transform.Find("Description").GetComponent<Text>().text = StringManager.Instance.get(data.description);
			string action = data.button_action;
			row.transform.Find("Button").GetComponent<Button>().onClick.AddListener(() => common.ui.onButtonClick(action));
		}
	}
}
}
