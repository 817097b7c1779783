// Stands in for the Unity engine: ScreenCapture (no renderer; it writes a blank 1×1 PNG).
using System;
using System.IO;

namespace UnityEngine
{
	public static class ScreenCapture
	{
		const string BLANK_PNG = "iVBORw0KGgoAAAANSUhEUgAAAAEAAAABCAIAAACQd1PeAAAADElEQVR4nGP4//8/AAX+Av4N70a4AAAAAElFTkSuQmCC";

		// A relative path is under Application.persistentDataPath, as on mobile.
		public static void CaptureScreenshot(string filename) {
			string path = Path.Combine(Application.persistentDataPath, filename);
			Directory.CreateDirectory(Path.GetDirectoryName(path));
			File.WriteAllBytes(path, Convert.FromBase64String(BLANK_PNG));
			Debug.Log("ScreenCapture: " + path);
		}
	}
}
