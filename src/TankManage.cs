/*
 * Static helpers that turn a tank name into its current stats, combat rating and upgrade cost.
 * They combine the TankConfig entry with the saved TankLocalityData for that entry's tankKey. Each
 * stat rises linearly with level from the configured base, and the LastLevel variants use the same
 * formula one level lower. The class also reads slot assignments from TankUnlockData and builds a
 * display-only preview model from a tank's prefab.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.AI;
using BridaRa;
using TDSTK;

public class TankManage : MonoBehaviour
{
    //升级消耗
    public static int upgradeExpend = 5;

    private static readonly float moveSpeedIncrease = 0.1f;

    //初始血量、初始伤害、初始移速：配置表获取，按本地数据的等级线性增加
    //坦克品质：Common=1,Brave=2，Epic=3，Legend=4；
    //战力评分：100*品质+60*(等级-1)


    private static readonly int bloodIncrease = 500;
    private static readonly int attackIncrease = 50;

    public static int GetTankAttack(string tankName)
    {
        var configData = TankConfig.GetTankConfig(tankName);
        // Progress is looked up by the config's tankKey, not by the name passed in.
        var data = TankLocalityData.GetLocalityData(configData.tankKey);
        return AttackFormula(configData.attack, data.level);
    }

    private static int AttackFormula(int baseAttack, int level)
    {
        // For example, base 100 at level 3 gives 100 + 2*50 = 200; at level 1 the result is the
        // base.
        return baseAttack + (level - 1) * attackIncrease;
    }

    public static int GetTankLastLevelAttack(string tankName)
    {
        var configData = TankConfig.GetTankConfig(tankName);
        var data = TankLocalityData.GetLocalityData(configData.tankKey);
        return AttackFormula(configData.attack, data.level - 1);
    }

    public static int GetTankBlood(string tankName)
    {
        var configData = TankConfig.GetTankConfig(tankName);
        var data = TankLocalityData.GetLocalityData(configData.tankKey);
        return BloodFormula(configData.blood, data.level);
    }

    private static int BloodFormula(int baseBlood, int level)
    {
        // For example, base 1000 at level 4 gives 1000 + 3*500 = 2500.
        return baseBlood + (level - 1) * bloodIncrease;
    }

    public static int GetTankLastLevelBlood(string tankName)
    {
        var configData = TankConfig.GetTankConfig(tankName);
        var data = TankLocalityData.GetLocalityData(configData.tankKey);
        return BloodFormula(configData.blood, data.level - 1);
    }

    public static float GetTankMoveSpeed(string tankName)
    {
        var configData = TankConfig.GetTankConfig(tankName);
        var data = TankLocalityData.GetLocalityData(configData.tankKey);
        return SpeedFormula(configData.moveSpeed, data.level);
    }

    private static float SpeedFormula(float baseSpeed, int level)
    {
        // For example, base 5.0 at level 3 gives 5.0 + 2*0.1 = 5.2.
        return baseSpeed + (level - 1) * moveSpeedIncrease;
    }

    public static float GetTankLastLevelMoveSpeed(string tankName)
    {
        var configData = TankConfig.GetTankConfig(tankName);
        var data = TankLocalityData.GetLocalityData(configData.tankKey);
        return SpeedFormula(configData.moveSpeed, data.level - 1);
    }

    public static int GetTankCombatCapability(string tankName)
    {
        var configData = TankConfig.GetTankConfig(tankName);
        var data = TankLocalityData.GetLocalityData(configData.tankKey);

        int tankTraitFactor = 0;
        // A trait not listed here leaves the factor at 0, so only the level term counts.
        switch (configData.tankTrait)
        {
            case TankTrait.Common:
                tankTraitFactor = 1;
                break;
            case TankTrait.Brave:
                tankTraitFactor = 2;
                break;
            case TankTrait.Epic:
                tankTraitFactor = 3;
                break;
            case TankTrait.Legend:
                tankTraitFactor = 4;
                break;
        }

        // For example, Epic at level 4 gives 100*3 + 60*3 = 480.
        return 100 * tankTraitFactor + 60 * (data.level - 1);
    }

    public static string GetTankCombatId()
    {
        return TankUnlockData.GetTankUnlockData().mainOfficerTankName;
    }

    public static List<string> GetAdjutantTankIdList()
    {
        var unlockData = TankUnlockData.GetTankUnlockData();
        List<string> AdjutantTankIdList = new List<string>();
        // Empty names mark vacant slots and are skipped, so the list holds zero, one or two names,
        // left first.
        if (unlockData.leftAssistantOfficerTankName != "")
        {
            AdjutantTankIdList.Add(unlockData.leftAssistantOfficerTankName);
        }

        if (unlockData.rightAssistantOfficerTankName != "")
        {
            AdjutantTankIdList.Add(unlockData.rightAssistantOfficerTankName);
        }

        return AdjutantTankIdList;
    }


    public static void SpawnSkinPreview(GameObject previewRoot, string tankId, float scale = 100)
    {
        var configData = TankConfig.GetTankConfig(tankId);
        var previewPrefab = configData.previewTankGameObject;
        // A tank with no preview prefab produces nothing.
        if (!previewPrefab)
        {
            return;
        }

        var preview = Instantiate(previewPrefab);
        var previewTransform = preview.transform;
        //找到尾烟 将它隐藏
        var tailSmokeTransform = previewTransform.Find("尾烟");
        if (tailSmokeTransform)
        {
            tailSmokeTransform.gameObject.SetActive(false);
        }

        // UnitPlayer.Init runs before the component is removed. The UnitPlayer, collider,
        // NavMeshAgent and Rigidbody are then destroyed at frame end, so the preview neither moves
        // nor collides.
        UnitPlayer unitPlayer = preview.GetComponent<UnitPlayer>();
        unitPlayer.Init();
        Destroy(unitPlayer);
        Destroy(preview.GetComponent<CapsuleCollider>());
        Destroy(preview.GetComponent<NavMeshAgent>());
        Destroy(preview.GetComponent<Rigidbody>());

        // Setting parent keeps the world transform, so local position, scale and rotation are
        // reset afterwards; scale defaults to 100.
        previewTransform.parent = previewRoot.transform;
        previewTransform.localPosition = Vector3.zero; //归零
        previewTransform.localScale = new Vector3(scale, scale, scale); //可适当放大坦克模型
        previewTransform.localEulerAngles = Vector3.zero;
    }

    public static int GetTankLevel(string tankName)
    {
        var configData = TankConfig.GetTankConfig(tankName);
        var data = TankLocalityData.GetLocalityData(configData.tankKey);
        return data.level;
    }

    static readonly int baseUpgradExpend = 5;

    public static int GetUpgradeDemand(int level)
    {
        // For example, level 1 needs 5 and level 3 needs 7.
        return baseUpgradExpend + level - 1;
    }
}
