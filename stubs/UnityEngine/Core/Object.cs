// Stands in for the Unity engine: Object, Component and Behaviour, with Instantiate, Destroy and the Find calls.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	public class Object
	{
		internal bool _destroyed;

		public virtual string name { get; set; }

		public override string ToString() => name + " (" + GetType().FullName + ")";

		// A destroyed object compares equal to null, as in the engine.
		public static bool operator ==(Object a, Object b)
		{
			bool an = a is null || a._destroyed, bn = b is null || b._destroyed;
			return an || bn ? an && bn : ReferenceEquals(a, b);
		}

		public static bool operator !=(Object a, Object b) => !(a == b);

		public static implicit operator bool(Object o) => o != null;

		// Takes effect at the end of the frame.
		public static void Destroy(Object obj)
		{
			if (obj != null && !Engine._doomed.Contains(obj)) Engine._doomed.Add(obj);
		}

		public static void DontDestroyOnLoad(Object target)
		{
			var go = target as GameObject ?? (target as Component)?.gameObject;
			if (go != null) go._keep = true;
		}

		public static Object Instantiate(Object original, Vector3 position, Quaternion rotation) => _clone(original, true, position, rotation);

		public static T Instantiate<T>(T original) where T : Object => (T)_clone(original, false, default, default);

		public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object => (T)_clone(original, true, position, rotation);

		public static T FindObjectOfType<T>() where T : Object => FindObjectsOfType<T>().FirstOrDefault();

		public static T[] FindObjectsOfType<T>() where T : Object =>
			Engine._objects.Where(g => g.activeInHierarchy).SelectMany(g => g._components).OfType<T>().ToArray();

		static Object _clone(Object original, bool placed, Vector3 position, Quaternion rotation)
		{
			var src = original as GameObject ?? (original as Component)?.gameObject;
			if (src == null) throw new ArgumentException("The Object you want to instantiate is null or not a GameObject or Component.");
			var map = new Dictionary<Object, Object>();
			var root = _copyTree(src, map);
			root.name = src.name + "(Clone)";
			if (placed) {
				root.transform.localPosition = position;
				root.transform.rotation = rotation;
			}
			foreach (var pair in map)
				if (pair.Key is Component c && !(c is Transform)) _copyFields(c, (Component)pair.Value, map);
			foreach (var g in root._subtree())
				if (g.activeInHierarchy) foreach (var b in g._components.OfType<MonoBehaviour>().ToArray()) Engine._wake(b);
			return map[original];
		}

		static GameObject _copyTree(GameObject src, Dictionary<Object, Object> map)
		{
			var go = new GameObject(src.name);
			if (src.transform is RectTransform) go.AddComponent<RectTransform>();
			go.tag = src.tag;
			go._activeSelf = src._activeSelf;
			go.transform._copyFrom(src.transform);
			map[src] = go;
			map[src.transform] = go.transform;
			foreach (var c in src._components.Skip(1)) {
				var copy = (Component)Activator.CreateInstance(c.GetType(), true);
				if (c is Behaviour b) ((Behaviour)copy)._enabled = b._enabled;
				go._attach(copy);
				map[c] = copy;
			}
			foreach (var child in src.transform._children) {
				var t = _copyTree(child.gameObject, map).transform;
				t._parent = go.transform;
				go.transform._children.Add(t);
			}
			return go;
		}

		// Stand-in types: every field below Component/Behaviour; game types: public and [SerializeField] ones.
		static void _copyFields(Component from, Component to, Dictionary<Object, Object> map)
		{
			for (var t = from.GetType(); t != typeof(MonoBehaviour) && t != typeof(Behaviour) && t != typeof(Component); t = t.BaseType) {
				bool stub = t.Assembly == typeof(Object).Assembly;
				foreach (var f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)) {
					if (!stub && (f.IsInitOnly || f.IsDefined(typeof(NonSerializedAttribute)) || !f.IsPublic && !f.IsDefined(typeof(SerializeField), true))) continue;
					var v = _remap(f.GetValue(from), map);
					if (v != _skip) f.SetValue(to, v);
				}
			}
		}

		static readonly object _skip = new object();

		// References into the copied hierarchy point at the copies; lists and arrays are new; events are fresh;
		// an instance of a class the engine could not serialize is left to the copy's own initializer.
		static object _remap(object v, Dictionary<Object, Object> map)
		{
			switch (v) {
				case null: return null;
				case Object o: return map.TryGetValue(o, out var n) ? n : o;
				case string _: return v;
				case Array a:
					var copy = (Array)a.Clone();
					for (int i = 0; i < a.Length; i++) copy.SetValue(_remap(a.GetValue(i), map), i);
					return copy;
				case IList list when v.GetType().IsGenericType:
					var l = (IList)Activator.CreateInstance(v.GetType());
					foreach (var e in list) l.Add(_remap(e, map));
					return l;
			}
			var type = v.GetType();
			if (type.Namespace == "UnityEngine.Events") return Activator.CreateInstance(type);
			// Unlike Unity, a struct is copied even without [Serializable], and an instance of a
			// [Serializable] class is not duplicated: the clone's field points at the same
			// instance as the original's, where Unity gives each clone its own copy.
			return type.IsValueType || type.IsDefined(typeof(SerializableAttribute), false) ? v : _skip;
		}
	}

	public class Component : Object
	{
		internal GameObject _go;

		public GameObject gameObject => _go;

		public Transform transform => _go.transform;

		public string tag { get => _go.tag; set => _go.tag = value; }

		public override string name { get => _go.name; set => _go.name = value; }

		public T GetComponent<T>() => _go.GetComponent<T>();

		public Component GetComponent(Type type) => _go.GetComponent(type);

		public T GetComponentInChildren<T>() => _go.GetComponentInChildren<T>();

		public T[] GetComponentsInChildren<T>() => _go.GetComponentsInChildren<T>();
	}

	public class Behaviour : Component
	{
		internal bool _enabled = true;

		public bool enabled
		{
			get => _enabled;
			set {
				if (_enabled == value) return;
				_enabled = value;
				if (this is MonoBehaviour b && b._awoken && gameObject.activeInHierarchy) {
					if (value) Engine._wake(b);
					else Engine._sleep(b, false);
				}
			}
		}
	}
}
