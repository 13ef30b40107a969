/*
 * Keeps a built-in table of skill texts for tank1 through tank17 plus a shared list of passive
 * sprites, and picks a tank's current passive from its level. Each lookup first makes sure the
 * sprite list is filled from a prefab in Resources, then finds the tank's entry by id, falling
 * back to the first entry. Levels map to passives in steps of five: below 5 gives the first, 25
 * and above the sixth. SetPassivityTextAndImage writes both the chosen text and the sprite whose
 * index the entry lists for that passive.
 */
using System;
using System.Collections.Generic;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

/**
 * 战车技能描述的配置文件
 */
public class TankSkillDescribeConfig : MonoBehaviour
{
    /// <summary>
    /// Shared by every caller and replaced wholesale, not filled in place, when
    /// InitializePassivityList loads the prefab; indices into it come from
    /// passivityImageNumberList, whose largest value in the table is 20, so at least 21 sprites are
    /// needed for every entry to resolve.
    /// </summary>
    public static List<Sprite> passivitySpritesList = new List<Sprite>();
    
    /// <summary>
    /// Path for Resources.Load, relative to a Resources folder and without file extension; the
    /// prefab there must carry a TankPassivitySprite component.
    /// </summary>
    private const string ResourcePath = "Prefabs/PassivitySprites";
    
    // 被动图片的初始化
    private static void InitializePassivityList()
    {
        // Loads only when the list is empty or its first sprite is null or destroyed, since
        // Unity's bool conversion on an Object is false in both cases; a list whose later slots
        // are missing is left as it is.
        if (passivitySpritesList.Count < 1 || !passivitySpritesList[0])
        {
            // Instantiates a copy of the prefab into the current scene and adopts the list from
            // its component; a missing prefab or component makes this line throw, leaving the old
            // list in place.
            passivitySpritesList = Instantiate(Resources.Load<GameObject>(ResourcePath))
                .GetComponent<TankPassivitySprite>().passivitySpritesList;
        }
    }

