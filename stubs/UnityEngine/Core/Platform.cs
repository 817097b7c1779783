// Stands in for the Unity engine: Time, Debug, Input, Camera, Screen, QualitySettings, Application, PlayerPrefs, Resources.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;

namespace UnityEngine
{
	public static class Time
	{
		/// <summary>
		/// Every frame here lasts exactly 1/60 s, so deltaTime never changes from this value; in
		/// Unity it is the measured time of the last frame.
		/// </summary>
		public static float deltaTime { get; internal set; } = 1f / 60;

		public static float time => (float)Engine._time;
	}

	public static class Debug
	{
		public static event Action<string> onLog;

		public static void Log(object message) => _write(message?.ToString() ?? "Null");

		public static void LogWarning(object message) => _write("warning: " + message);

		public static void LogError(object message) => _write("error: " + message);

		static void _write(string line)
		{
			Console.Error.WriteLine(line);
			onLog?.Invoke(line);
		}
	}

	public static class Input
	{
		static readonly HashSet<KeyCode> _held = new HashSet<KeyCode>();

		public static Vector3 mousePosition { get; private set; }

		public static bool GetKey(KeyCode key) => _held.Contains(key);

		public static void setKey(KeyCode key, bool held)
		{
			if (held) _held.Add(key); else _held.Remove(key);
		}

		public static void setMousePosition(Vector3 pos) => mousePosition = pos;

		internal static void _reset()
		{
			_held.Clear();
			mousePosition = default;
		}
	}

	// Orthographic: the screen centre is at the camera's x,y, 100 pixels a unit.
	public class Camera : Behaviour
	{
		public Color backgroundColor;

		/// <summary>
		/// Unlike Unity, which takes the first enabled Camera tagged MainCamera, this also returns
		/// a disabled Camera on an active object.
		/// </summary>
		public static Camera main =>
			Engine._objects.Where(g => g.activeInHierarchy && g.tag == "MainCamera").Select(g => g.GetComponent<Camera>()).FirstOrDefault(c => c != null);

		public Vector3 ScreenToWorldPoint(Vector3 p)
		{
			var c = transform.position;
			return new Vector3(c.x + (p.x - Screen.width / 2f) / 100, c.y + (p.y - Screen.height / 2f) / 100, c.z + p.z);
		}

		public Vector3 WorldToScreenPoint(Vector3 p)
		{
			var c = transform.position;
			return new Vector3((p.x - c.x) * 100 + Screen.width / 2f, (p.y - c.y) * 100 + Screen.height / 2f, p.z - c.z);
		}
	}

	public static class Screen
	{
		/// <summary>
		/// The screen size is fixed at 640×1136, whatever the host; Unity reports the real screen
		/// or window size.
		/// </summary>
		public static int width => 640;

		public static int height => 1136;
	}

	public static class QualitySettings
	{
		public static int vSyncCount { get; set; } = 1;
	}

	public static class Application
	{
		/// <summary>
		/// Always Android here, whatever the host; Unity reports the platform actually running.
		/// </summary>
		public static RuntimePlatform platform => RuntimePlatform.Android;

