using System;
using System.Collections;
using System.IO;
using UnityEngine;

/// <summary>
/// Captures the screen to a file and hands back its full path once the file is written.
/// </summary>
public class ScreenShot : Tack.SingletonMonoBehaviour<ScreenShot> {

	private const string FILE_NAME = "screenshot.png";

	public void Take(Action<string> callback) {
		StartCoroutine(_take(callback));
	}

	private IEnumerator _take(Action<string> callback) {
		// The capture lands under persistentDataPath, as on mobile.
		string path = Path.Combine(Application.persistentDataPath, FILE_NAME);
		if (File.Exists(path)) File.Delete(path);
		ScreenCapture.CaptureScreenshot(FILE_NAME);
		while (!File.Exists(path)) {
			yield return null;
		}
		callback(path);
	}
}
