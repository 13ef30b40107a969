/*
 * Shows a list of rewards passed as dialog data and grants them when the player confirms. Start
 * builds one row per entry with the container hidden, and AfterPopup shows it and plays each row's
 * appear animation in turn. OnGetAwardClick credits each entry, sends a fly effect from its row
 * and closes. When a fragment is present, the view changes the popup canvas and hides the home
 * tank show on open, then broadcasts to show it again on claim.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using BridaRa;
using UnityEngine.Events;
using BridaRa.Dialog;

public class GetAwardView : DialogBase
{
    public GameObject itemRoot;
    public GameObject itemPrefab;

    public List<GetAwardViewItem> awardItemList = new List<GetAwardViewItem>();

    private List<AwardViewItemData> _dataList = new List<AwardViewItemData>();

    private bool _isTankDebris;

    //------- 领取奖励按钮 -------
    public void OnGetAwardClick()
    {
        for (int i = 0; i < _dataList.Count; i++)
        {
            AwardViewItemData item = _dataList[i];
            // Row i belongs to entry i because Start adds the rows in data order.
            GetAwardViewItem awardViewItem = awardItemList[i];

            //获取对应的动画
            string key = "";

            GameObject itemObject = awardViewItem.awardImage.gameObject;
            switch (item.type)
            {
                case AwardType.COIN:
                    key = GameUIEvent.CoinFlyEffect;
                    GamePlayerData.AddMoney(item.amount);
                    break;
                case AwardType.DIAMOND:
                    key = GameUIEvent.DiamondFlyEffect;
                    GamePlayerData.AddDiamond(item.amount);
                    break;
                case AwardType.FRAGMENT:
                    key = GameUIEvent.TankDebrisFlyEffect;

                    // skinId is a config key, while fragments are stored under the config's
                    // tankKey.
                    string tankName = TankConfig.GetTankConfig(item.skinId).tankKey;

                    TankLocalityData tankLocalityData = TankLocalityData.GetLocalityData(tankName);

                    // Adds the entry's amount, the number its row shows.
                    tankLocalityData.debrisAmount += item.amount;

                    TankLocalityData.SetLocalityData(tankName, tankLocalityData);

                    // Fragments fly from the fragment icon instead of the award image.
                    itemObject = awardViewItem.tankDebris.gameObject;

                    break;

            }
            EventManager.Broadcast<Vector3, GameObject>(key, awardViewItem.transform.position, itemObject);
        }

        if (_isTankDebris)
        {
            EventManager.Broadcast(GameUIEvent.OpenHomeTankShow);
        }

        CloseView();
    }

    void Start()
    {
        CommonFunction.RemoveAllChildNode(itemRoot.transform);

        _dataList = GetData<List<AwardViewItemData>>();

        bool isTankDebris = false;

        // Hidden until AfterPopup, which first scales the rows to zero so they appear through
        // their animation.
        itemRoot.SetActive(false);

        for (int i = 0; i < _dataList.Count; i++)
        {
            GameObject item = GameObject.Instantiate(itemPrefab.gameObject, Vector3.zero,
                transform.rotation, itemRoot.transform);

            AwardViewItemData data = _dataList[i];


            GetAwardViewItem awardViewItem = item.GetComponent<GetAwardViewItem>();

            awardItemList.Add(awardViewItem);

            awardViewItem.SetAwardData(data);

            if (data.type == AwardType.FRAGMENT)
            {
                isTankDebris = true;
            }

        }
        _isTankDebris = isTankDebris;

        // Broadcast only for fragment rewards and paired with OpenHomeTankShow in OnGetAwardClick.
        if (isTankDebris)
        {
            ChangePopupCanvas();
            EventManager.Broadcast(GameUIEvent.CloseHomeTankShow);
        }

    }

    void ChangePopupCanvas()

    {
        PopupManage.PopupShowModel(dialogManager.GetCanvas());

    }

    public override void AfterPopup()
    {

        itemRoot.SetActive(true);
        float time = 0.3f;

        for(int i = 0;i < awardItemList.Count; i++)
        {
            GetAwardViewItem item = awardItemList[i];

            item.transform.localScale = Vector3.zero;

            // Each row waits 0.3 s longer than the one before, so row 0 starts at once and row 2
            // after 0.6 s.
            StartCoroutine(Timer(item,time * i));
        }


    }

    IEnumerator Timer(GetAwardViewItem getAwardViewItem,float delayed)
    {
        yield return new WaitForSeconds(delayed);

        getAwardViewItem.PlayCreateAnim();

    }




}