		public static string persistentDataPath
		{
			get {
				var dir = Environment.GetEnvironmentVariable("GAME_DATA_DIR");
				return string.IsNullOrEmpty(dir) ? Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.UserProfile), ".game-data") : dir;
			}
		}

		/// <summary>
		/// Only Japanese or English comes back, chosen by the LANG variable, where Unity reports
		/// the operating system's language from its full list.
		/// </summary>
		public static SystemLanguage systemLanguage =>
			(Environment.GetEnvironmentVariable("LANG") ?? "").StartsWith("ja") ? SystemLanguage.Japanese : SystemLanguage.English;

		// Online; a test may take the device offline (Engine.reset brings it back).
		public static NetworkReachability internetReachability { get; set; } = NetworkReachability.ReachableViaLocalAreaNetwork;

		public static int targetFrameRate { get; set; } = -1;

		/// <summary>
		/// The URL is only logged; Unity opens it in the browser or handling app.
		/// </summary>
		public static void OpenURL(string url) => Debug.Log("OpenURL: " + url);

		// Sends OnApplicationQuit to every behaviour, saves the prefs and tells the host to end.
		public static void Quit() => Engine._quit();
	}

	public class PlayerPrefsException : Exception
	{
		public PlayerPrefsException(string error) : base(error) { }
	}

	// Kept in a file under persistentDataPath: one "type key value" line each, key and value escaped.
	public static class PlayerPrefs
	{
		static Dictionary<string, object> _values;

		static string _file => Path.Combine(Application.persistentDataPath, "prefs.txt");

		static Dictionary<string, object> _all => _values ?? (_values = _read());

		public static int GetInt(string key, int defaultValue = 0) => _all.TryGetValue(key, out var v) && v is int i ? i : defaultValue;

		public static float GetFloat(string key, float defaultValue = 0f) => _all.TryGetValue(key, out var v) && v is float f ? f : defaultValue;

		public static string GetString(string key, string defaultValue = "") => _all.TryGetValue(key, out var v) && v is string s ? s : defaultValue;

		public static void SetInt(string key, int value) => _all[key] = value;

		public static void SetFloat(string key, float value) => _all[key] = value;

		public static void SetString(string key, string value) => _all[key] = value;

		public static bool HasKey(string key) => _all.ContainsKey(key);

		public static void DeleteKey(string key) => _all.Remove(key);

		public static void Save()
		{
			Directory.CreateDirectory(Application.persistentDataPath);
			File.WriteAllLines(_file, _all.Select(p => (p.Value is int ? "i " : p.Value is float ? "f " : "s ")
				+ Uri.EscapeDataString(p.Key) + " " + Uri.EscapeDataString(Convert.ToString(p.Value, CultureInfo.InvariantCulture))));
		}

		internal static void _reload() => _values = null;

		static Dictionary<string, object> _read()
		{
			var values = new Dictionary<string, object>();
			if (!File.Exists(_file)) return values;
			foreach (var parts in File.ReadAllLines(_file).Select(l => l.Split(' ')).Where(p => p.Length == 3)) {
				string v = Uri.UnescapeDataString(parts[2]);
				values[Uri.UnescapeDataString(parts[1])] = parts[0] == "i" ? int.Parse(v, CultureInfo.InvariantCulture)
					: parts[0] == "f" ? float.Parse(v, CultureInfo.InvariantCulture) : (object)v;
			}
			return values;
		}
	}

	public static class Resources
	{
		internal static readonly Dictionary<string, Object> _cache = new Dictionary<string, Object>();

		public static Object Load(string path) => Load(path, typeof(Object));

		public static T Load<T>(string path) where T : Object => Load(path, typeof(T)) as T;

		// A prefab the host registered, a TextAsset from Resources/<path>.csv|.txt, or a blank Sprite, AudioClip or Font.
		public static Object Load(string path, Type type)
		{
			// Unlike Unity, which returns null for a path with no asset, a Sprite, AudioClip or
			// Font request always yields a blank object here. A text file is only found with a
			// .csv or .txt extension.
			string file = type.IsAssignableFrom(typeof(TextAsset)) ? new[] { ".csv", ".txt" }
				.Select(e => Path.Combine(AppContext.BaseDirectory, "Resources", path + e)).FirstOrDefault(File.Exists) : null;
			string key = type.IsAssignableFrom(typeof(GameObject)) && Engine._prefabs.ContainsKey(path) ? "prefab:" + path
				: file != null ? "text:" + path
				: type == typeof(Sprite) || type == typeof(AudioClip) || type == typeof(Font) ? type.Name + ":" + path : null;
			if (key == null) return null;
			if (_cache.TryGetValue(key, out var o)) return o;
			if (key.StartsWith("prefab:")) {
				Engine._prefabMode++;
				try {
					o = Engine._prefabs[path]();
				} finally {
					Engine._prefabMode--;
				}
			} else {
				o = file != null ? new TextAsset(File.ReadAllText(file)) : (Object)Activator.CreateInstance(type);
				o.name = path.Substring(path.LastIndexOf('/') + 1);
			}
			return _cache[key] = o;
		}

		// Scene objects, inactive ones too, and the prefabs and assets loaded so far; an array of that element type.
		public static Object[] FindObjectsOfTypeAll(Type type)
		{
			var objects = Engine._objects.Concat(_cache.Values.OfType<GameObject>().SelectMany(g => g._subtree())).Distinct().ToList();
			var found = objects.Cast<Object>().Concat(objects.SelectMany(g => g._components)).Concat(_cache.Values.Where(v => !(v is GameObject)))
				.Where(type.IsInstanceOfType).Distinct().ToArray();
			var array = Array.CreateInstance(type, found.Length);
			Array.Copy(found, array, found.Length);
			return (Object[])array;
		}
	}
}
