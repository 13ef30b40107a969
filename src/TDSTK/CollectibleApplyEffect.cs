/*
 * When collected, applies a database effect to the collecting player or to every tracked unit, and
 * spawns a pooled visual at each affected unit's position. The effect ID is resolved to a database
 * index once in Awake, and a negative index turns off both paths.
 */
using System.Collections.Generic;
using UnityEngine;


namespace TDSTK
{
    public class CollectibleApplyEffect : Collectible.CollectEffect
    {
        public int effectID = -1;
        [HideInInspector]
        private int effectIdx = -1;

        public GameObject effectPrefab;
        public float effectActiveDuration = 2;

        void Awake()
        {
            effectIdx = EffectDB.GetEffectIndex(effectID);
        }

        protected override void ApplyEffectSelf(UnitPlayer player)
        {
            if (effectIdx >= 0)
            {
                player.ApplyEffect(EffectDB.CloneItem(effectIdx)); //assign a clone instead of the original object
                showEffect(player.transform.position);
            }
        }

        protected override void ApplyEffectAll()
        {
            if (effectIdx >= 0)
            {
                // The loop runs over a copy of the unit list, so changes to the tracked list while
                // effects apply do not disturb it.
                List<Unit> unitList = new List<Unit>(UnitTracker.GetAllUnitList());
                foreach (Unit unit in unitList)
                {
                    unit.ApplyEffect(EffectDB.CloneItem(effectIdx));
                    showEffect(unit.transform.position);
                }
            }
        }

        private void showEffect(Vector3 pos)
        {
            if (effectPrefab != null)
            {
                ObjectPoolManager.Spawn(this.effectPrefab, pos, Quaternion.identity, this.effectActiveDuration);
            }
        }

    }
}
