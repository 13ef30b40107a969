/*
 * Chooses the main player tank from unitPlayersList and manages wingman tanks that follow it.
 * Awake stores the component in a static field, so every static method needs an instance to have
 * woken first. Stepping through main players wraps at both ends, saves the chosen index under the
 * "currentTank" PlayerPrefs key, and asks GameManager to spawn it in place of the current main
 * player. Wingmen are copies of a tank's preview object, capped by WingMan.GetPositionCount, and
 * each keeps a wingIndex equal to its list position.
 */
using System.Collections.Generic;
using TDSTK;
using UnityEngine;

namespace DefaultNamespace
{
    public class UnitPlayerManager : MonoBehaviour
    {
        public bool devMode;
        public int devHP = 100000;

        public List<UnitPlayer> unitPlayersList = new List<UnitPlayer>();

        /// <summary>
        /// -1 makes the first ChangeToNext choose index 0 and the first ChangeToPrev choose the
        /// last entry.
        /// </summary>
        private int _currentIndex = -1;
        private readonly List<WingMan> _wingMens = new List<WingMan>();
        private static UnitPlayerManager _instance;
        void Awake()
        {
            _instance = this;
            _wingMens.Clear();
            WingMan.InitConfig();
        }

        
        public void ChangeToNext()
        {
            ScrollMainPlayer(1);
        }

        public void ChangeToPrev()
        {
            ScrollMainPlayer(-1);
        }

        private void ScrollMainPlayer(int scroll)
        {
            if (unitPlayersList.Count == 0) return;

            int i = _currentIndex;

            i += scroll;
            // With 4 tanks, index 3 + 1 wraps to 0 and 0 - 1 wraps to 3.
            if (i < 0) i = unitPlayersList.Count - 1;
            else if (i >= unitPlayersList.Count) i = 0;

            ChangeMainPlayerToIndex(i);
        }

        private void ChangeMainPlayerToIndex(int index)
        {
            if (unitPlayersList.Count == 0) return;

            _currentIndex = index;

            UnitPlayer player = unitPlayersList[_currentIndex];

            //防止作为开始缓存设置
            SetCurrentTank(_currentIndex);
            
            SpawnMainPlayer(player);
        }

        private void SpawnMainPlayer(UnitPlayer player)
        {
            // Stays null when no main player exists yet; otherwise the old player's transform is
            // passed on to GameManager.SpawnMainPlayer.
            Transform lastPlayerTransform = null;
            var lastPlayer = GameManager.GetMainPlayer();
            if (lastPlayer)
            {
                lastPlayerTransform = lastPlayer.transform;
            }

            if (devMode)
            {
                // In dev mode both full and current hit points are written to the UnitPlayer held
                // in the list before it is handed to GameManager.
                player.hitPointFull = devHP;
                player.hitPoint = devHP;
            }

            GameManager.SpawnMainPlayer(player, lastPlayerTransform, 0f, true);
        }

        //只做当前角色的缓存
        private void SetCurrentTank(int index)
        {
            PlayerPrefs.SetInt("currentTank", index);
        }

        //获得玩家角色数
        public static int Count()
        {
            return _instance.unitPlayersList.Count;
        }

        // 根據index獲取相應的角色
        public static UnitPlayer GetPlayerByIndex(int index)
        {
            if (_instance.unitPlayersList.Count == 0) return null;

            // This also moves the scroll position, so a later ChangeToNext continues from this
            // index; index must lie within the list.
            _instance._currentIndex = index;

            var player = _instance.unitPlayersList[_instance._currentIndex];
            if (_instance.devMode)
            {
                player.hitPointFull = _instance.devHP;
                player.hitPoint = _instance.devHP;
            }

            return player;
        }

        // 根據id獲取相應的角色
        public static UnitPlayer GetPlayerByID(string id)
        {
            var player = TankConfig.GetTankConfig(id).previewTankGameObject.GetComponent<UnitPlayer>();
            return player;
        }

        public static void AddTank(string tank = null)
        {
            _instance.AddWingMan(tank);
        }

        // tank == null 默认随机
        private void AddWingMan(string tankName)
        {
            var maxCount = WingMan.GetPositionCount();
            // Once the cap is reached the call does nothing.
            if (_wingMens.Count < maxCount)
            {
                if (tankName == null)
                {
                    // A null name draws one random tank name from TankConfig.
                    tankName = TankConfig.GetRandomTankName(1)[0];
                }
                var player = GetPlayerByID(tankName);
                
                var mainPlayer = GameManager.GetMainPlayer();
                
                // The wingman is spawned at the main player's position and rotation, so
                // GameManager.GetMainPlayer must return a player here.
                GameObject wingManGameObject = Instantiate(player.gameObject, mainPlayer.transform.position, mainPlayer.transform.rotation);

                WingMan wingMan = wingManGameObject.AddComponent<WingMan>();
                
                _wingMens.Add(wingMan);
                // IndexOf right after Add gives the last position, Count - 1.
                var idx = _wingMens.IndexOf(wingMan);
                wingMan.Init(idx, mainPlayer, tankName);
            }
        }

        public static void DestroyWingMan(WingMan wing)
        {
            _instance._destroyWinMan(wing);
        }

        private void _destroyWinMan(WingMan wing)
        {
            _wingMens.Remove(wing);
            Destroy(wing.gameObject);
            
            if (_wingMens.Count > 0)
            {
                // Renumbers the rest so that wingIndex stays 0..Count-1: removing index 1 of three
                // moves the old index 2 to 1.
                for (int i = 0; i < _wingMens.Count; i++)
                {
                    _wingMens[i].wingIndex = i;
                }
            }
        }
        
        public static int GetWingManCount()
        {
            return _instance._wingMens.Count;
        }
        
        public static WingMan GetWingManByIndex(int idx)
        {
            // idx must be in 0..GetWingManCount() - 1.
            return _instance._wingMens[idx];
        }
    }
}
