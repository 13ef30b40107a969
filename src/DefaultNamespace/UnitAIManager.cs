/*
 * Keeps one AI unit on display at spawnPoint, taken either from forceUnitAI or from the list that
 * UnitAIDB.Load returns in Awake. Next and previous step through that list with wraparound, and
 * each switch removes the shown unit before placing the new one.
 */
using System.Collections.Generic;
using TDSTK;
using UnityEngine;

namespace DefaultNamespace
{
    public class UnitAIManager : MonoBehaviour
    {
        /// <summary>
        /// Starts at -1 so the first ChangeToNext from Start lands on index 0.
        /// </summary>
        private int _currentIndex = -1;
        public Transform spawnPoint;

        public UnitAI forceUnitAI;

        private UnitAI _current;
        private List<UnitAI> unitList;

        void Awake()
        {
            unitList = UnitAIDB.Load();
        }

        // Use this for initialization
        void Start()
        {
            if (forceUnitAI)
            {
                AddTank(forceUnitAI);
            }
            else
            {
                ChangeToNext();
            }
        }

        public void ChangeToNext()
        {
            Scroll(1);
        }

        public void ChangeToPrev()
        {
            Scroll(-1);
        }

        private void Scroll(int scroll)
        {
            if (unitList.Count == 0) return;

            int i = _currentIndex;

            i += scroll;
            // Wraps at both ends: with 3 units, 2 + 1 becomes 0 and 0 - 1 becomes 2.
            if (i < 0) i = unitList.Count - 1;
            else if (i >= unitList.Count) i = 0;

            ChangeToIndex(i);
        }

        private void ChangeToIndex(int index)
        {
            if (unitList.Count == 0) return;

            _currentIndex = index;

            UnitAI unit = unitList[_currentIndex];

            AddTank(unit);
        }

        public void AddTank(UnitAI unit)
        {
            if (_current)
            {
                _current.Destroyed(null);
            }

            var unitObject =
                Instantiate(unit.gameObject, spawnPoint, false);
            // The copy is parented to spawnPoint without keeping its world position, then zeroed
            // so it sits exactly on the spawn point.
            unitObject.transform.localPosition = Vector3.zero;
            _current = unitObject.GetComponent<UnitAI>();
        }
    }
}