    /// <summary>
    /// Order matters for the fallback: the entry at index 0 is returned for any id not found. Each
    /// of the seventeen entries carries six passive texts and exactly six image numbers, one per
    /// passive in the same order.
    /// </summary>
    public static List<TankSkillDescribe> TankSkillDescribeList = new List<TankSkillDescribe>
    {
        new TankSkillDescribe
        {
            // Ids are compared with the ordinal string equality of !=, so lookups must match this
            // spelling and case exactly.
            tankId = "tank1",
            commonAttack1 = "向前发射4发小飞弹",
            commonAttack2 = "向前发射6发小飞弹",
            commonAttack3 = "向前发射8发小飞弹",
            ult = "发射导弹雨",
            passivity1 = "攻击+10%",
            passivity2 = "射速+10%",
            passivity3 = "暴击率+10%",
            passivity4 = "攻击+30%",
            passivity5 = "攻击吸血+5%",
            passivity6 = "友军移速+5%",
            
            passivityImageNumberList = new List<int>() {1,8,5,1,10,2}
        },
        new TankSkillDescribe
        {
            tankId = "tank2",
            commonAttack1 = "向四周发射子弹",
            commonAttack2 = "向四面八方发射子弹",
            commonAttack3 = "向四面八方发射双重子弹",
            ult = "发射多重子弹",
            passivity1 = "攻击+15%",
            passivity2 = "暴击率+15%",
            passivity3 = "子弹变为穿透伤害",
            passivity4 = "攻击+25%",
            passivity5 = "暴击伤害+20%",
            passivity6 = "友军暴击伤+5%",
            
            passivityImageNumberList = new List<int>() {1,5,14,1,6,6}
        },
        new TankSkillDescribe
        {
            tankId = "tank3",
            commonAttack1 = "发射一排子弹",
            commonAttack2 = "范围发射子弹",
            commonAttack3 = "超大范围发射子弹",
            ult = "超级扫射,突突突",
            passivity1 = "攻击+5%",
            passivity2 = "移速+5%",
            passivity3 = "弹夹容量+30%",
            passivity4 = "攻击+20%",
            passivity5 = "无限子弹",
            passivity6 = "友军射速+5%",
            
            passivityImageNumberList = new List<int>() {1,2,3,1,4,8}
        },
        new TankSkillDescribe
        {
            tankId = "tank4",
            commonAttack1 = "发射光束子弹",
            commonAttack2 = "发射多发光束子弹",
            commonAttack3 = "发射更多光束子弹",
            ult = "发射可穿透巨大光束子弹",
            passivity1 = "暴击+5%",
            passivity2 = "移速+5%",
            passivity3 = "弹夹+30%",
            passivity4 = "攻击+15%",
            passivity5 = "弹夹无限",
            passivity6 = "友军最大生命值+10%",
            
            passivityImageNumberList = new List<int>() {5,2,3,1,4,15}
        },
        new TankSkillDescribe
        {
            tankId = "tank5",
            commonAttack1 = "发射可分裂子弹",
            commonAttack2 = "增加可分裂次数",
            commonAttack3 = "更多发分裂子弹",
            ult = "巨量子弹,超级分裂",
            passivity1 = "攻击+15%",
            passivity2 = "暴击率+20%",
            passivity3 = "暴击伤害+20%",
            passivity4 = "射速+15%",
            passivity5 = "子弹变为穿透伤害",
            passivity6 = "友军每秒回复生命0.5%",
            
            passivityImageNumberList = new List<int>() {1,5,6,8,14,17}
        },
        new TankSkillDescribe
        {
            tankId = "tank6",
            commonAttack1 = "发射重力炮",
            commonAttack2 = "发射双发重力炮",
            commonAttack3 = "发射多发重力炮",
            ult = "发射超级重力炮,攻击范围巨大",
            passivity1 = "攻击+8%",
            passivity2 = "射速+5%",
            passivity3 = "暴击率+10%",
            passivity4 = "射速+10%",
            passivity5 = "爆炸范围+20%",
            passivity6 = "友军攻击+5%",
            
            passivityImageNumberList = new List<int>() {1,8,5,8,7,1}
        },
        new TankSkillDescribe
        {
            tankId = "tank7",
            commonAttack1 = "发射多发可反弹子弹",
            commonAttack2 = "发射更多反弹子弹",
            commonAttack3 = "巨量反弹子弹",
            ult = "超级范围反弹炮,可穿透",
            passivity1 = "射速+10%",
            passivity2 = "暴击率+20%",
            passivity3 = "暴击伤害+20%",
            passivity4 = "攻击+25%",
            passivity5 = "反弹次数+1",
            passivity6 = "友军射速+5%",
            
            passivityImageNumberList = new List<int>() {8,5,6,1,18,8}
        },
        new TankSkillDescribe
        {
            tankId = "tank8",
            commonAttack1 = "持续喷火",
            commonAttack2 = "持续喷火,范围更大",
            commonAttack3 = "多个方向喷火",
            ult = "发射火焰,巨量伤害",
            passivity1 = "攻击+15%",
            passivity2 = "击中后持续伤害",
            passivity3 = "移速+5%",
            passivity4 = "攻击+25%",
            passivity5 = "持续伤害+50%",
            passivity6 = "友军攻击+5%",
            
            passivityImageNumberList = new List<int>() {1,11,2,1,11,1}
        },
        new TankSkillDescribe
        {
            tankId = "tank9",
            commonAttack1 = "扇形发射子弹",
            commonAttack2 = "大范围扇形发射子弹",
            commonAttack3 = "巨大范围扇形发射子弹",
            ult = "向前发高速射击巨量子弹",
            passivity1 = "暴击率+10%",
            passivity2 = "射速+10%",
            passivity3 = "击中后减速10%",
            passivity4 = "暴击率+30%",
            passivity5 = "大招CD-20%",
            passivity6 = "友军暴击率+5%",
            
            passivityImageNumberList = new List<int>() {5,8,19,5,9,5}
        },
        new TankSkillDescribe
        {
            tankId = "tank10",
            commonAttack1 = "向前发射子弹",
            commonAttack2 = "子弹升级",
            commonAttack3 = "发射巨量子弹",
            ult = "四面八方超多子弹",
            passivity1 = "攻击+5%",
            passivity2 = "暴击率+5%",
            passivity3 = "大招CD-5%",
            passivity4 = "攻击+10%",
            passivity5 = "暴击率+10%",
            passivity6 = "大招CD-10%",
            
            passivityImageNumberList = new List<int>() {1,5,9,1,5,9}
        },
        new TankSkillDescribe
        {
            tankId = "tank11",
            commonAttack1 = "发射激光炮",
            commonAttack2 = "发射2发超级激光炮",
            commonAttack3 = "发射3发巨形激光炮",
            ult = "发射超多无敌激光炮",
            passivity1 = "射速+10%",
            passivity2 = "攻击+15%",
            passivity3 = "大招CD-20%",
            passivity4 = "射速+20%",
            passivity5 = "攻击+20%",
            passivity6 = "友军大招CD-10%",
            
            passivityImageNumberList = new List<int>() {8,1,9,8,1,9}
        },
        new TankSkillDescribe
        {
            tankId = "tank12",
            commonAttack1 = "发射电磁炮",
            commonAttack2 = "爆炸范围加大",
            commonAttack3 = "发射更多电磁炮",
            ult = "超级电磁炮,疯狂爆破",
            passivity1 = "暴击率+15%",
            passivity2 = "射速+20%",
            passivity3 = "攻击+15%",
            passivity4 = "子弹变为穿透伤害",
            passivity5 = "暴击伤害+20%",
            passivity6 = "友军移速+5%",
            
            passivityImageNumberList = new List<int>() {5,8,1,14,6,2}
        },
        new TankSkillDescribe
        {
            tankId = "tank13",
            commonAttack1 = "发射特殊蜘蛛地雷",
            commonAttack2 = "发射多发蜘蛛地雷",
            commonAttack3 = "发射超多蜘蛛地雷",
            ult = "四面八方发射",
            passivity1 = "攻击+15%",
            passivity2 = "暴击伤害+15%",
            passivity3 = "暴击率+15%",
            passivity4 = "攻击AOE范围+20%",
            passivity5 = "暴击伤害+30%",
            passivity6 = "友军能量回复速度+5%",
            
            passivityImageNumberList = new List<int>() {1,6,8,5,8,10}
        },
        new TankSkillDescribe
        {
            tankId = "tank14",
            commonAttack1 = "发射可跟踪导弹",
            commonAttack2 = "发射更多可跟踪导弹",
            commonAttack3 = "发射更多可跟踪导弹,范围更大",
            ult = "发射超级跟踪导弹",
            passivity1 = "攻击+10%",
            passivity2 = "暴击率+10%",
            passivity3 = "攻击距离+15%",
            passivity4 = "暴击伤害+30%",
            passivity5 = "击中后AEO伤害",
            passivity6 = "友军攻击距离+10%",
            
            passivityImageNumberList = new List<int>() {1,5,13,6,11,13}
        },
        new TankSkillDescribe
        {
            tankId = "tank15",
            commonAttack1 = "发射巨型炮",
            commonAttack2 = "增大子弹大小",
            commonAttack3 = "发射更多巨型炮",
            ult = "重炮雨",
            passivity1 = "攻击+15%",
            passivity2 = "暴击伤害+20%",
            passivity3 = "射速+25%",
            passivity4 = "暴击率+20%",
            passivity5 = "大招CD-20%",
            passivity6 = "友军暴击伤+5%",
            
            passivityImageNumberList = new List<int>() {1,6,8,5,9,6}
        },
        new TankSkillDescribe
        {
            tankId = "tank16",
            commonAttack1 = "发射闪电子弹",
            commonAttack2 = "增加在敌人间弹射次数",
            commonAttack3 = "疯狂弹射",
            ult = "释放巨大闪电云",
            passivity1 = "暴击伤害+15%",
            passivity2 = "攻击+15%",
            passivity3 = "射速+10%",
            passivity4 = "暴击率+15%",
            passivity5 = "射速+25%",
            passivity6 = "友军攻击吸血+5%",
            
            passivityImageNumberList = new List<int>() {6,1,8,5,8,10}
        },
        new TankSkillDescribe
        {
            tankId = "tank17",
            commonAttack1 = "发射火箭炮",
            commonAttack2 = "发射更多火箭炮",
            commonAttack3 = "发射巨量火箭炮",
            ult = "火箭炮雨",
            passivity1 = "攻击AOE范围+10%",
            passivity2 = "攻击+20%",
            passivity3 = "击中眩晕",
            passivity4 = "大招CD-20%",
            passivity5 = "暴击率+15%",
            passivity6 = "友军暴击率+5%",
            
            passivityImageNumberList = new List<int>() {11,1,20,9,5,5}
        }
    };

