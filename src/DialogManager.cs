/*
 * Queues dialog requests and shows them one at a time. add pushes a Param onto a stack. Each
 * frame, Update pops the next request only while no dialog object exists, instantiates the loaded
 * prefab, passes the Param to its DialogUI and parents it under the dialog canvas.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;

public class DialogManager : MonoBehaviour
{
	private GameObject prefab;
	private GameObject ui;

	public static string OK = "OK";
	public static string CANCEL = "CANCEL";
	public static int CANCEL_INDEX = 1;
	public static string UI_CANVAS_NAME = "Canvases/DialogCanvas";

	/// <summary>
	/// Because this is a stack, the most recently added request is shown first.
	/// </summary>
	private Stack<Param> task = new Stack<Param>();

	void Awake ()
	{
		prefab = Resources.Load<GameObject>("Prefab/UIs/DialogView");
		OK = StringManager.Instance.get("WORD_OK");
		CANCEL = StringManager.Instance.get("WORD_CANCEL");
	}

	void Update ()
	{
		if (ui == null) {
			Param param = _getCurrentTask();
			if (param != null) {
				_doTask(param);
			}
		}
	}

	public static Param createParam()
	{
		// OK is read at call time, and Awake replaces it with the localized word.
		return new Param {
			cancel_index = -1,
			buttonNames = new string[] { OK }
		};
	}

	public void add(Param param)
	{
		task.Push(param);
	}

	Param _getCurrentTask()
	{
		if (task.Count == 0) return null;

		return task.Pop();
	}

	void _doTask(Param param)
	{
		ui = GameObject.Instantiate(prefab);
		Transform t = ui.transform;
		t.GetComponent<DialogUI>().render(param);
		Transform uiCanvas = GameObject.Find(UI_CANVAS_NAME).transform;
		t.SetParent(uiCanvas, false);
	}

	public class Param
	{
		public string id;
		public string title;
		public Sprite sprite;
		public string message;
		public string[] buttonNames;
		public int cancel_index;
		public Action<string> callback;
	}	
}
