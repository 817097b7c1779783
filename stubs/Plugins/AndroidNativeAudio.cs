// Stands in for the Android Native Audio plug-in: a pool of loaded sound files, played by id and logged.
using System.Collections.Generic;
using UnityEngine;

public static class AndroidNativeAudio
{
	static List<string> _files = new List<string>();	// id = index; null once unloaded

	public static void makePool(int maxStreams) { Debug.Log("Native audio: pool of " + maxStreams + " streams"); }

	public static void releasePool() { Debug.Log("Native audio: pool released"); }

	public static int load(string path)
	{
		_files.Add(path);
		return _files.Count - 1;
	}

	public static void unload(int fileId) { _files[fileId] = null; }

	public static int play(int fileId, float leftVolume, float rightVolume, int priority, int loop, float rate)
	{
		if (_files[fileId] == null) return -1;
		Debug.Log("Native audio: play " + _files[fileId]);
		return fileId;
	}
}
