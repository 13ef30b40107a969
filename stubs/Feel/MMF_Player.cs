// Stand-in for Feel's MoreMountains.Feedbacks MMF_Player and MMF_Feedback (feedbacks held in a list).
using System;
using System.Collections.Generic;
using UnityEngine;

namespace MoreMountains.Feedbacks
{
	public class MMF_Player : MMFeedbacks
	{
		public List<MMF_Feedback> FeedbacksList = new List<MMF_Feedback>();

		public override void Initialization()
		{
			_initialized = true;
			foreach (MMF_Feedback feedback in FeedbacksList)
			{
				feedback.Initialization(this);
			}
		}

		public override void PlayFeedbacks(Vector3 position, float feedbacksIntensity = 1f)
		{
			if (!_initialized)
			{
				Initialization();
			}
			foreach (MMF_Feedback feedback in FeedbacksList)
			{
				feedback.Play(position, feedbacksIntensity);
			}
		}
	}

	[Serializable]
	public class MMF_Feedback
	{
		public bool Active = true;

		public MMF_Player Owner { get; set; }

		public virtual float FeedbackDuration { get { return 0f; } set { } }

		public virtual void Initialization(MMF_Player owner)
		{
			Owner = owner;
			CustomInitialization(owner);
		}

		public virtual void Play(Vector3 position, float feedbacksIntensity = 1f)
		{
			if (Active)
			{
				CustomPlayFeedback(position, feedbacksIntensity);
			}
		}

		protected virtual float ApplyTimeMultiplier(float duration) => duration;

		protected virtual void CustomInitialization(MMF_Player owner) { }

		protected virtual void CustomPlayFeedback(Vector3 position, float feedbacksIntensity = 1.0f) { }
	}
}
