/*
 * Applies knockback from an attack: an impulse on the hit object's rigidbody, then an explosion
 * impulse on each rigidbody whose collider overlaps a sphere around the impact point.
 */
using UnityEngine;

namespace TDSTK {
	public static class TDSPhysics {
		private const int MaxOverlapTestColliders = 100;
		/// <summary>
		/// Shared buffer reused by every explosion query; overlaps past 100 colliders are not
		/// returned, so their rigidbodies get no force.
		/// </summary>
		private static readonly Collider[] OverlapTestColliders = new Collider[MaxOverlapTestColliders];
		
		//apply attackStats.impactForce and attackStats.explosionForce
		//impactPoint	: position of the impact
		//impactDir		: direction of the impact (only used when attackInfo.impactForce > 0)
		//hitObj		: the object getting hit (only used when attackInfo.impactForce > 0)
		public static void ApplyAttackForce(Vector3 impactPoint, Vector3 impactDir, GameObject hitObj, AttackStats aStats, bool ignorePlayer=false){
			// Stats are scaled by 10, so impactForce 1.5 becomes an impulse of 15.
			float impactForce=aStats.impactForce*10;
			if(impactForce>0){
				Rigidbody _rigidBody=hitObj.GetComponent<Rigidbody>();
				if(_rigidBody!=null) _rigidBody.AddForce(impactDir*impactForce, ForceMode.Impulse);
			}
			
			ApplyExplosionForce(impactPoint, aStats, ignorePlayer);
		}
		
		//explosion force only
		public static void ApplyExplosionForce(Vector3 impactPoint, AttackStats aStats, bool ignorePlayer=false){
			float explosionForce=aStats.explosionForce*10;
			// Radius counts only when force is positive: explosionForce 0 with radius 5 gives
			// radius 0 and skips the query.
			float explosionRadius=explosionForce>0 ? aStats.explosionRadius : 0;
			
			if(explosionRadius>0){
				LayerMask layerMask=ignorePlayer ? ~(1 << TDS.GetLayerPlayer()) : ~0;
				int numColliders=Physics.OverlapSphereNonAlloc(impactPoint, explosionRadius, OverlapTestColliders, layerMask);
				for(int i=0; i<numColliders; i++){
					Rigidbody _rigidBody=OverlapTestColliders[i].gameObject.GetComponent<Rigidbody>();
					if(_rigidBody!=null) _rigidBody.AddExplosionForce(explosionForce, impactPoint, explosionRadius, 0, ForceMode.Impulse);
				}
			}
		}
	}
	
}
