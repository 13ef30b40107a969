// Stand-in for Unity's legacy Animation, AnimationClip/State/Event, Animator and AnimationCurve (clips only run a clock and fire their events).
using System;

namespace UnityEngine
{
	public enum PlayMode { StopSameLayer = 0, StopAll = 4 }

	[Serializable]
	public class AnimationEvent
	{
		public float time;
		public string functionName;
	}

	public class AnimationClip : Object
	{
		public float length;
		public AnimationEvent[] events;
	}

	public class AnimationState
	{
		internal AnimationClip clip;
		internal bool playing;
		public float time;
		public float speed = 1f;

		public float length => clip.length;
	}

	public class Animation : Behaviour
	{
		public AnimationClip clip;
		AnimationState state;

		public AnimationState this[string name] => State(name);

		public bool isPlaying => state != null && state.playing;

		// A view gives one clip: its state answers to the clip's name.
		AnimationState State(string name) => clip && clip.name == name ? state ??= new AnimationState { clip = clip } : null;

		public bool Play() => Play(PlayMode.StopSameLayer);

		/// <summary>
		/// The mode is ignored, since only the one clip can play.
		/// </summary>
		public bool Play(PlayMode mode) => clip && Play(clip.name);

		// Plays on from the state's time at its speed (Stop rewinds to 0).
		public bool Play(string animation)
		{
			AnimationState s = State(animation);
			if (s == null) return false;
			s.playing = true;
			return true;
		}

		public void Stop() => Stop(state);

		public void Stop(string name) => Stop(State(name));

		static void Stop(AnimationState s)
		{
			if (s != null)
			{
				s.playing = false;
				s.time = 0f;
			}
		}

		void Update()
		{
			AnimationState s = state;
			if (s == null || !s.playing) return;
			float t0 = s.time, t1 = Mathf.Clamp(t0 + Time.deltaTime * s.speed, 0f, s.length);
			bool end = s.speed > 0 ? t1 >= s.length : s.speed < 0 && t1 <= 0f;
			s.time = t1;
			float lo = Mathf.Min(t0, t1), hi = Mathf.Max(t0, t1);
			foreach (AnimationEvent e in s.clip.events ?? new AnimationEvent[0])
			{
				// Events are sent with no argument; Unity can pass the event's parameter to the
				// receiver.
				if (e.time >= lo && (e.time < hi || end && e.time <= hi)) gameObject.SendMessage(e.functionName);
			}
			if (end) Stop(s);
		}
	}

	/// <summary>
	/// No members; Unity's Animator runs state machines and parameters.
	/// </summary>
	public class Animator : Behaviour { }

	[Serializable]
	public struct Keyframe
	{
		public float time;
		public float value;

		public Keyframe(float time, float value)
		{
			this.time = time;
			this.value = value;
		}
	}

	// Evaluated linearly between keys; constant outside them.
	[Serializable]
	public class AnimationCurve
	{
		public Keyframe[] keys = new Keyframe[0];

		public static AnimationCurve Constant(float timeStart, float timeEnd, float value) =>
			new AnimationCurve { keys = new[] { new Keyframe(timeStart, value), new Keyframe(timeEnd, value) } };

		public float Evaluate(float time)
		{
			if (keys == null || keys.Length == 0) return 0f;
			if (time <= keys[0].time) return keys[0].value;
			for (int i = 1; i < keys.Length; i++)
			{
				Keyframe a = keys[i - 1], b = keys[i];
				if (time <= b.time) return b.time > a.time ? a.value + (b.value - a.value) * (time - a.time) / (b.time - a.time) : b.value;
			}
			return keys[keys.Length - 1].value;
		}
	}
}
