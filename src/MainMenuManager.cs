/*
 * Removes debug-only rows from the menu list when debug mode is off.
 */
using UnityEngine;
using UnityEngine.UI;
using Tack;

public class MainMenuManager : MonoBehaviour
{
	
	private Transform menuListCanvas;

	void Awake()
	{
		menuListCanvas = GameObject.Find("Canvases/MenuListCanvas/").gameObject.transform;
	}

	void Start()
	{

		if (Define.DEBUG_MODE == false)
		{
			removeRow("adtype");
			removeRow("adshow");
			removeRow("thunder");

		}

        if (GameUtil.isIOS())
        {
        }

        if (GameUtil.isAndroid())
        {
        }
	}

	void removeRow(string obj_name)
	{
		// Each named row must exist under View/ScrollView/List, or the lookup returns null and
		// .gameObject throws.
		GameObject row = menuListCanvas.Find("View/ScrollView/List/" + obj_name).gameObject;
		GameObject.Destroy(row);
	}
}
