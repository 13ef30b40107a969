/*
 * Picks a skin id by a weighted random draw over id and weight pairs. The list is loaded from the
 * Resources asset ChestSkinDebrisConfig into a static field, and later calls reuse it.
 */
using System;
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using UnityEngine;

[Serializable]
public class ChestSkinDebrisConfigItm
{
    public string skinId = null;

    public int weight = 0;
}

[CreateAssetMenu(fileName = "ChestSkinDebrisConfig", menuName = "皮肤宝箱碎片配置")]
public class RandomSkinIdForFragment : ScriptableObject
{
    public List<ChestSkinDebrisConfigItm> itemList = new List<ChestSkinDebrisConfigItm>();

    public static bool isInit = false;

    public static List<ChestSkinDebrisConfigItm> staticItemList = new List<ChestSkinDebrisConfigItm>();

    public static string GetSkidId()
    {
        // The asset is loaded only on the first call, since isInit is set then.
        if (!RandomSkinIdForFragment.isInit)
        {
            RandomSkinIdForFragment.isInit = true;
            RandomSkinIdForFragment.staticItemList = Resources.Load<RandomSkinIdForFragment>("ChestSkinDebrisConfig").itemList;
        }
        int totlWeight = 0;
        for (int i = 0; i < RandomSkinIdForFragment.staticItemList.Count; i++)
        {
            ChestSkinDebrisConfigItm chestSkinDebrisConfigItm = RandomSkinIdForFragment.staticItemList[i];
            totlWeight = totlWeight + chestSkinDebrisConfigItm.weight;
        }
        // The index stays 0 when the weights sum to zero, so the first entry's id is returned.
        int index = 0;
        if (totlWeight != 0)
        {
            // Draws a point in [0, total] and walks the list, subtracting weights until the point
            // falls within one. For example, with weights 2, 3, 5 and point 6.5, the point becomes
            // 4.5 and then 1.5, which is within 5, so index 2 is chosen.
            float randomNumber = UnityEngine.Random.Range(0f, 1f) * totlWeight;
            for (int i = 0; i < RandomSkinIdForFragment.staticItemList.Count; i++)
            {
                ChestSkinDebrisConfigItm chestSkinDebrisConfigItm = RandomSkinIdForFragment.staticItemList[i];
                if (randomNumber > chestSkinDebrisConfigItm.weight)
                {
                    randomNumber -= chestSkinDebrisConfigItm.weight;
                }
                else
                {
                    index = i;
                    break;
                }
            }
        }
        return RandomSkinIdForFragment.staticItemList[index].skinId;
    }
}
