// Stands in for the Unity engine: UnityEngine.Events.
using System.Collections.Generic;

namespace UnityEngine.Events
{
	public delegate void UnityAction();

	public class UnityEvent
	{
		readonly List<UnityAction> _listeners = new List<UnityAction>();

		public void AddListener(UnityAction call) { _listeners.Add(call); }

		// Listeners added while invoking wait for the next Invoke.
		public void Invoke() {
			foreach (UnityAction call in _listeners.ToArray()) call();
		}
	}
}
