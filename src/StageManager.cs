/*
 * Looks up stage data by level. The StageDataAsset is loaded from Resources on the first lookup
 * and its list is then kept in a static field.
 */
using System.Collections.Generic;
using UnityEngine;

public class StageManager
{
    private static List<StageItem> stageList;

    private static void InitStageList()
    {
        stageList = Resources.Load<StageDataAsset>("DataAssets/StageDataAsset").stageDatas;
		Debug.Log("初始化关卡数据");
    }

    public static StageItem GetStageDataByLevel(int level)
    {
        if (stageList == null)
        {
            InitStageList();
        }
        // Find returns the type's default value when no stage has that level.
        return stageList.Find(item=>item.stageLevel == level);
    }

}
