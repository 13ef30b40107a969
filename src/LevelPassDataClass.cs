/*
 * A static pass flag that HomeLevelManage reads to play the pass animation and clears on disable
 * or destroy.
 */
using UnityEngine;

public class LevelPassDataClass
{
    public static bool isPass;
}
