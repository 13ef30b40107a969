// Stand-in for Cinemachine 2.x camera components (camera state only; nothing is drawn).
using System;
using UnityEngine;

namespace Cinemachine
{
	public class CinemachineVirtualCamera : MonoBehaviour
	{
		// The body components sit on the camera object or a child of it.
		public T GetCinemachineComponent<T>() where T : CinemachineComponentBase => GetComponentInChildren<T>();
	}

	public class CinemachineComponentBase : MonoBehaviour
	{
	}

	public class CinemachineFramingTransposer : CinemachineComponentBase
	{
		public float m_CameraDistance = 10f;
	}

	public class CinemachineTargetGroup : MonoBehaviour
	{
		[Serializable]
		public struct Target
		{
			public Transform target;
			public float weight;
			public float radius;
		}

		public Target[] m_Targets = new Target[0];

		public void AddMember(Transform t, float weight, float radius)
		{
			Array.Resize(ref m_Targets, m_Targets.Length + 1);
			m_Targets[m_Targets.Length - 1] = new Target { target = t, weight = weight, radius = radius };
		}

		public int FindMember(Transform t) => Array.FindIndex(m_Targets, m => m.target == t);

		public void RemoveMember(Transform t)
		{
			int index = FindMember(t);
			if (index >= 0)
			{
				Array.Copy(m_Targets, index + 1, m_Targets, index, m_Targets.Length - index - 1);
				Array.Resize(ref m_Targets, m_Targets.Length - 1);
			}
		}
	}
}
