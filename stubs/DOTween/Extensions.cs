// Stand-in for DOTween's DG.Tweening shortcut and settings extension methods.
using UnityEngine;

namespace DG.Tweening
{
	public static class ShortcutExtensions
	{
		public static Tweener DOMove(this Transform target, Vector3 endValue, float duration) =>
			new Tweener(target, () => target.position, v => target.position = v, endValue, duration);

		public static Tweener DOScale(this Transform target, Vector3 endValue, float duration) =>
			new Tweener(target, () => target.localScale, v => target.localScale = v, endValue, duration);

		public static Tweener DOLocalMoveX(this Transform target, float endValue, float duration, bool snapping = false) =>
			new Tweener(target, () => target.localPosition, v =>
			{
				Vector3 p = target.localPosition;
				p.x = snapping ? Mathf.Round(v.x) : v.x;
				target.localPosition = p;
			}, new Vector3(endValue, 0, 0), duration);

		public static Tweener DOFade(this CanvasGroup target, float endValue, float duration) =>
			new Tweener(target, () => new Vector3(target.alpha, 0, 0), v => target.alpha = v.x, new Vector3(endValue, 0, 0), duration);

		public static T SetEase<T>(this T t, Ease ease) where T : Tween
		{
			t.ease = ease;
			return t;
		}

		public static T OnComplete<T>(this T t, TweenCallback action) where T : Tween
		{
			t.onComplete = action;
			return t;
		}

		// true: runs on unscaled time, so it goes on while Time.timeScale is 0.
		public static T SetUpdate<T>(this T t, bool isIndependentUpdate) where T : Tween
		{
			t.unscaled = isIndependentUpdate;
			return t;
		}

		public static Sequence Insert(this Sequence s, float atPosition, Tween t)
		{
			s.Add(atPosition, t);
			return s;
		}

		public static Sequence Append(this Sequence s, Tween t)
		{
			s.Add(s.duration, t);
			return s;
		}

		public static Sequence AppendInterval(this Sequence s, float interval)
		{
			s.duration += interval;
			return s;
		}

		public static Sequence AppendCallback(this Sequence s, TweenCallback callback)
		{
			s.Add(s.duration, new CallbackTween(callback));
			return s;
		}

		/// <summary>
		/// Only marks the tween done, with no complete parameter; DOTween's Kill(bool complete) can
		/// first jump the tween to its end and fire its completion.
		/// </summary>
		public static void Kill(this Tween t) => t.done = true;
	}
}
