/*
 * Holds a win flag and the reward entries, which start as an empty list.
 */
using System.Collections.Generic;
using UnityEngine;

public class SettlementData 

{
    public bool isWin;
    public List<AwardViewItemData> awardDataList = new List<AwardViewItemData>();

}
