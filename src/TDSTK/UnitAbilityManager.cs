using System.Collections.Generic;
using UnityEngine;

namespace TDSTK
{
	// A unit's abilities: each is an effect (by EffectDB ID) the unit puts on itself, with a shared cooldown.
	public class UnitAbilityManager : MonoBehaviour
	{
		public List<int> effectIDList = new List<int>();
		public float cooldown = 10;

		private float _readyTime;

		public bool Fire(Unit unit, int index)
		{
			if (!unit || index < 0 || index >= effectIDList.Count || Time.time < _readyTime) return false;
			int effectIndex = EffectDB.GetEffectIndex(effectIDList[index]);
			if (effectIndex < 0) return false;
			unit.ApplyEffect(EffectDB.CloneItem(effectIndex));
			_readyTime = Time.time + cooldown;
			return true;
		}
	}
}
