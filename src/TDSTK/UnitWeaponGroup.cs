/*
 * Manages a unit's serializable weapon loadout. It clones weapon prefabs under a mount point, and
 * keeps one shared cooldown, clip and reserve ammo count for all of them. Init must run first: it
 * stores the owner, which mounting, coroutines and energy checks depend on. Each fire call goes
 * through DoFireWeapon. That method asks CanFire, fires every weapon item (or only the temporary
 * weapon) with staggered chain delays, then sets the cooldown and spends a round. OnUpdate has to
 * be called every frame so the cooldown counts down. Reloading and the temporary-weapon timer run
 * as coroutines on the owner, and the perk scales the cooldown, clip, ammo cap and reload getters.
 */
using System;
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

namespace TDSTK{
	[Serializable]
	public class UnitWeaponGroup{
		public float cooldown=0.15f;			//cooldown between each fire
		public float energyCost=1;			//the energy needed to fire the weapon
		public int clipSize=30;				//size of each reload
		public int ammoCap=300;				//total amount of ammo player can carry
		public float reloadDuration=2f;		//duration to compelte reload

		public bool useEnergyAsAmmo=false;

		public bool allowRotationWhenFiring=true;

		public Transform weaponMountPoint;	//the point from which the weapon projactile will be fired from

		public List<UnitWeaponGroupItem> weaponItems=new List<UnitWeaponGroupItem>();

		private Unit _owner;

		private UnitWeaponGroupItem _tempWeaponItem;
		private PlayerPerk _perk;

		/// <summary>
		/// These starting values are overwritten each time Init runs.
		/// </summary>
		private int _ammo=300;
		private int _currentClip=30;
		private float _currentCD=0.25f;


		//initialize the weapon
		private bool _weaponInitiated=false;
		/// <summary>
		/// Can be called again: every call resets clip, reserve and cooldown, but the perk and the
		/// weapon clones are only set up on the first call.
		/// </summary>
		public void Init(Unit player , PlayerPerk perk){
			_owner=player;

			_reloading=false;
			_currentClip=GetClipSize();
			// The reserve refills to the perk-scaled cap; the -1 case is what ReloadRoutine and
			// AddWeapon skip when decrementing.
			_ammo=GetAmmoCap(); //-1 for infinite ammo
			_currentCD=0;

			if(!_weaponInitiated){
				_perk=perk;

				if(weaponMountPoint==null) weaponMountPoint=_owner.transform;

				_weaponInitiated=true;

				for(int i=0; i<weaponItems.Count; i++){
					UnitWeaponGroupItem item=weaponItems[i];

					// The prefab reference is replaced with its clone, so later calls act on the
					// scene instance instead of the asset.
					Weapon weap=MountWeapon(GameObject.Instantiate(item.weapon.gameObject));
					item.weapon=weap; //re-assign it to item

					weap.Reset();
					// Every clone starts inactive; the switch at the end of Init targets the first
					// item.
					weap.gameObject.SetActive(false);
					
					if(perk!=null) weap.SetPlayerPerk(perk);
				}
			}

			//switch to the first weapon
			if(weaponItems.Count>0) TDS.SwitchWeapon(_owner, this, weaponItems[0].weapon);
		}

		//mount the weapon
		private Weapon MountWeapon(GameObject obj, string objName=""){
			// A null object becomes an empty GameObject, and a Weapon component is added when
			// missing, so a valid Weapon always comes back.
			if(obj==null) obj=new GameObject();

			obj.transform.parent=weaponMountPoint;
			obj.transform.localPosition=Vector3.zero;
			obj.transform.localRotation=Quaternion.identity;
			if(objName!="") obj.name=objName;

			Weapon weap=obj.GetComponent<Weapon>();
			if(!weap) weap=obj.AddComponent<Weapon>();
			weap.Init(_owner, this);

			return weap;
		}

