using System;
using UnityEngine;

namespace TDSTK
{
	// A pooled ground marker showing where a shot will land. It follows its target in Transform mode
	// with keepFollowTarget, and returns to the pool on Disable or after maxLifeTime.
	public class AimMarker : MonoBehaviour
	{
		public enum AimModes { Position, Transform }

		public AimModes AimMode;
		public bool keepFollowTarget;
		public float maxLifeTime = 5;

		private Transform _target;
		private float _shownTime;

		private void OnEnable()
		{
			_shownTime = Time.time;
			_target = null;
			AimMode = AimModes.Position;
			keepFollowTarget = false;
		}

		// viewer: the unit that sees the marker (the shooter).
		public void SetTargetPosition(Transform viewer, Vector3 pos)
		{
			AimMode = AimModes.Position;
			_target = null;
			transform.position = pos;
		}

		public void SetTarget(Transform viewer, Transform target)
		{
			_target = target;
			if (target) transform.position = target.position;
		}

		private void Update()
		{
			if (AimMode == AimModes.Transform && keepFollowTarget && _target) transform.position = _target.position;
			if (Time.time - _shownTime > maxLifeTime) Disable(null);
		}

		// Always calls onDisabled, so the shot drops its reference to this marker.
		public void Disable(Action onDisabled)
		{
			ObjectPoolManager.Unspawn(gameObject);
			onDisabled?.Invoke();
		}
	}
}
