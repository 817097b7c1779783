// Stands in for the Unity engine: GameObject.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	public sealed class GameObject : Object
	{
		internal readonly List<Component> _components = new List<Component>();	// the Transform first
		internal bool _activeSelf = true, _prefab, _keep;

		public Transform transform { get; private set; }

		public GameObject gameObject => this;

		/// <summary>
		/// Any string is accepted as a tag here; Unity throws when the tag is not defined in the
		/// project.
		/// </summary>
		public string tag { get; set; } = "Untagged";

		public GameObject(string name)
		{
			this.name = name;
			_prefab = Engine._prefabMode > 0;
			if (!_prefab) Engine._objects.Add(this);
			_attach(transform = new Transform());
		}

		public bool activeSelf => _activeSelf;

		public bool activeInHierarchy => _activeSelf && (transform._parent == null || transform._parent.gameObject.activeInHierarchy);

		public void SetActive(bool value)
		{
			if (_activeSelf != value) Engine._activation(this, () => _activeSelf = value);
		}

		public T GetComponent<T>() => _components.OfType<T>().FirstOrDefault();

		public Component GetComponent(Type type) => _components.FirstOrDefault(type.IsInstanceOfType);

		public T GetComponentInChildren<T>() => GetComponentsInChildren<T>().FirstOrDefault();

		// Self first, then the children depth first; active objects only.
		public T[] GetComponentsInChildren<T>() =>
			_subtree().Where(g => g.activeInHierarchy).SelectMany(g => g._components.OfType<T>()).ToArray();

		public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));

		public Component AddComponent(Type type)
		{
			if (typeof(Transform).IsAssignableFrom(type)) return _swapTransform(type);
			foreach (var r in type.GetCustomAttributes<RequireComponent>(true))
				if (GetComponent(r.m_Type0) == null) AddComponent(r.m_Type0);
			var c = (Component)Activator.CreateInstance(type, true);
			_attach(c);
			if (c is MonoBehaviour b && activeInHierarchy) Engine._wake(b);
			return c;
		}

		// Active objects only; a name, or a path A/B/C matching the end of an object's path.
		public static GameObject Find(string name)
		{
			// A leading slash is kept as an empty first part, which no object name matches, so
			// "/A" finds nothing here; in Unity it means A at the root.
			var parts = name.TrimEnd('/').Split('/');
			return Engine._objects.FirstOrDefault(g => g.activeInHierarchy && g._pathEndsWith(parts));
		}

		public static GameObject[] FindGameObjectsWithTag(string tag) =>
			Engine._objects.Where(g => g.activeInHierarchy && g.tag == tag).ToArray();

		bool _pathEndsWith(string[] parts)
		{
			var t = transform;
			for (int i = parts.Length - 1; i >= 0; i--, t = t._parent)
				if (t == null || t.gameObject.name != parts[i]) return false;
			return true;
		}

		internal void _attach(Component c)
		{
			c._go = this;
			_components.Add(c);
			if (c is MonoBehaviour b && !_prefab) Engine._behaviours.Add(b);
		}

		internal List<GameObject> _subtree()
		{
			var list = new List<GameObject> { this };
			foreach (var t in transform._children) list.AddRange(t.gameObject._subtree());
			return list;
		}

		// A RectTransform takes the place of the plain Transform, as in the engine.
		Transform _swapTransform(Type type)
		{
			if (transform.GetType() == type) return transform;
			var old = transform;
			var t = (Transform)Activator.CreateInstance(type, true);
			t._go = this;
			t._copyFrom(old);
			t._parent = old._parent;
			t._children.AddRange(old._children);
			foreach (var child in t._children) child._parent = t;
			if (t._parent != null) t._parent._children[t._parent._children.IndexOf(old)] = t;
			_components[0] = transform = t;
			old._destroyed = true;
			return t;
		}
	}
}
