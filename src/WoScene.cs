/*
 * Opens a settlement dialog with fixed data for a lost match carrying coin, diamond and fragment
 * awards; closing it routes through MatchingScene to TestUI.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using BridaRa;
using BridaRa.Dialog;

public class WoScene : MonoBehaviour
{
    public GameObject settlementPrefab;
    
    // Start is called before the first frame update
    void Start()
    {
        //测试胜利逻辑
        SettlementData settlementData = new SettlementData();
        settlementData.isWin = false;
        AwardViewItemData awardData = new AwardViewItemData();
        awardData.amount = 100;
        awardData.type = AwardType.COIN;
        AwardViewItemData awardData2 = new AwardViewItemData();
        awardData2.amount = 50;
        awardData2.type = AwardType.DIAMOND;
        AwardViewItemData awardData3 = new AwardViewItemData();
        awardData3.amount = 1;
        awardData3.type = AwardType.FRAGMENT;
        awardData3.skinId = "tank1";

        settlementData.awardDataList.Add(awardData);
        settlementData.awardDataList.Add(awardData2);
        settlementData.awardDataList.Add(awardData3);

        DialogManager.OpenDialogWithData(settlementPrefab, settlementData, dialogBase =>
        {
            // Set before the load so MatchingScene, once loaded, reads TestUI as its next scene.
            SelfSceneManage.goScene = "TestUI";
            SceneManager.LoadSceneAsync("MatchingScene");
        }, new DialogManager.Option()
        {
            showPopupAnim = true,
            hideBlackMask = false
        });
    }

    public void ReturnButtonClick()
    {
        // Goes straight to TestUI without the matching screen.
        SceneManager.LoadSceneAsync("TestUI");
    }
}
