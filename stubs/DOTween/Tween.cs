// Replaces DOTween (a tween library) for this build: tweens, sequences, eases, loops, the frame runner.
using System;
using System.Collections.Generic;

namespace DG.Tweening
{
	public delegate void TweenCallback();

	public enum LoopType { Restart, Yoyo }

	public enum RotateMode { Fast, FastBeyond360, WorldAxisAdd, LocalAxisAdd }

	public enum Ease
	{
		Unset, Linear, InSine, OutSine, InOutSine, InQuad, OutQuad, InOutQuad, InCubic, OutCubic, InOutCubic,
		InQuart, OutQuart, InOutQuart, InQuint, OutQuint, InOutQuint, InExpo, OutExpo, InOutExpo,
		InCirc, OutCirc, InOutCirc, InElastic, OutElastic, InOutElastic, InBack, OutBack, InOutBack,
		InBounce, OutBounce, InOutBounce, Flash, InFlash, OutFlash, InOutFlash
	}

	public class Tween
	{
		internal UnityEngine.Object target;
		internal float duration, delay, elapsed;
		internal int loops = 1;
		internal LoopType loopType;
		internal Ease ease = Ease.OutQuad;
		internal TweenCallback onComplete;
		internal bool sequenced, started;
		float _last = -1f;

		internal Tween() { TweenRunner.add(this); }

		internal float length { get { return loops < 0 ? float.PositiveInfinity : delay + duration * loops; } }

		// A tween whose target was destroyed (a sequence: all of its targets) is dropped.
		internal virtual bool dead { get { return (object)target != null && target == null; } }

		// Shows the tween at time t from its creation (delay included); true once at its end.
		internal bool goTo(float t)
		{
			t = Math.Min(t, length);
			if (t < delay || t == _last) return t >= length;
			_last = t;
			if (!started) { started = true; begin(); }
			t -= delay;
			bool end = loops >= 0 ? t >= duration * loops : duration <= 0f;
			int loop = end ? Math.Max(loops - 1, 0) : (int)(t / duration);
			float p = end ? 1f : t / duration - loop;
			if (loopType == LoopType.Yoyo && loop % 2 == 1) p = 1f - p;
			render(loop, p);
			return end;
		}

		internal void rewind() { _last = -1f; }

		internal virtual void begin() { }
		internal virtual void render(int loop, float p) { }

		// Eases by family: "In" curves below, "Out" and "InOut" mirrored from them.
		internal static float eval(Ease ease, float p)
		{
			string n = ease.ToString();
			if (n.StartsWith("InOut")) return p < 0.5f ? _in(n.Substring(5), 2f * p) / 2f : 1f - _in(n.Substring(5), 2f - 2f * p) / 2f;
			if (n.StartsWith("In")) return _in(n.Substring(2), p);
			if (n.StartsWith("Out")) return 1f - _in(n.Substring(3), 1f - p);
			return p;
		}

		static float _in(string kind, float p)
		{
			switch (kind) {
				case "Sine": return 1f - MathF.Cos(p * MathF.PI / 2f);
				case "Quad": return p * p;
				case "Cubic": return p * p * p;
				case "Quart": return p * p * p * p;
				case "Quint": return p * p * p * p * p;
				case "Expo": return p <= 0f ? 0f : MathF.Pow(2f, 10f * (p - 1f));
				case "Circ": return 1f - MathF.Sqrt(Math.Max(0f, 1f - p * p));
				case "Back": return p * p * (2.70158f * p - 1.70158f);
				case "Elastic": return p <= 0f || p >= 1f ? p : -MathF.Pow(2f, 10f * (p - 1f)) * MathF.Sin((p - 1.075f) * 2f * MathF.PI / 0.3f);
				case "Bounce": return 1f - _bounceOut(1f - p);
				default: return p;
			}
		}

		static float _bounceOut(float p)
		{
			if (p < 1f / 2.75f) return 7.5625f * p * p;
			if (p < 2f / 2.75f) { p -= 1.5f / 2.75f; return 7.5625f * p * p + 0.75f; }
			if (p < 2.5f / 2.75f) { p -= 2.25f / 2.75f; return 7.5625f * p * p + 0.9375f; }
			p -= 2.625f / 2.75f;
			return 7.5625f * p * p + 0.984375f;
		}
	}

