/*
 * Holds one tank's skill texts: three common attacks, an ultimate, six passives, and one sprite
 * index per passive, in passivity1 to passivity6 order.
 */
using System.Collections.Generic;

/**
 * 战车技能描述对象
 */
public class TankSkillDescribe
{
    public string tankId;
    public string commonAttack1;
    public string commonAttack2;
    public string commonAttack3;
    public string ult;
    public string passivity1;
    public string passivity2;
    public string passivity3;
    public string passivity4;
    public string passivity5;
    public string passivity6;
    // 对应被动的图片数字
    public List<int> passivityImageNumberList;
}
