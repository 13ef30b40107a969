/*
 * Depth-first search for a descendant by name. At each level it first tries Transform.Find on the
 * direct children, then recurses into each child in order, and returns the first match or null.
 */
using UnityEngine;

namespace BridaRa {

	public static class TransformExt {
		
		public	static	Transform FindMyChild(Transform parent,string childName) {
			Transform child = parent.Find(childName);
			if (child != null)
				return child;

			int childCount = parent.childCount;
			for (int i = 0; i < childCount; i++) {
				child = FindMyChild(parent.GetChild(i), childName);
				if (child != null)
					return child;
			}
			return null;
		}

		/// <summary>
		/// Same search as FindMyChild, usable as an extension method.
		/// </summary>
		public	static	Transform FindChildExpend(this Transform parent,string childName) {
			Transform child = parent.Find(childName);
			if (child != null)
				return child;

			int childCount = parent.childCount;
			for (int i = 0; i < childCount; i++) {
				child = FindMyChild(parent.GetChild(i), childName);
				if (child != null)
					return child;
			}
			return null;
		}

		/// <summary>
		/// Returns null when the child is missing or has no T component.
		/// </summary>
		public	static	T FindChildComponentExpend<T>(this Transform parent,string childName) where T:MonoBehaviour{
			Transform child = FindChildExpend(parent,childName);
			if (child != null)
				return child.GetComponent<T>();
			else
				return null;
		}
	}
}