    // 通过战车的Id获取战车的技能描述
    public static TankSkillDescribe GetTankSkillDescribe(string tankName)
    {
        // Runs on every lookup, so SetPassivityTextAndImage finds a filled sprite list without any
        // separate setup call.
        InitializePassivityList();
        // Default result: an unknown, misspelled or null name returns tank1's entry instead of
        // null, as long as the list has entries.
        var targetTankSkillDescribe = TankSkillDescribeList[0];
        for (var i = 0; i < TankSkillDescribeList.Count; i++)
        {
            // Linear scan that stops at the first entry whose id matches; a duplicate id later in
            // the list would never be reached.
            if (tankName != TankSkillDescribeList[i].tankId) continue;
            targetTankSkillDescribe = TankSkillDescribeList[i];
            break;
        }

        // Returns the entry object held in the static list, so changes a caller makes to it alter
        // what later lookups return.
        return targetTankSkillDescribe;
    }

    // 获取当前战车等级的的被动
    public static string GetTankLevelSkillDescribe(string tankName)
    {
        // Same tank lookup as SetPassivityTextAndImage, including the fallback to tank1's texts
        // for an unknown name; the level still comes from TankManage for the name as given.
        var tankSkillDescribe  = GetTankSkillDescribe(tankName);
        // 目前描述是
        var advantageText = tankSkillDescribe.passivity1;
        // 通过解锁战车的名称获取到目前战车的等级，然后根据战车等级拿到战车对应被动
        var tankLevel = TankManage.GetTankLevel(tankName);
        // Checked from the highest threshold down so the first match wins. Example: level 17 fails
        // 25 and 20, passes 15 and returns passivity4; level 4, 0 or a negative level matches
        // nothing and keeps passivity1.
        if (tankLevel >= 25)
        {
            advantageText = tankSkillDescribe.passivity6;
        }else if (tankLevel >= 20)
        {
            advantageText = tankSkillDescribe.passivity5;
        }else if (tankLevel>= 15)
        {
            advantageText = tankSkillDescribe.passivity4;
        }
        else if (tankLevel >= 10)
        {
            advantageText = tankSkillDescribe.passivity3;
        }
        else if (tankLevel >= 5)
        {
            advantageText = tankSkillDescribe.passivity2;
        }

        // Only text is returned; no sprite is chosen here, unlike SetPassivityTextAndImage.
        return advantageText;
    }

