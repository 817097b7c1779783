// Stands in for the Unity engine: Transform and RectTransform (world position = parent's + local; rotation and scale stay local).
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	public class Transform : Component, IEnumerable
	{
		internal Transform _parent;
		internal readonly List<Transform> _children = new List<Transform>();
		Vector3 _local, _euler;

		public Vector3 localScale { get; set; } = new Vector3(1f, 1f, 1f);

		public Vector3 localPosition { get => _local; set => _local = value; }

		public Vector3 position
		{
			get => _parent == null ? _local : _parent.position + _local;
			set => _local = _parent == null ? value : value - _parent.position;
		}

		/// <summary>
		/// Both Euler properties share one local value and return it as it was set, while Unity
		/// gives world angles for eulerAngles and wraps both to [0, 360).
		/// </summary>
		public Vector3 eulerAngles { get => _euler; set => _euler = value; }

		public Vector3 localEulerAngles { get => _euler; set => _euler = value; }

		public Quaternion rotation { get => Quaternion.Euler(_euler); set => _euler = value.eulerAngles; }

		public Transform parent { get => _parent; set => SetParent(value, true); }

		public void SetParent(Transform p, bool worldPositionStays = true)
		{
			if (p == null) p = null;	// a destroyed parent counts as none
			if (p == _parent) return;
			var world = position;
			Engine._activation(gameObject, () => {
				_parent?._children.Remove(this);
				_parent = p;
				p?._children.Add(this);
			});
			if (worldPositionStays) position = world;
		}

		public int childCount => _children.Count;

		public Transform GetChild(int index) => _children[index];

		public void SetSiblingIndex(int index)
		{
			if (_parent == null) return;
			_parent._children.Remove(this);
			_parent._children.Insert(Math.Clamp(index, 0, _parent._children.Count), this);
		}

		// Relative path of child names; inactive children are found too.
		public Transform Find(string path)
		{
			var t = this;
			foreach (var part in path.TrimEnd('/').Split('/'))
				if ((t = t._children.Find(c => c.gameObject.name == part)) == null) return null;
			return t;
		}

		// By index, so children may be reordered or destroyed while a loop runs.
		public IEnumerator GetEnumerator()
		{
			for (int i = 0; i < _children.Count; i++) yield return _children[i];
		}

		internal virtual void _copyFrom(Transform t)
		{
			_local = t._local;
			_euler = t._euler;
			localScale = t.localScale;
		}
	}

	public sealed class RectTransform : Transform
	{
		public Vector2 sizeDelta { get; set; }

		public Vector2 anchoredPosition
		{
			get => new Vector2(localPosition.x, localPosition.y);
			set => localPosition = new Vector3(value.x, value.y, localPosition.z);
		}

		/// <summary>
		/// The rect is always centred on the origin, as if the pivot were (0.5, 0.5), whereas Unity
		/// places it by the pivot.
		/// </summary>
		public Rect rect => new Rect(-sizeDelta.x / 2, -sizeDelta.y / 2, sizeDelta.x, sizeDelta.y);

		internal override void _copyFrom(Transform t)
		{
			base._copyFrom(t);
			if (t is RectTransform r) sizeDelta = r.sizeDelta;
		}
	}
}
