using UnityEngine;
using UnityEngine.UI;

namespace Sick {
/// <summary>
/// Fills the item list with one row per BasicRowMaster of a type: name, description and a button
/// that sends the row's button_action to UIManager.onButtonClick; a purchase row's button buys
/// the product named by its option01.
/// </summary>
public class BasicRowManager : MonoBehaviour {

	private const string ROW_PREFAB_PATH = "Prefab/UIs/BasicRow";
	private const string LIST_PATH = "List";

	private CommonClasses common;
	private GameObject prefab;

	// Loaded before FontReplacer.Awake, so that the rows get the language font.
	void Awake() {
		prefab = Resources.Load<GameObject>(ROW_PREFAB_PATH);
	}

	void Start() {
		common = GameObject.Find("CommonClasses").transform.GetComponent<CommonClasses>();
	}

	public void createRowsFromMaster(string type) {
		Transform list = common.ui.itemListCanvasView.Find(LIST_PATH);
		foreach (Transform child in list) {
			Destroy(child.gameObject);
		}

		foreach (BasicRowMaster data in common.master.row.getList(type)) {
			GameObject row = Instantiate(prefab);
			row.transform.SetParent(list, false);
			row.transform.Find("Name").GetComponent<Text>().text = StringManager.Instance.get(data.name);
			row.transform.Find("Description").GetComponent<Text>().text = StringManager.Instance.get(data.description);
			string action = data.button_action;
			string product_id = data.option01;
			row.transform.Find("Button").GetComponent<Button>().onClick.AddListener(() => {
				if (type == "purchase") {
					common.purchase.purchase(common.purchase.getList().Find(p => p.definition.id == product_id));
				} else {
					common.ui.onButtonClick(action);
				}
			});
		}
	}
}
}