    // 设置图片和文本
    public static void SetPassivityTextAndImage(TextMeshProUGUI descriptionLabel, Image passivityImage, string tankName)
    {
        // 目前描述是
        var tankSkillDescribe  = GetTankSkillDescribe(tankName);
        // Both are set in every branch below, including the final else, so no starting value is
        // needed.
        string currentPassivityDescribe;
        int currentPassivityNumber;
        // 通过解锁战车的名称获取到目前战车的等级，然后根据战车等级拿到战车对应被动
        var tankLevel = TankManage.GetTankLevel(tankName);
        // Same thresholds as GetTankLevelSkillDescribe, but the image index and text are picked
        // together from matching positions. Example: tank1 at level 12 reaches the 10 branch,
        // taking passivity3 and passivityImageNumberList[2], which is 5.
        if (tankLevel >= 25)
        {
            // 达到25级和以上的数据
            currentPassivityNumber = tankSkillDescribe.passivityImageNumberList[5];
            currentPassivityDescribe = tankSkillDescribe.passivity6;
        }else if (tankLevel >= 20)
        {
            currentPassivityNumber = tankSkillDescribe.passivityImageNumberList[4];
            currentPassivityDescribe = tankSkillDescribe.passivity5;
        }else if (tankLevel>= 15)
        {
            currentPassivityNumber = tankSkillDescribe.passivityImageNumberList[3];
            currentPassivityDescribe = tankSkillDescribe.passivity4;
        }
        else if (tankLevel >= 10)
        {
            currentPassivityNumber = tankSkillDescribe.passivityImageNumberList[2];
            currentPassivityDescribe = tankSkillDescribe.passivity3;
        }
        else if (tankLevel >= 5)
        {
            currentPassivityNumber = tankSkillDescribe.passivityImageNumberList[1];
            currentPassivityDescribe = tankSkillDescribe.passivity2;
        }
        else
        {
            // Levels below 5, including zero and negatives, use the first passive.
            currentPassivityNumber = tankSkillDescribe.passivityImageNumberList[0];
            currentPassivityDescribe = tankSkillDescribe.passivity1;
        }
        // Label and image are written from the same branch's choices, so text and icon describe
        // the same passive.
        descriptionLabel.text = currentPassivityDescribe;
        // The image number indexes the shared sprite list directly, so tank1 at level 12 shows
        // passivitySpritesList[5]; a number beyond the list's last index throws.
        passivityImage.sprite = passivitySpritesList[currentPassivityNumber];
    }
}