		/// <summary>
		/// Has three modes: replace destroys every existing clone and leaves only the new weapon,
		/// temporary hides the main weapons and overlays the new one, otherwise the weapon is
		/// appended. All three reset it and switch to it.
		/// </summary>
		public void AddWeapon(Weapon prefab, bool replaceWeapon=false, bool temporary=false, float temporaryTimer=30){
			Weapon weap=MountWeapon(GameObject.Instantiate(prefab.gameObject));

			if(replaceWeapon){
				foreach(UnitWeaponGroupItem item in weaponItems) GameObject.Destroy(item.weapon.gameObject);

				weaponItems=new List<UnitWeaponGroupItem>();
				UnitWeaponGroupItem replaceItem=new UnitWeaponGroupItem();
				replaceItem.weapon=weap;
				weaponItems.Add(replaceItem);

				//new weapon msg sent to UI for update
				TDS.NewWeapon(_owner, this, weap, 0);	
			}
			else if(temporary){
				RemoveTemporaryWeapon();

				_tempWeaponItem=new UnitWeaponGroupItem();
				_tempWeaponItem.weapon=weap;

				//deactivate all the weapon in the main item list
				foreach(UnitWeaponGroupItem item in weaponItems) item.weapon.gameObject.SetActive(false);

				// Refills the clip from reserve as a reload would; with clip 30 and reserve 45
				// this gives clip 30, reserve 15, and with reserve 10 it gives clip 10, reserve 0.
				_currentClip=(_ammo==-1 ? GetClipSize() : Mathf.Min(GetClipSize(), _ammo));
				if(_ammo>0) _ammo=Mathf.Max(_ammo-GetClipSize(), 0);

				//temporary weapon timer
				if(temporaryTimer>0) _owner.StartCoroutine(TemporaryWeaponTimer(weap, temporaryTimer));
			}
			else{
				UnitWeaponGroupItem newItem=new UnitWeaponGroupItem();
				newItem.weapon=weap;
				weaponItems.Add(newItem);
				
				//new weapon msg sent to UI for update
				TDS.NewWeapon(_owner, this, weap, -1);
			}

			weap.Reset();
			TDS.SwitchWeapon(_owner, this, weap);
		}

		//remove the temporary weapon since it expired or out of ammo
		public void RemoveTemporaryWeapon(){
			// Does nothing without a temporary weapon; weaponItems must hold at least one item for
			// the switch below.
			if(_tempWeaponItem!=null){
				GameObject.Destroy(_tempWeaponItem.weapon.gameObject);
				_tempWeaponItem=null;

				//activate all the weapon in the main item list
				foreach(UnitWeaponGroupItem item in weaponItems) item.weapon.gameObject.SetActive(true);

				//on removal of temp weapon, switch to the first main weapon
				TDS.SwitchWeapon(_owner, this, weaponItems[0].weapon);
			}
		}
		public bool UsingTemporaryWeapon(){
			return _tempWeaponItem!=null;
		}

		//the timer for the temporary weapon
		private IEnumerator TemporaryWeaponTimer(Weapon weapon, float time){
			// Shows the temporary weapon as an effect on the owner and waits while the effect has
			// time left and the weapon object still exists.
			Effect tempWeapEffect=new Effect();
			tempWeapEffect.ID=999;
			tempWeapEffect.duration=time;
			tempWeapEffect.icon=weapon.icon;
			_owner.ApplyEffect(tempWeapEffect);

			while(tempWeapEffect.duration>0 && weapon!=null) yield return null;
			tempWeapEffect.duration=-1;

			// If the clip already emptied, the weapon was destroyed and compares as null, so it is
			// not removed twice.
			if(weapon!=null) RemoveTemporaryWeapon();
		}


		#region fire controls

		public void FireWeapon(Unit target){
			if(target){
				AimInfo aimInfo=new AimInfo(target);
				DoFireWeapon(aimInfo);
			}else DoFireWeapon(null);
		}
		public void FireWeapon(Vector3 targetPos){
			AimInfo aimInfo=new AimInfo(targetPos);
			DoFireWeapon(aimInfo);
		}

