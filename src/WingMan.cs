/*
 * Keeps escort units in formation around the main player. InitConfig loads slot offsets from a
 * Resources asset into a static list shared by every instance, and it must run before Init,
 * because GetPosition indexes that list by wingIndex. Init places the unit at its slot, applies
 * hit points, attack and speed looked up by id, and registers a death callback. Update then chases
 * the slot each frame until the component is disabled. Offsets rotate with the player's yaw.
 */
using System;
using System.Collections.Generic;
using DefaultNamespace;
using TDSTK;
using UnityEngine;
using UnityEngine.Serialization;

/// <summary>
/// InitConfig loads this asset by the name WingManPositionAsset; each entry is an offset from the
/// player before rotation.
/// </summary>
[CreateAssetMenu(menuName = "游戏数据/WingManPosition", fileName = "WingManPositionAsset")]
public class WingManPosition : ScriptableObject
{
    public List<Vector3> positions;
}

public class WingMan : MonoBehaviour
{
    
    public UnitPlayer self;
    private static readonly List<Vector3> defultPoses = new List<Vector3>();
    private UnitPlayer _player;

    public int wingIndex = 0;
    private bool _followStart;
    
    private string _id;

    public static void InitConfig()
    {
        // Clearing first stops repeated calls from adding duplicate slots.
        defultPoses.Clear();
        var wingManPositionAsset = Resources.Load<WingManPosition>("WingManPositionAsset");
        foreach (var pos in wingManPositionAsset.positions)
        {
            defultPoses.Add(pos);
        }
    }

    public void Init(int index, UnitPlayer player, string id)
    {
        _id = id;
        self = gameObject.GetComponent<UnitPlayer>();
        wingIndex = index;
        _player = player;
        gameObject.transform.position = GetPosition();
        self.SetAgentEnable();
        _followStart = true;
        self.SetDestroyCallback(onDead);
        OverrideProperty();
    }

    private void OverrideProperty()
    {
        self.OverrideHitPoint(TankManage.GetTankBlood(_id), OverrideMode.Replace);
        // The base hit points are set from hitPointFull after the override has been applied.
        self.SetBaseHitPoint(self.hitPointFull);
        self.multiply = TankManage.GetTankAttack(_id);
        self.moveSpeed = TankManage.GetTankMoveSpeed(_id);
    }

    private void OnDisable()
    {
        _player = null;
        // Only Init sets _followStart back to true, so following stays off after a disable until
        // Init runs again.
        _followStart = false;
    }

    void Update()
    {
        if (_followStart && self != null)
        {
            self.ChaseTarget(GetPosition());
        }
    }

    Vector3 GetPosition()
    {
        if (!_player)
        {
            // Falls back to the main player when no leader is set.
            _player = GameManager.GetMainPlayer();
        }
        
        float eulerY = _player.gameObject.transform.eulerAngles.y;
        Vector3 pos = defultPoses[wingIndex];

        // With an offset of (2,0,0) and a player yaw of 90°, the rotated offset is (0,0,-2), which
        // is then added to the player's position.
        pos = Quaternion.AngleAxis(eulerY, Vector3.up) * pos;
        return pos + _player.gameObject.transform.position;
    }

    void onDead()
    {
        // The death callback registered in Init hands this unit to
        // UnitPlayerManager.DestroyWingMan.
        UnitPlayerManager.DestroyWingMan(this);
    }

    public static int GetPositionCount()
    {
        return defultPoses.Count;
    }

    public string GetID()
    {
        return _id;
    }
}
