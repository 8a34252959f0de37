// Stand-in for DOTween (namespace DG.Tweening; plain stand-in, not the real package): tweens and sequences play at
// once, run on the engine's frame loop (PlayerLoop.OnFrame, Time.deltaTime), take their start value when they start,
// set their end value when done and fire OnStart/OnComplete; a sequence runs its parts in order. A tween whose
// target is destroyed stops without completing.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace DG.Tweening
{
	public delegate void TweenCallback();

	public enum Ease { OutQuad, OutCubic, OutBounce }

	////////////////////////////////////////////////////////////////////////////////

	public abstract class Tween
	{
		internal TweenCallback onStart, onComplete;
		internal Ease ease = Ease.OutQuad;
		internal bool started;

		// Advances by dt; returns the time left over after the end, or -1 while still running.
		internal abstract float Advance(float dt);

		internal void Begin()
		{
			started = true;
			onStart?.Invoke();
		}
	}

	public class Tweener : Tween
	{
		readonly Func<bool> alive;
		readonly Action begin;
		readonly Action<float> apply;
		readonly float duration;
		float elapsed;

		internal Tweener(Func<bool> alive, Action begin, Action<float> apply, float duration)
		{
			this.alive = alive; this.begin = begin; this.apply = apply; this.duration = duration;
			DOTween.Add(this);
		}

		internal override float Advance(float dt)
		{
			if (!alive()) return dt;
			if (!started) { begin(); Begin(); }
			elapsed += dt;
			float t = duration > 0f ? Math.Min(elapsed / duration, 1f) : 1f;
			apply(DOTween.Evaluate(ease, t));
			if (t < 1f) return -1f;
			onComplete?.Invoke();
			return elapsed - duration;
		}
	}

	/// <summary>
	/// Unlike DOTween, where SetEase on a Sequence eases the whole sequence, this Sequence never
	/// reads its own ease; only each part's ease applies.
	/// </summary>
	public sealed class Sequence : Tween
	{
		internal readonly List<Tween> parts = new List<Tween>();
		int index;

		internal override float Advance(float dt)
		{
			if (!started) Begin();
			while (index < parts.Count)
			{
				dt = parts[index].Advance(dt);
				if (dt < 0f) return -1f;
				index++;
			}
			onComplete?.Invoke();
			return dt;
		}
	}

	sealed class Interval : Tween
	{
		float left;
		internal Interval(float duration) { left = duration; }
		internal override float Advance(float dt)
		{
			left -= dt;
			return left > 0f ? -1f : -left;
		}
	}

	////////////////////////////////////////////////////////////////////////////////

	public static class DOTween
	{
		static readonly List<Tween> playing = new List<Tween>();

		static DOTween()
		{
			PlayerLoop.OnFrame += Update;
			PlayerLoop.OnReset += () => playing.Clear();
		}

		public static Sequence Sequence()
		{
			var s = new Sequence();
			Add(s);
			return s;
		}

		internal static void Add(Tween t) { playing.Add(t); }
		internal static void Remove(Tween t) { playing.Remove(t); }

		static void Update()
		{
			float dt = Time.deltaTime;
			foreach (var t in playing.ToArray())
			{
				if (!playing.Contains(t)) continue;
				if (t.Advance(dt) >= 0f) playing.Remove(t);
			}
		}

		internal static float Evaluate(Ease ease, float t)
		{
			switch (ease)
			{
				case Ease.OutCubic:
					t -= 1f;
					return t * t * t + 1f;
				case Ease.OutBounce:
					if (t < 1f / 2.75f) return 7.5625f * t * t;
					if (t < 2f / 2.75f) { t -= 1.5f / 2.75f; return 7.5625f * t * t + 0.75f; }
					if (t < 2.5f / 2.75f) { t -= 2.25f / 2.75f; return 7.5625f * t * t + 0.9375f; }
					t -= 2.625f / 2.75f;
					return 7.5625f * t * t + 0.984375f;
				default:
					return -t * (t - 2f);
			}
		}
	}

	////////////////////////////////////////////////////////////////////////////////

	public static class ShortcutExtensions
	{
		/// <summary>
		/// snapping is ignored here; in DOTween, true rounds the moved values to whole numbers.
		/// </summary>
		public static Tweener DOMove(this Transform target, Vector3 endValue, float duration, bool snapping = false)
		{
			Vector3 from = default(Vector3);
			return new Tweener(() => target != null, () => from = target.position,
				e => target.position = from + (endValue - from) * e, duration);
		}

		public static Tweener DOScale(this Transform target, float endValue, float duration)
		{
			Vector3 from = default(Vector3);
			var to = new Vector3(endValue, endValue, endValue);
			return new Tweener(() => target != null, () => from = target.localScale,
				e => target.localScale = from + (to - from) * e, duration);
		}

		public static Tweener DOFloat(this Material target, float endValue, string property, float duration)
		{
			float from = 0f;
			return new Tweener(() => target != null, () => from = target.GetFloat(property),
				e => target.SetFloat(property, from + (endValue - from) * e), duration);
		}

		/// <summary>
		/// snapping is ignored here, as in DOMove above.
		/// </summary>
		public static Tweener DOAnchorPos(this RectTransform target, Vector2 endValue, float duration, bool snapping = false)
		{
			Vector2 from = default(Vector2);
			return new Tweener(() => target != null, () => from = target.anchoredPosition,
				e => target.anchoredPosition = from + (endValue - from) * e, duration);
		}
	}

	public static class TweenSettingsExtensions
	{
		public static Sequence Append(this Sequence s, Tween t)
		{
			DOTween.Remove(t);
			s.parts.Add(t);
			return s;
		}

		public static Sequence AppendInterval(this Sequence s, float interval)
		{
			s.parts.Add(new Interval(interval));
			return s;
		}

		public static Sequence PrependInterval(this Sequence s, float interval)
		{
			s.parts.Insert(0, new Interval(interval));
			return s;
		}

		public static T SetEase<T>(this T t, Ease ease) where T : Tween { t.ease = ease; return t; }
		public static T OnStart<T>(this T t, TweenCallback action) where T : Tween { t.onStart = action; return t; }
		public static T OnComplete<T>(this T t, TweenCallback action) where T : Tween { t.onComplete = action; return t; }

		// Tweens play as soon as they are made, so Play has nothing left to start.
		public static T Play<T>(this T t) where T : Tween { return t; }
	}
}
