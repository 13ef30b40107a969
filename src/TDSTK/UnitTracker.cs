using UnityEngine;
using System.Collections.Generic;

namespace TDSTK {
	/// <summary>
	/// Class UnitTracker. Keep tracks and handle target acquisition.
	/// Note that this version of UnitTracker only track target by LayerMask, not Tag
	/// </summary>

	public class UnitTracker{
		/// <summary>
		/// This buffer is separate from the one in TDSPhysics. Each query handles at most 100
		/// colliders, and any extra ones are ignored.
		/// </summary>
		private const int MaxOverlapTestColliders = 100;
		private static readonly Collider[] OverlapTestColliders = new Collider[MaxOverlapTestColliders];

		/// <summary>
		/// Registry of all tracked units. AddUnit skips duplicates. GetAllUnitList returns this
		/// live list, so changes made by callers change the registry.
		/// </summary>
		private static readonly List<Unit> _allUnitList=new List<Unit>();
		public static List<Unit> GetAllUnitList(){ return _allUnitList; }
		
		public static int GetUnitCount(){ return _allUnitList.Count; }
		
		//called by _turret to get the nearest hostile unit
		public static Unit GetNearestHostileUnit(Vector3 pos, float maxDistance, LayerMask hostileLayer){
			// All layers means no layer filter. The search then falls back to distance-only over
			// the registry, with no line-of-sight check.
			if(hostileLayer==~0){	//if ignoring the hostileLayer option
				return GetNearestHostileUnit(pos, maxDistance);
			} else {
				int nearestID=-1;
				float nearestVal=Mathf.Infinity;
						
				List<Unit> units=GetHostileUnitsByDistance(pos, maxDistance, hostileLayer);
				for(int i=0; i<units.Count; i++){
					Vector3 dir=units[i].cachedTransform.position-pos;
					float distance=dir.magnitude;
					// Distance is checked again because the sphere matches colliders that touch
					// it, while the unit position can lie farther out. Units with a blocked line
					// of sight are skipped.
					if(distance<nearestVal && distance<maxDistance && CheckBlocking(pos, dir, distance, hostileLayer)==null){
						nearestVal=distance;
						nearestID=i;
					}
				}
				if(nearestID<0) return null;
				return units[nearestID];
			}
		}
		
		// the version without LayerMask
		public static Unit GetNearestHostileUnit(Vector3 pos, float maxDistance){
			int nearestID=-1;
			float nearestVal=Mathf.Infinity;
			// Squared distances avoid square roots, e.g. maxDistance 5 gives a threshold of 25.
			// nearestVal holds a squared value here.
			float dstSqr=maxDistance*maxDistance;
			for(int i=0; i<_allUnitList.Count; i++){
				Unit unit=_allUnitList[i];
				float distanceSqr=DistanceSqr(pos, unit.cachedTransform.position);
				if(distanceSqr<nearestVal && distanceSqr<dstSqr){
					nearestVal=distanceSqr;
					nearestID=i;
				}
			}
			if(nearestID<0) return null;

			return _allUnitList[nearestID];
		}

		//called by _turret to get any hostile unit
		public static Unit GetAnyHostileUnit(Vector3 pos, float maxDistance, LayerMask hostileLayer){
			if(hostileLayer==~0) return GetAnyHostileUnit(pos, maxDistance);

			List<Unit> units=GetHostileUnitsByDistance(pos,maxDistance,hostileLayer);
			for(int i=0; i<units.Count; i++){
				Unit unit=units[i];
				Vector3 dir=unit.cachedTransform.position-pos;
				float distance=dir.magnitude;
				// Returns the first clear unit in overlap order, which is not necessarily the
				// nearest.
				if(distance<maxDistance && CheckBlocking(pos, dir, distance, hostileLayer)==null) return unit;
			}
			return null;
		}
		
		// the version without LayerMask
		public static Unit GetAnyHostileUnit(Vector3 pos, float maxDistance){
			float dstSqr=maxDistance*maxDistance;
			for(int i=0; i<_allUnitList.Count; i++){
				Unit unit=_allUnitList[i];
				// Returns the first unit in registry order that is in range.
				if(DistanceSqr(pos, unit.cachedTransform.position)<dstSqr) return unit;
			}
			return null;
		}
		
		// return units within the distance
		private static List<Unit> GetHostileUnitsByDistance(Vector3 pos, float maxDistance, int hostileLayer){
			List<Unit> list=new List<Unit>();
			
			// Trigger colliders are ignored.
			int numColliders=Physics.OverlapSphereNonAlloc(pos, maxDistance, OverlapTestColliders, hostileLayer, QueryTriggerInteraction.Ignore);
			for(int i=0; i<numColliders; i++){
				Collider col=OverlapTestColliders[i];
				if(col==null) continue;
				// GetComponent checks only the collider's own object, not its parents.
				Unit unit = col.gameObject.GetComponent<Unit>();
				if(unit!=null) list.Add(unit);
			}
			return list;
		}
		
		private static float DistanceSqr(Vector3 a, Vector3 b){
			float dx = a.x - b.x;
			float dy = a.y - b.y;
			float dz = a.z - b.z;
			return dx*dx + dy*dy + dz*dz;
		}
		
		//return an object that blocks line of sight
		public static GameObject CheckBlocking (Vector3 srcPos, Unit unit, int hostileLayer){
			Vector3 direction=unit.cachedTransform.position-srcPos;
			float dist=direction.magnitude;
			return CheckBlocking(srcPos, direction, dist, hostileLayer);
		}
		
		public static GameObject CheckBlocking(Vector3 srcPos, Vector3 direction, float distance, int hostileLayer){
			// Triggers, shoot objects and collectibles never block sight.
			LayerMask blockSightMask=~(0 | (1 << TDS.GetLayerTrigger()) | (1 << TDS.GetLayerShootObject()) | (1 << TDS.GetLayerCollectible()));
			RaycastHit hit;
			// The ray runs 0.1 past the target position.
			if ( Physics.Raycast(srcPos, direction.normalized, out hit, distance+0.1f, blockSightMask) && hit.collider){
				// A hit on a hostile layer counts as a clear line of sight. Any other first hit
				// is returned as the blocker.
				if(((1 << hit.collider.gameObject.layer) & hostileLayer) != 0) return null;
				return hit.collider.gameObject;
			}
			return null;
		}
		
		public static void AddUnit(Unit unit){ 
			if(_allUnitList.Contains(unit)) return;
			_allUnitList.Add(unit); 
		}

		public static void RemoveUnit(Unit unit){ _allUnitList.Remove(unit); }

		public static void Clear(){ _allUnitList.Clear(); }
	}

}