	// One value over time: begin reads the start value and returns the setter for an eased position.
	public class Tweener : Tween
	{
		Func<Action<float>> _begin;
		Action<float> _set;

		internal Tweener(UnityEngine.Object target, float duration, Func<Action<float>> begin)
		{
			this.target = target;
			this.duration = duration;
			_begin = begin;
			// Zero duration: the end value is set in the call itself.
			if (duration <= 0f) goTo(0f);
		}

		internal override void begin() { _set = _begin(); }

		internal override void render(int loop, float p)
		{
			if (!dead) _set(eval(ease, p));
		}
	}

	public class Sequence : Tween
	{
		readonly List<Tween> _items = new List<Tween>();
		readonly List<float> _at = new List<float>();
		float _lastAt;
		int _loop;

		internal Sequence() { ease = Ease.Linear; }

		internal override bool dead { get { return _items.Count > 0 && _items.TrueForAll(i => i.dead); } }

		public Sequence Append(Tween t) { return _insert(duration, t); }

		public Sequence Join(Tween t) { return _insert(_lastAt, t); }

		public Sequence AppendInterval(float interval)
		{
			duration += interval;
			return this;
		}

		Sequence _insert(float at, Tween t)
		{
			t.sequenced = true;
			_items.Add(t);
			_at.Add(at);
			_lastAt = at;
			duration = Math.Max(duration, at + t.length);
			return this;
		}

		internal override void render(int loop, float p)
		{
			if (loop != _loop && loopType == LoopType.Restart) {
				// A new pass: finish the old one, then rewind every part to its start (last first).
				for (int i = 0; i < _items.Count; i++) _show(i, float.PositiveInfinity);
				for (int i = _items.Count - 1; i >= 0; i--) {
					if (!_items[i].started) continue;
					_items[i].rewind();
					_items[i].goTo(0f);
				}
			}
			_loop = loop;
			float now = p >= 1f ? float.PositiveInfinity : duration * eval(ease, p);
			for (int i = 0; i < _items.Count; i++) {
				if (now >= _at[i] || _items[i].started) _show(i, now - _at[i]);
			}
		}

		void _show(int i, float t)
		{
			Tween item = _items[i];
			if (item.dead || !item.goTo(Math.Max(t, 0f)) || item.onComplete == null) return;
			TweenCallback done = item.onComplete;
			item.onComplete = null;
			done();
		}
	}

	public static class DOTween
	{
		public static Sequence Sequence() { return new Sequence(); }
	}

	public static class TweenSettingsExtensions
	{
		public static T SetEase<T>(this T t, Ease ease) where T : Tween { t.ease = ease; return t; }

		public static T SetLoops<T>(this T t, int loops, LoopType loopType = LoopType.Restart) where T : Tween
		{
			t.loops = loops == 0 ? 1 : loops;
			t.loopType = loopType;
			return t;
		}

		public static T SetDelay<T>(this T t, float delay) where T : Tween { t.delay = delay; return t; }

		public static T OnComplete<T>(this T t, TweenCallback action) where T : Tween { t.onComplete = action; return t; }
	}

	// Steps every running tween in the engine's frame loop.
	static class TweenRunner
	{
		static readonly List<Tween> _tweens = new List<Tween>();

		static TweenRunner()
		{
			UnityEngine.Engine.tweenStep = _step;
			UnityEngine.Engine.tweenClear = _tweens.Clear;
		}

		internal static void add(Tween t) { _tweens.Add(t); }

		internal static int kill(UnityEngine.Object target)
		{
			return _tweens.RemoveAll(t => !t.sequenced && (object)t.target == (object)target);
		}

		static void _step(float dt)
		{
			// Tweens made during this step (e.g. in OnComplete) start on the next one.
			foreach (Tween t in _tweens.ToArray()) {
				if (t.sequenced || t.dead) { _tweens.Remove(t); continue; }
				t.elapsed += dt;
				// As the library's safe mode: an error in a tween or its callback is logged, the tween dropped.
				try {
					if (!t.goTo(t.elapsed)) continue;
					_tweens.Remove(t);
					t.onComplete?.Invoke();
				} catch (Exception e) {
					_tweens.Remove(t);
					UnityEngine.Debug.LogError("Tween error: " + e);
				}
			}
		}
	}
}
