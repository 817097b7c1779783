// Replaces DOTween (a tween library) for this build: the shortcut tweens the scripts call on components.
using System;
using UnityEngine;
using UnityEngine.UI;

namespace DG.Tweening
{
	public static class ShortcutExtensions
	{
		// Transform

		public static Tweener DOMove(this Transform t, Vector3 endValue, float duration, bool snapping = false)
		{
			return _vector(t, duration, () => t.position, v => t.position = v, endValue, snapping);
		}

		public static Tweener DOLocalMove(this Transform t, Vector3 endValue, float duration, bool snapping = false)
		{
			return _vector(t, duration, () => t.localPosition, v => t.localPosition = v, endValue, snapping);
		}

		public static Tweener DOScale(this Transform t, Vector3 endValue, float duration)
		{
			return _vector(t, duration, () => t.localScale, v => t.localScale = v, endValue, false);
		}

		public static Tweener DOScale(this Transform t, float endValue, float duration)
		{
			return t.DOScale(new Vector3(endValue, endValue, endValue), duration);
		}

		// Fast takes the short way round on each axis, FastBeyond360 the whole difference, the AxisAdd
		// modes add endValue to the start angles (world or local).
		public static Tweener DORotate(this Transform t, Vector3 endValue, float duration, RotateMode mode = RotateMode.Fast)
		{
			bool local = mode == RotateMode.LocalAxisAdd;
			return new Tweener(t, duration, () => {
				Vector3 a = local ? t.localEulerAngles : t.eulerAngles;
				a = new Vector3(_angle(a.x), _angle(a.y), _angle(a.z));	// read as the engine gives them, in [0, 360)
				Vector3 d = mode >= RotateMode.WorldAxisAdd ? endValue : new Vector3(endValue.x - a.x, endValue.y - a.y, endValue.z - a.z);
				if (mode == RotateMode.Fast) d = new Vector3(_shortAngle(d.x), _shortAngle(d.y), _shortAngle(d.z));
				return p => {
					Vector3 v = new Vector3(a.x + d.x * p, a.y + d.y * p, a.z + d.z * p);
					if (local) t.localEulerAngles = v; else t.eulerAngles = v;
				};
			});
		}

		/// <summary>
		/// snapping is ignored, and each step turns the offset by a fixed angle instead of a random
		/// one, so a call always shakes the same way; DOTween's shake rounds to whole units when
		/// snapping and draws random directions within randomness.
		/// </summary>
		public static Tweener DOShakePosition(this Transform t, float duration, float strength = 1f, int vibrato = 10, float randomness = 90f, bool snapping = false)
		{
			return _shake(t, duration, strength, vibrato, randomness, () => t.localPosition, v => t.localPosition = v);
		}

		public static Tweener DOShakeScale(this Transform t, float duration, float strength = 1f, int vibrato = 10, float randomness = 90f)
		{
			return _shake(t, duration, strength, vibrato, randomness, () => t.localScale, v => t.localScale = v);
		}

		// RectTransform (the X and Y forms leave the other axis to whatever else moves it)

		public static Tweener DOAnchorPos(this RectTransform t, Vector2 endValue, float duration, bool snapping = false)
		{
			return new Tweener(t, duration, () => {
				Vector2 a = t.anchoredPosition;
				return p => t.anchoredPosition = new Vector2(_snap(a.x + (endValue.x - a.x) * p, snapping), _snap(a.y + (endValue.y - a.y) * p, snapping));
			});
		}

		public static Tweener DOAnchorPosX(this RectTransform t, float endValue, float duration, bool snapping = false)
		{
			return new Tweener(t, duration, () => {
				float a = t.anchoredPosition.x;
				return p => t.anchoredPosition = new Vector2(_snap(a + (endValue - a) * p, snapping), t.anchoredPosition.y);
			});
		}

		public static Tweener DOAnchorPosY(this RectTransform t, float endValue, float duration, bool snapping = false)
		{
			return new Tweener(t, duration, () => {
				float a = t.anchoredPosition.y;
				return p => t.anchoredPosition = new Vector2(t.anchoredPosition.x, _snap(a + (endValue - a) * p, snapping));
			});
		}

		// SpriteRenderer, Graphic (Text, Image)

		public static Tweener DOColor(this SpriteRenderer r, Color endValue, float duration)
		{
			return new Tweener(r, duration, () => {
				Color a = r.color;
				return p => r.color = new Color(a.r + (endValue.r - a.r) * p, a.g + (endValue.g - a.g) * p,
					a.b + (endValue.b - a.b) * p, a.a + (endValue.a - a.a) * p);
			});
		}

		public static Tweener DOFade(this SpriteRenderer r, float endValue, float duration)
		{
			return _fade(r, endValue, duration, () => r.color, c => r.color = c);
		}

		public static Tweener DOFade(this Graphic g, float endValue, float duration)
		{
			return _fade(g, endValue, duration, () => g.color, c => g.color = c);
		}

		// Types the new text over the old one, left to right; the old one's rest shrinks away.
		public static Tweener DOText(this Text t, string endValue, float duration)
		{
			endValue = endValue ?? "";
			return new Tweener(t, duration, () => {
				string a = t.text ?? "";
				return p => {
					int n = Math.Clamp((int)MathF.Round(endValue.Length * p), 0, endValue.Length);
					int from = Math.Min(n, a.Length);
					t.text = endValue.Substring(0, n) + a.Substring(from, Math.Clamp((int)MathF.Round((a.Length - from) * (1f - p)), 0, a.Length - from));
				};
			}).SetEase(Ease.Linear);
		}

		// Kills the tweens of this target; returns how many.
		public static int DOKill(this Component target)
		{
			// There is no complete argument, so a killed tween always stops where it is, without
			// its end value or OnComplete; DOTween's DOKill can complete it first.
			return TweenRunner.kill(target);
		}

		static Tweener _vector(Component target, float duration, Func<Vector3> get, Action<Vector3> set, Vector3 b, bool snapping)
		{
			return new Tweener(target, duration, () => {
				Vector3 a = get();
				return p => set(new Vector3(_snap(a.x + (b.x - a.x) * p, snapping), _snap(a.y + (b.y - a.y) * p, snapping), _snap(a.z + (b.z - a.z) * p, snapping)));
			});
		}

		static Tweener _fade(Component target, float endValue, float duration, Func<Color> get, Action<Color> set)
		{
			return new Tweener(target, duration, () => {
				float a = get().a;
				return p => {
					Color c = get();
					c.a = a + (endValue - a) * p;
					set(c);
				};
			});
		}

		// Jumps vibrato times a second around the start in x and y, dying down, and ends on the start.
		static Tweener _shake(Component target, float duration, float strength, int vibrato, float randomness, Func<Vector3> get, Action<Vector3> set)
		{
			return new Tweener(target, duration, () => {
				Vector3 a = get();
				int n = Math.Max(1, (int)(vibrato * duration));
				return p => {
					if (p >= 1f) { set(a); return; }
					int i = Math.Clamp((int)(p * n), 0, n - 1);
					float s = strength * (1f - (float)i / n), angle = i * (180f - randomness / 2f) * MathF.PI / 180f;
					set(new Vector3(a.x + s * MathF.Cos(angle), a.y + s * MathF.Sin(angle), a.z));
				};
			}).SetEase(Ease.Linear);
		}

		static float _angle(float d) { return (d % 360f + 360f) % 360f; }

		static float _shortAngle(float d) { return d - 360f * MathF.Round(d / 360f); }

		static float _snap(float v, bool snapping) { return snapping ? MathF.Round(v) : v; }
	}
}
