/*
 * Static helpers for random XZ-plane offsets, removing child colliders, and finding the Unit that
 * owns a transform.
 */
using UnityEngine;

namespace TDSTK{
	public class TDSUtility : MonoBehaviour {

		public static Vector3 GetRandomPositionFromPoint(Vector3 origin, float radius){
			// A zero direction normalizes to zero, returning origin.
			Vector3 randDir=new Vector3(Random.Range(-1f, 1f), 0, Random.Range(-1f, 1f)).normalized;
			return origin + randDir * Random.Range(0f, radius);
		}
		
		/// <summary>
		/// Only descendants are visited; the root's own collider is kept.
		/// </summary>
		public static void DestroyColliderRecursively(Transform root){
			foreach(Transform tform in root){
				if(tform.GetComponent<Collider>()!=null) GameObject.Destroy(tform.GetComponent<Collider>());
				DestroyColliderRecursively(tform);
			}
		}
		
		/// <summary>
		/// Climbs parents; null when no ancestor has a Unit.
		/// </summary>
		public static Unit GetUnitOfParentTransform(Transform root){
			Unit unit=root.GetComponent<Unit>();
			if(unit!=null) return unit;
			else{
				if(root.parent!=null) return GetUnitOfParentTransform(root.parent);
				else return null;
			}
		}
	}
	
}
