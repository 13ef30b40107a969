/*
 * Asset holding the stage list that StageManager loads from Resources.
 */
using System.Collections.Generic;
using TDSTK;
using UnityEngine;
public class StageDataAsset : ScriptableObject
{
    public List <StageItem> stageDatas = new List<StageItem>();
}
