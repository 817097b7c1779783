// Stands in for the Unity engine: the frame loop the host drives, scene loading and prefabs.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public static class Engine
	{
		internal static Action<float> tweenStep;	// set by DOTween, called once a frame after coroutines
		internal static Action tweenClear;			// set by DOTween, called by reset

		internal static readonly List<GameObject> _objects = new List<GameObject>();	// scene objects, prefabs excluded
		internal static readonly List<MonoBehaviour> _behaviours = new List<MonoBehaviour>();
		internal static readonly List<Coroutine> _routines = new List<Coroutine>();
		internal static readonly List<Object> _doomed = new List<Object>();
		internal static readonly Dictionary<string, Func<GameObject>> _prefabs = new Dictionary<string, Func<GameObject>>();
		static readonly List<MonoBehaviour> _starts = new List<MonoBehaviour>(), _deferred = new List<MonoBehaviour>();
		static readonly Dictionary<string, Action> _scenes = new Dictionary<string, Action>();
		internal static int _prefabMode;
		internal static double _time;
		internal static string _pendingScene;
		static int _frame;
		static bool _building, _quitting;

		public static bool quitRequested { get; private set; }

		public static void registerScene(string name, Action build) => _scenes[name] = build;

		// build runs in prefab mode: what it creates stays outside the scene and gets no messages.
		public static void registerPrefab(string path, Func<GameObject> build)
		{
			_prefabs[path] = build;
			Resources._cache.Clear();
		}

		public static void loadScene(string name)
		{
			_pendingScene = null;
			_load(name);
		}

		public static void frame()
		{
			_frame++;
			Time.deltaTime = 1f / 60;
			_time += 1.0 / 60;
			for (int i = 0; i < _starts.Count;) {
				var b = _starts[i];
				if (b._destroyed) _starts.RemoveAt(i);
				else if (!b._live) i++;
				else {
					_starts.RemoveAt(i);
					b._started = true;
					b._send("Start");
				}
			}
			// Only Start and Update are sent each frame; unlike Unity, no FixedUpdate or
			// LateUpdate is ever sent, so code in them never runs.
			foreach (var b in _behaviours.ToArray())
				if (b._started && b._live) b._send("Update");
			foreach (var c in _routines.ToArray()) {
				if (c._done) continue;
				if (c._owner._destroyed || !c._owner.gameObject.activeInHierarchy) c._done = true;
				else if (c._frame != _frame && (c._waitingOn == null || c._waitingOn._done) && _time >= c._until - 1e-9) _step(c);
			}
			_routines.RemoveAll(c => c._done);
			tweenStep?.Invoke(Time.deltaTime);
			_flushDestroys();
			if (_pendingScene != null) loadScene(_pendingScene);
		}

		public static void run(float seconds)
		{
			for (int n = (int)Math.Round(seconds * 60); n > 0 && !quitRequested; n--) frame();
		}

		public static void pause(bool paused)
		{
			_sendAll("OnApplicationPause", paused);
			PlayerPrefs.Save();
		}

		// Destroys everything, kept objects too, and starts the clock, input and prefs afresh.
		public static void reset()
		{
			_pendingScene = null;
			_deferred.Clear();
			foreach (var g in _objects.ToArray()) if (g.transform._parent == null) _destroyNow(g);
			_objects.Clear();
			_behaviours.Clear();
			_starts.Clear();
			_routines.Clear();
			_doomed.Clear();
			tweenClear?.Invoke();
			_time = 0;
			_frame = 0;
			Time.deltaTime = 1f / 60;
			Input._reset();
			quitRequested = _quitting = false;
			Application.internetReachability = NetworkReachability.ReachableViaLocalAreaNetwork;
			Resources._cache.Clear();
			PlayerPrefs._reload();
			Social.reset();
		}

		internal static void _quit()
		{
			if (_quitting) return;
			_quitting = true;
			_sendAll("OnApplicationQuit");
			PlayerPrefs.Save();
			quitRequested = true;
		}

		static void _sendAll(string message, params object[] args)
		{
			foreach (var b in _behaviours.ToArray())
				if (b._awoken && !b._destroyed && b.gameObject.activeInHierarchy) b._send(message, args);
		}

		static void _load(string name)
		{
			// A name with no registered scene throws here, out of frame to the host, where Unity
			// only logs an error that the scene is not in the build.
			if (!_scenes.TryGetValue(name, out var build)) throw new ArgumentException("No scene registered as " + name);
			_flushDestroys();
			foreach (var g in _objects.ToArray()) if (g.transform._parent == null && !g._keep) _destroyNow(g);
			_flushDestroys();
			_deferred.Clear();
			_building = true;
			try {
				build();
			} finally {
				_building = false;
			}
			var woken = _deferred.ToArray();
			_deferred.Clear();
			foreach (var b in woken) _wake(b);
		}

		// Awake (once) and OnEnable for a behaviour on an active object; its Start waits for the next frame.
		internal static void _wake(MonoBehaviour b)
		{
			if (b.gameObject._prefab || b._destroyed) return;
			if (_building) {
				_deferred.Add(b);
				return;
			}
			if (!b.gameObject.activeInHierarchy) return;
			if (!b._awoken) {
				b._awoken = true;
				b._send("Awake");
				if (!b.gameObject.activeInHierarchy) return;
			}
			if (b._enabled && !b._live) {
				b._live = true;
				b._send("OnEnable");
			}
			if (!b._started && !_starts.Contains(b)) _starts.Add(b);
		}

		internal static void _sleep(MonoBehaviour b, bool stopRoutines)
		{
			if (b._live) {
				b._live = false;
				b._send("OnDisable");
			}
			if (stopRoutines) foreach (var c in _routines) if (c._owner == b) c._done = true;
		}

		// Runs a change to a hierarchy, then wakes or puts to sleep whatever it switched on or off.
		internal static void _activation(GameObject root, Action change)
		{
			var objects = root._subtree();
			var was = objects.Select(g => g.activeInHierarchy).ToArray();
			change();
			for (int i = 0; i < objects.Count; i++) {
				bool now = objects[i].activeInHierarchy;
				if (now != was[i])
					foreach (var b in objects[i]._components.OfType<MonoBehaviour>().ToArray())
						if (now) _wake(b); else _sleep(b, true);
			}
		}

		internal static void _step(Coroutine c)
		{
			c._frame = _frame;
			c._until = 0;
			c._waitingOn = null;
			object y;
			try {
				if (!c._routine.MoveNext()) {
					_finish(c);
					return;
				}
				y = c._routine.Current;
			} catch (Exception e) {
				Debug.LogError(e);
				_finish(c);
				return;
			}
			if (y is WaitForSeconds w) c._until = _time + w._seconds;
			else if (y is Coroutine k) c._waitingOn = k;
			else if (y is System.Collections.IEnumerator e) c._waitingOn = c._owner.StartCoroutine(e);
		}

		// Whoever waits on a coroutine goes on at once when it ends.
		static void _finish(Coroutine c)
		{
			c._done = true;
			foreach (var r in _routines.ToArray())
				if (!r._done && r._waitingOn == c && !r._owner._destroyed && r._owner.gameObject.activeInHierarchy) _step(r);
		}

		static void _flushDestroys()
		{
			while (_doomed.Count > 0) {
				var list = _doomed.ToArray();
				_doomed.Clear();
				foreach (var o in list) _destroyNow(o);
			}
		}

		static void _destroyNow(Object o)
		{
			if (o._destroyed) return;
			if (o is GameObject g) {
				foreach (var c in g._components.ToArray()) _drop(c);
				foreach (var t in g.transform._children.ToArray()) _destroyNow(t.gameObject);
				g.transform._parent?._children.Remove(g.transform);
				_objects.Remove(g);
				g._destroyed = true;
			} else if (o is Component c && !(c is Transform)) {
				c.gameObject._components.Remove(c);
				_drop(c);
			}
		}

		static void _drop(Component c)
		{
			if (c is MonoBehaviour b) {
				_sleep(b, true);
				if (b._awoken) b._send("OnDestroy");
				_behaviours.Remove(b);
				_starts.Remove(b);
			}
			c._destroyed = true;
		}
	}
}

namespace UnityEngine.SceneManagement
{
	public static class SceneManager
	{
		// Applied at the end of the frame.
		public static void LoadScene(string sceneName) => Engine._pendingScene = sceneName;
	}
}
