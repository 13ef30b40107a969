using System.Collections.Generic;
using UnityEngine;

namespace TDSTK{
	[System.Serializable]
	public class CollectibleSpawnInfo{
		public Collectible item;
		public float chance=0.5f;	//chance of the item being spawned *per unit*
		public float cooldown=10;  //the elapse time required before this item can be spawned again
		
		[HideInInspector]
		public float currentCD=0;  //time remains until this item can be spawned again
	}

	//singleton for handling spawning of items dropped by killed unit. dropped item needs registering here
	[RequireComponent (typeof(CollectibleSpawner))]
	public class CollectibleDropManager : MonoBehaviour{
		private static CollectibleDropManager instance;
		
		[HideInInspector]public CollectibleSpawner spawner;
		public static CollectibleDropManager GetInstance(){ return instance; }
		
		/// <summary>
		/// The most recent Awake replaces instance. The CollectibleSpawner required on this object
		/// is fetched here.
		/// </summary>
		void Awake(){
			instance=this;
			spawner=this.gameObject.GetComponent<CollectibleSpawner>();
			// Disables spawnUponStart so spawning goes through UnitDestroyed.
			spawner.spawnUponStart=false;
		}
		
		//called by a unit when die to spawn an item
		public static void UnitDestroyed(Vector3 pos){
			// Does nothing when no manager or spawner exists, so units can die in scenes without
			// one.
			if(instance==null) return;
			if(instance.spawner==null) return;
			instance.spawner.SpawnItem(pos);
		}
		
	}

	// Drops items by chance where a unit died. CollectibleDropManager turns spawnUponStart off, so drops
	// only come through SpawnItem.
	public class CollectibleSpawner : MonoBehaviour{
		public bool spawnUponStart=true;
		public List<CollectibleSpawnInfo> spawnItemList=new List<CollectibleSpawnInfo>();
		
		void Update(){
			foreach(CollectibleSpawnInfo info in spawnItemList) info.currentCD-=Time.deltaTime;
		}
		
		// At most one item per call, from the first entry off cooldown that passes its chance roll.
		public void SpawnItem(Vector3 pos){
			foreach(CollectibleSpawnInfo info in spawnItemList){
				if(info.item==null || info.currentCD>0 || Random.value>=info.chance) continue;
				info.currentCD=info.cooldown;
				ObjectPoolManager.Spawn(info.item.gameObject, TDSUtility.GetRandomPositionFromPoint(pos, 1), Quaternion.identity);
				return;
			}
		}
	}

}
