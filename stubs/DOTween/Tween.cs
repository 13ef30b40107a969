// Stand-in for DOTween's DG.Tweening core types (tweens advance with the player loop).
using System;
using System.Collections.Generic;
using UnityEngine;
using Object = UnityEngine.Object;

namespace DG.Tweening
{
	public delegate void TweenCallback();

	/// <summary>
	/// Only four eases exist here, unlike DOTween's full Ease set.
	/// </summary>
	public enum Ease { Linear, OutQuad, OutSine, InOutSine }

	public abstract class Tween
	{
		internal float duration, elapsed;
		internal Ease ease;
		internal bool unscaled, started, done, inSequence;
		internal Object target;
		internal TweenCallback onComplete;

		internal virtual void Begin() { }
		internal abstract void Apply(float eased);

		// Moves to local time t; a tween whose target is destroyed stops without callbacks.
		internal void Goto(float t)
		{
			if (done)
			{
				return;
			}
			if (!(target is null) && !target)
			{
				done = true;
				return;
			}
			if (!started)
			{
				started = true;
				Begin();
			}
			elapsed = Math.Min(t, duration);
			float p = duration > 0 ? elapsed / duration : 1f;
			Apply(Evaluate(ease, p));
			if (p >= 1f)
			{
				done = true;
				onComplete?.Invoke();
			}
		}

		static float Evaluate(Ease ease, float p)
		{
			switch (ease)
			{
				case Ease.OutQuad: return p * (2f - p);
				case Ease.OutSine: return (float)Math.Sin(p * Math.PI / 2);
				case Ease.InOutSine: return (float)(1 - Math.Cos(p * Math.PI)) / 2f;
				default: return p;
			}
		}
	}

	public class Tweener : Tween
	{
		readonly Func<Vector3> _get;
		readonly Action<Vector3> _set;
		readonly Vector3 _to;
		Vector3 _from;

		internal Tweener(Object target, Func<Vector3> get, Action<Vector3> set, Vector3 to, float duration)
		{
			this.target = target;
			_get = get;
			_set = set;
			_to = to;
			this.duration = duration;
			ease = Ease.OutQuad;
			TweenRunner.Add(this);
		}

		// The start value is taken when the tween first runs, not when it is made.
		internal override void Begin() => _from = _get();

		internal override void Apply(float eased) => _set(_from + (_to - _from) * eased);
	}

	public sealed class Sequence : Tween
	{
		readonly List<(float at, Tween tween)> _items = new List<(float, Tween)>();

		internal Sequence() => TweenRunner.Add(this);

		internal void Add(float at, Tween tween)
		{
			tween.inSequence = true;
			_items.Add((at, tween));
			duration = Math.Max(duration, at + tween.duration);
		}

		internal override void Apply(float eased)
		{
			float t = eased * duration;
			foreach (var (at, tween) in _items.ToArray())
			{
				if (eased >= 1f)
				{
					tween.Goto(float.MaxValue);
				}
				else if (t >= at)
				{
					tween.Goto(t - at);
				}
			}
		}
	}

	sealed class CallbackTween : Tween
	{
		internal CallbackTween(TweenCallback callback) => onComplete = callback;

		internal override void Apply(float eased) { }
	}

	public static class DOTween
	{
		public static Sequence Sequence() => new Sequence();
	}

	// Hidden object that advances every running tween once per frame.
	sealed class TweenRunner : MonoBehaviour
	{
		static TweenRunner _runner;
		static readonly List<Tween> Tweens = new List<Tween>();

		internal static void Add(Tween tween)
		{
			if (!_runner)
			{
				Tweens.Clear();
				var go = new GameObject("[DOTween]");
				DontDestroyOnLoad(go);
				_runner = go.AddComponent<TweenRunner>();
			}
			Tweens.Add(tween);
		}

		void Update()
		{
			foreach (var tween in Tweens.ToArray())
			{
				if (!tween.inSequence)
				{
					tween.Goto(tween.elapsed + (tween.unscaled ? Time.unscaledDeltaTime : Time.deltaTime));
				}
			}
			Tweens.RemoveAll(t => t.done || t.inSequence);
		}
	}
}