		public void FireWeaponToScreenPosition(Camera cam, Vector2 screenPos){
			Ray ray=cam.ScreenPointToRay(screenPos);

			RaycastHit hit;
			// On a miss nothing fires.
			if(Physics.Raycast(ray, out hit, Mathf.Infinity)){
				AimInfo aimInfo=new AimInfo(hit);
				DoFireWeapon(aimInfo);
			}
			else Debug.LogWarning("FireWeaponToScreenPosition Raycast failed");
		}
		private void DoFireWeapon(AimInfo aimInfo=null){
			FireState state=CanFire();

			if(state==FireState.CanFire){
				bool fired=false;

				if(_tempWeaponItem!=null){
					float chainDelay=0;
					// Delays accumulate: min=max=0.1, repeatDelay 0.2, three repeats give 0.1, 0.4
					// and 0.7.
					for(int i=0; i<_tempWeaponItem.repeatCount; i++){
						Weapon weapon=_tempWeaponItem.weapon;

						chainDelay+=UnityEngine.Random.Range(_tempWeaponItem.fireMinDelay, _tempWeaponItem.fireMaxDelay);
						if(i>0) chainDelay+=_tempWeaponItem.repeatDelay;

						FireState subState=weapon.Fire(state, i==0, chainDelay, aimInfo);
						// A refusal from the weapon cancels the remaining repeats.
						if(subState!=FireState.CanFire) break;

						fired=true;
					}
				}
				else{
					float chainDelay=0;
					foreach(UnitWeaponGroupItem item in weaponItems){
						// Every item starts its own chain at zero, so separate items fire in
						// parallel.
						float subChainDelay=0;
						for(int i=0; i<item.repeatCount; i++){
							Weapon weapon=item.weapon;

							subChainDelay+=UnityEngine.Random.Range(item.fireMinDelay, item.fireMaxDelay);
							if(i>0) subChainDelay+=item.repeatDelay;

							FireState subState=weapon.Fire(state, i==0, subChainDelay, aimInfo);
							if(subState!=FireState.CanFire) break;

							fired=true;
						}
						chainDelay=Mathf.Max(chainDelay, subChainDelay);
					}
				}

				if(fired){
					// Cooldown and one round are charged per trigger pull, however many repeats
					// fired.
					_currentCD=GetCoolDown();
					// With energy as ammo, the clip only decrements while positive, so it never
					// goes below zero.
					if(!useEnergyAsAmmo || _currentClip>0) _currentClip--;
					if(_currentClip<=0){
						// An empty clip ends any temporary weapon before an automatic reload
						// refills the main clip.
						RemoveTemporaryWeapon();
						if(GameManager.EnableAutoReload()) Reload();
					}

					if(useEnergyAsAmmo) _owner.GainEnergy(-energyCost);
				}
			}
			else{
				// Reports why firing failed, with the state from CanFire.
				TDS.FireFail(_owner, this, state);

				//in case we have autoreloade and we are out of ammo, call reload.
				if(_currentClip==0 && GameManager.EnableAutoReload()) Reload();
			}
		}

		public FireState CanFire(){
			// The checks run in order, so a weapon on cooldown reports CoolDown even when its clip
			// is also empty.
			if(OnCoolDown()) return FireState.CoolDown;
			if(OutOfAmmo()) return FireState.OutOfAmmo;
			if(Reloading()) return FireState.Reloading;
			if(useEnergyAsAmmo && _owner.energy < energyCost) return FireState.OutOfEnergy;
			return FireState.CanFire;
		}

		/// <summary>
		/// Only weapons flagged continuousFire are told to begin or end.
		/// </summary>
		public void BeginContinuousFire(){
			foreach(UnitWeaponGroupItem item in weaponItems){
				Weapon weapon=item.weapon;
				if(weapon.continuousFire) weapon.OnBeginContinuousFire();
			}
		}
		public void EndContinuousFire(){
			foreach(UnitWeaponGroupItem item in weaponItems){
				Weapon weapon=item.weapon;
				if(weapon.continuousFire) weapon.OnEndContinuousFire();
			}
		}

		public void OnNoTarget(){
			foreach(UnitWeaponGroupItem item in weaponItems) item.weapon.OnNoTarget();
		}

		public void FireAlt(UnitAbilityManager abilityManager){
			foreach(UnitWeaponGroupItem item in weaponItems){
				Weapon weapon=item.weapon;
				if(weapon.continuousFire) weapon.FireAlt(abilityManager);
			}
		}
		#endregion

		#region reload related

		private bool _reloading=false;
		private float _currentReload=0;

