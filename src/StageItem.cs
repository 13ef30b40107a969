// One stage row of DataAssets/StageDataAsset.
using System;

[Serializable]
public class StageItem
{
    public int stageLevel;
    public StagePlayerData playerData;
}
