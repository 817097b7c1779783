// Stands in for the Unity engine: MonoBehaviour, its messages and coroutines.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	public class MonoBehaviour : Behaviour
	{
		internal bool _awoken, _live, _started;	// _live: OnEnable ran and OnDisable has not

		static readonly Dictionary<(Type, string), MethodInfo> _methods = new Dictionary<(Type, string), MethodInfo>();

		// Runs the routine at once up to its first yield.
		public Coroutine StartCoroutine(IEnumerator routine)
		{
			if (_destroyed || !gameObject.activeInHierarchy) {
				Debug.LogError("Coroutine couldn't be started because the game object '" + name + "' is inactive!");
				return null;
			}
			var c = new Coroutine { _owner = this, _routine = routine };
			Engine._routines.Add(c);
			Engine._step(c);
			return c;
		}

		// A message is looked up by name on the most-derived type that declares it, private or not.
		internal void _send(string message, params object[] args)
		{
			var type = GetType();
			if (!_methods.TryGetValue((type, message), out var m)) {
				for (var t = type; m == null && t != typeof(MonoBehaviour); t = t.BaseType)
					m = Array.Find(t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly),
						x => x.Name == message && x.GetParameters().Length == args.Length);
				_methods[(type, message)] = m;
			}
			try {
				m?.Invoke(this, args);
			} catch (TargetInvocationException e) {
				Debug.LogError(e.InnerException);
			}
		}
	}

	public class YieldInstruction { }

	public sealed class WaitForSeconds : YieldInstruction
	{
		internal float _seconds;

		public WaitForSeconds(float seconds) { _seconds = seconds; }
	}

	public sealed class Coroutine : YieldInstruction
	{
		internal MonoBehaviour _owner;
		internal IEnumerator _routine;
		internal bool _done;
		internal int _frame;			// last frame it ran in
		internal double _until;			// WaitForSeconds: game time to resume at
		internal Coroutine _waitingOn;	// yield of a Coroutine or nested IEnumerator
	}
}