		//call to start reload
		public bool Reload(){
			// Infinite reserve (-1) passes this check; reserve 0 blocks it.
			if(_ammo==0) return false; //ammo count is 0
			if(_reloading) return false; //already reloading
			if(_currentClip==GetClipSize()) return false; //clip full, no need to reload

			_owner.StartCoroutine(ReloadRoutine());

			TDS.Reloading(_owner);

			foreach(UnitWeaponGroupItem item in weaponItems){
				Weapon weapon=item.weapon;
				if(weapon.continuousFire) weapon.Reload();
			}

			return true;
		}
		/// <summary>
		/// CanFire returns Reloading until this finishes.
		/// </summary>
		IEnumerator ReloadRoutine(){
			_reloading=true;
			_currentReload=0;
			while(_currentReload<GetReloadDuration()){
				_currentReload+=Time.deltaTime;
				yield return null;
			}
			// The reserve drops by a full clip even if rounds were left: clip 5 of 30 with reserve
			// 100 becomes clip 30, reserve 70.
			_currentClip=(_ammo==-1 ? GetClipSize() : Mathf.Min(GetClipSize(), _ammo));
			if(_ammo>0) _ammo=Mathf.Max(_ammo-GetClipSize(), 0);
			_reloading=false;
		}

		#endregion

		/// <summary>
		/// Gives the longest range among the weapons, or 0 when there are none.
		/// </summary>
		public float GetRange(){
			float range=0;
			foreach(UnitWeaponGroupItem item in weaponItems){
				Weapon weapon=item.weapon;
				range=Mathf.Max(range, weapon.GetRange());
			}
			return range;
		}

		public void ChangeWeaponEffect(int effectID){
			// The effect index is looked up once and shared by every weapon.
			int index=EffectDB.GetEffectIndex(effectID);
			foreach(UnitWeaponGroupItem item in weaponItems) item.weapon.ChangeEffect(effectID, index);
		}
		public void ChangeWeaponAbility(int abilityID){
			foreach(UnitWeaponGroupItem item in weaponItems) item.weapon.ChangeAbility(abilityID);
		}

		/// <summary>
		/// Movement is blocked if any weapon disallows it; an empty list allows it.
		/// </summary>
		public bool GetAllowMove(){
			foreach(UnitWeaponGroupItem item in weaponItems){
				if(!item.weapon.GetAllowMove()) return false;
			}
			return true;
		}
		public bool IsFiring(){
			foreach(UnitWeaponGroupItem item in weaponItems){
				if(item.weapon.IsFiring()) return true;
			}
			return false;
		}

		public bool UseEnergyAsAmmo(){return useEnergyAsAmmo;}


		public bool Reloading(){return _reloading;}
		public float GetCurrentReload(){return _currentReload;}

		#region getters and setters

		public float GetCoolDown(){return cooldown*(1f + (_perk!=null ? _perk.GetWeaponCDMul() : 0 ) );}
		/// <summary>
		/// Perk multipliers add to 1 and the result is truncated: clip 30 with 0.25 gives 37.5,
		/// returned as 37.
		/// </summary>
		public int GetClipSize(){return (int)(clipSize*(1 + (_perk!=null ? _perk.GetWeaponClipSizeMul() : 0 ) ) );}
		public int GetAmmoCap(){return (int)(ammoCap*(1 + (_perk!=null ? _perk.GetWeaponAmmoCapMul() : 0 ) ) );}
		public float GetReloadDuration(){return reloadDuration*(1 + (_perk!=null ? _perk.GetWeaponReloadDurMul() : 0 ) );}

		public int GetCurrentClip(){return _currentClip;}
		public int GetAmmo(){return _ammo;}

		//return true if the weapon is still within cooldown duration
		public bool OnCoolDown(){return _currentCD>0;}
		public float GetCurrentCD(){return _currentCD;}

		/// <summary>
		/// Checks the clip, not the reserve.
		/// </summary>
		public bool OutOfAmmo(){return _currentClip==0;}
		public void FullAmmo(){_ammo=GetAmmoCap();}

		public void GainAmmo(int value){
			// A negative value refills the reserve to cap; a positive value is clamped so cap 300,
			// reserve 280, gain 50 gives 300.
			if(value<0) FullAmmo();
			if(value>0){
				int availableAmmo=GetAmmoCap()-_ammo;
				_ammo+=Mathf.Min(value, availableAmmo);
			}
		}
		#endregion

		public void OnUpdate(){
			// Keeps falling below zero; OnCoolDown only tests for greater than zero.
			_currentCD-=Time.deltaTime;
		}

		public void SetActive(bool active){
			// Toggles only the main items; a temporary weapon is left unchanged.
			foreach(UnitWeaponGroupItem item in weaponItems) item.weapon.gameObject.SetActive(active);
			
		}

		public void OnDisableFire(){
			foreach(UnitWeaponGroupItem item in weaponItems) item.weapon.OnDisableFire();
		}
	}
}
