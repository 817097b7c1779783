// Stands in for the NotificationCenter observer hub: posting a name calls each observer's method of that name.
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;

public class NotificationCenter
{
	public class Notification
	{
		public Component sender;
		public string name;
		public Hashtable data;

		public Notification(Component sender, string name, Hashtable data) { this.sender = sender; this.name = name; this.data = data; }
	}

	static NotificationCenter _defaultCenter;
	public static NotificationCenter DefaultCenter { get { return _defaultCenter ?? (_defaultCenter = new NotificationCenter()); } }

	Dictionary<string, List<Component>> _observers = new Dictionary<string, List<Component>>();

	public void AddObserver(Component observer, string name)
	{
		List<Component> list;
		if (!_observers.TryGetValue(name, out list)) _observers[name] = list = new List<Component>();
		if (!list.Contains(observer)) list.Add(observer);
	}

	public void PostNotification(Component sender, string name, Hashtable data = null)
	{
		List<Component> list;
		if (!_observers.TryGetValue(name, out list)) list = new List<Component>();
		list.RemoveAll(o => o == null);
		Debug.Log("NotificationCenter: " + name + " to " + list.Count + " observer(s)");
		var note = new Notification(sender, name, data);
		foreach (Component observer in list.ToArray()) {
			if (observer == null) continue;
			MethodInfo method = _findMethod(observer.GetType(), name);
			if (method == null) continue;
			object[] args = method.GetParameters().Length == 1 ? new object[] { note } : null;
			// Calls the method on the observer component alone, by reflection; the
			// NotificationCenter script uses SendMessage on the observer, which reaches every
			// script on its object.
			method.Invoke(observer, BindingFlags.DoNotWrapExceptions, null, args, null);
		}
	}

	// Private methods of base types are only seen on the type that declares them.
	static MethodInfo _findMethod(System.Type type, string name)
	{
		for (; type != null; type = type.BaseType)
			foreach (MethodInfo m in type.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				if (m.Name == name && m.GetParameters().Length <= 1) return m;
		return null;
	}
}
