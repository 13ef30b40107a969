// Stand-in for Feel's MoreMountains.Feedbacks MMFeedbacks and MMFeedback (legacy component feedbacks).
using System.Collections.Generic;
using UnityEngine;

namespace MoreMountains.Feedbacks
{
	// Plays the MMFeedback components on its own GameObject.
	public class MMFeedbacks : MonoBehaviour
	{
		protected bool _initialized;
		List<MMFeedback> _feedbacks = new List<MMFeedback>();

		protected virtual void Start()
		{
			if (!_initialized)
			{
				Initialization();
			}
		}

		public virtual void Initialization()
		{
			_initialized = true;
			_feedbacks = new List<MMFeedback>(GetComponents<MMFeedback>());
			foreach (MMFeedback feedback in _feedbacks)
			{
				feedback.Initialization(gameObject);
			}
		}

		public void PlayFeedbacks() => PlayFeedbacks(transform.position);

		public virtual void PlayFeedbacks(Vector3 position, float feedbacksIntensity = 1f)
		{
			if (!_initialized)
			{
				Initialization();
			}
			foreach (MMFeedback feedback in _feedbacks)
			{
				feedback.Play(position, feedbacksIntensity);
			}
		}
	}

	public class MMFeedback : MonoBehaviour
	{
		public bool Active = true;

		public virtual float FeedbackDuration { get { return 0f; } set { } }

		public virtual void Initialization(GameObject owner) => CustomInitialization(owner);

		public virtual void Play(Vector3 position, float feedbacksIntensity = 1f)
		{
			if (Active)
			{
				CustomPlayFeedback(position, feedbacksIntensity);
			}
		}

		protected virtual float ApplyTimeMultiplier(float duration) => duration;

		protected virtual void CustomInitialization(GameObject owner) { }

		protected virtual void CustomPlayFeedback(Vector3 position, float feedbacksIntensity = 1.0f) { }
	}
}
