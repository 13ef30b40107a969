/*
 * Shows the end-of-level result and its rewards, and pays the rewards out once. Start reads a
 * SettlementData, or a default one, and sets the win or loss art. It records the pass flag, splits
 * the fragment reward into single entries and builds one GetAwardViewItem per entry; on a win it
 * advances the level. AfterPopup pops the items in one by one. A plain claim or a video-tripled
 * claim calls GetAward, which adds coins, diamonds and tank debris, broadcasts a fly effect per
 * item, and closes the view a second later.
 */
using DG.Tweening;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using BridaRa.Dialog;
using TDSTK;

public class SettlementView : DialogBase
{
    public Image lightBg;
    public GameObject winRoot;
    public GameObject loseRoot;
    public Image icon;
    public Sprite winIcon;
    public Sprite loseIcon;
    public Image labelIcon;
    public Sprite labelWinIcon;
    public Sprite labelLoseIcon;
    public Animation labelIconAnimation;
    public GameObject awardRoot1;
    public GameObject awardRoot2;
    public GameObject itemPrefab;
    private List<AwardViewItemData> _dataList = new List<AwardViewItemData>();
    public List<GetAwardViewItem> awardItemList = new List<GetAwardViewItem>();
    public TankUpgradeView tankUpgradeView;
    private bool _isGetAward;

    void Start()
    {
        awardRoot1.SetActive(false);
        awardRoot2.SetActive(false);

        Debug.Log("结算开始");

        // When dialog data is missing, a new SettlementData is used and its own defaults decide
        // win or loss.
        SettlementData settlementData = GetData<SettlementData>();

        if (settlementData == null)
        {
            settlementData = new SettlementData();
        }

        bool isWin = settlementData.isWin;
        LevelPassDataClass.isPass = isWin;

        lightBg.color = isWin ? Color.yellow : Color.gray;
        icon.sprite = isWin ? winIcon : loseIcon;
        labelIcon.sprite = isWin ? labelWinIcon : labelLoseIcon;
        icon.SetNativeSize();
        labelIcon.SetNativeSize();
        winRoot.SetActive(isWin);
        loseRoot.SetActive(!isWin);

        CommonFunction.RemoveAllChildNode(awardRoot1.transform);
        CommonFunction.RemoveAllChildNode(awardRoot2.transform);

        // This is the data's own list, so the changes below also change
        // settlementData.awardDataList.
        _dataList = settlementData.awardDataList;

        AwardViewItemData debriseAwardItem = new AwardViewItemData();
        bool hasDebris = false;
        for (int i = 0; i < _dataList.Count; i++)
        {
            AwardViewItemData dataItem = _dataList[i];

            // Only the first fragment entry is split. Its amount becomes that many amount-1
            // entries, each with a random skin id, appended to the list this loop is walking; they
            // are not split again because hasDebris is already set. Example: [COIN 100, FRAGMENT
            // 2, DIAMOND 0] becomes [COIN 100, FRAGMENT 2, F1, F1] once the zero diamond is
            // dropped.
            if (dataItem.type == AwardType.FRAGMENT && !hasDebris)
            {
                hasDebris = true;
                debriseAwardItem = dataItem;
                for (int d = 0; d < dataItem.amount; d++)
                {
                    string skinId = RandomSkinIdForFragment.GetSkidId();
                    AwardViewItemData awardViewItemData = new AwardViewItemData();
                    awardViewItemData.type = AwardType.FRAGMENT;
                    awardViewItemData.amount = 1;
                    awardViewItemData.skinId = skinId;
                    _dataList.Add(awardViewItemData);
                }
            } else if (dataItem.type == AwardType.DIAMOND && dataItem.amount == 0)
            {
                _dataList.Remove(dataItem);
                // Stepping back revisits the index the removed entry left, so the next item is not
                // skipped.
                i--;
            }
        }

        // With no fragment entry, this removes a fresh object that was never added, so nothing
        // changes. With one, the example above ends as [COIN 100, F1, F1].
        _dataList.Remove(debriseAwardItem);

        bool hasTankDebris = false;

        for (int i = 0; i < _dataList.Count; i++)
        {
            GameObject root = awardRoot1;

            // The first four rewards go under awardRoot1 and the rest under awardRoot2.
            if (i >= 4)
            {
                root = awardRoot2;
            }

            GameObject itemObject = Instantiate(itemPrefab.gameObject, Vector3.zero, this.transform.rotation, root.transform);
            AwardViewItemData dataItem = _dataList[i];

            GetAwardViewItem item = itemObject.GetComponent<GetAwardViewItem>();

            // awardItemList is filled in the same order as _dataList, and GetAward pairs the two
            // by index.
            awardItemList.Add(item);
            item.SetAwardData(dataItem);

            if (dataItem.type == AwardType.FRAGMENT)
            {
                hasTankDebris = true;
            }
        }

        if (hasTankDebris)
        {
            this.ChangePopupCanvas();
        }

        if (isWin)
        {
            this.ChangePopupCanvas();
            GameManager.AddLevel();
        }
    }

    void ChangePopupCanvas()
    {
        PopupManage.PopupShowModel(dialogManager.GetCanvas());
    }

    public void TripleGetClick()
    {
        // The guard stops rewards from being paid twice. The flag is set only once GetAward runs,
        // so a video still in progress does not block the plain claim, and the video's reward is
        // dropped if a claim came first.
        if (_isGetAward)
        {
            return;
        }
        VideoManger.OpenVideo(() => {
            if (!_isGetAward)
            {
                GetAward(true);
            }
        });
    }

    public void CommonGetClick()
    {
        if (_isGetAward)
        {
            return;
        }
        GetAward(false);
    }

    public void GetAward(bool isTriple)
    {
        _isGetAward = true;
        // The multiplier scales only coins and diamonds. A triple claim of COIN 100 pays 300, but
        // each fragment entry still adds one debris.
        int multiple = isTriple ? 3 : 1;

        for (int i = 0; i < _dataList.Count; i++)
        {
            AwardViewItemData dataItem = _dataList[i];
            GetAwardViewItem item = awardItemList[i];
            string eventKey = "";
            // Coins and diamonds fly from the award image; for fragments the source switches to
            // the item's tankDebris object.
            GameObject screenFrom = item.awardImage.gameObject;
            if (dataItem.type == AwardType.COIN)
            {
                eventKey = GameUIEvent.CoinFlyEffect;
                GamePlayerData.AddMoney(dataItem.amount * multiple);
            }
            else if (dataItem.type == AwardType.DIAMOND)
            {
                eventKey = GameUIEvent.DiamondFlyEffect;
                GamePlayerData.AddDiamond(dataItem.amount * multiple);
            }
            else if (dataItem.type == AwardType.FRAGMENT)
            {
                eventKey = GameUIEvent.TankDebrisFlyEffect;

                string skinId = dataItem.skinId;

                TankConfigItem tankConfig = TankConfig.GetTankConfig(skinId);
                string tankKey = tankConfig.tankKey;
                // Debris is counted on the tank's key taken from its config, not on the skin id,
                // and then saved back.
                TankLocalityData tankLocalityData = TankLocalityData.GetLocalityData(tankKey);
                tankLocalityData.debrisAmount++;

                TankLocalityData.SetLocalityData(tankKey, tankLocalityData);
                screenFrom = item.tankDebris.gameObject;
            }
            BridaRa.EventManager.Broadcast(eventKey, item.transform.position, screenFrom);
            
        }

        // The view closes one second after the payout, and _isGetAward keeps further clicks out
        // during that wait.
        StartCoroutine(Timer());
    }

    IEnumerator Timer()
    {
        yield return new WaitForSeconds(1f);
        CloseView();
    }

    public override void AfterPopup()
    {
        labelIconAnimation.Play("SettlementLabel");
        awardRoot1.SetActive(true);
        awardRoot2.SetActive(true);
        float interval = 0.3f;

        if (awardItemList.Count == 0)
        {
            return;
        }

        for (int i = 0; i < awardItemList.Count; i++)
        {
            GetAwardViewItem getAwardViewItem = awardItemList[i];
            // Each item starts at zero scale and grows after 0.3 seconds times its index, so the
            // item at index 3 appears at 0.9 seconds.
            getAwardViewItem.transform.localScale = Vector3.zero;
            StartCoroutine(AwardTimer(getAwardViewItem, interval * i));
        }
    }

    IEnumerator AwardTimer(GetAwardViewItem getAwardViewItem, float delayed)
    {
        yield return new WaitForSeconds(delayed);
        getAwardViewItem.PlayCreateAnim();
    }

    /// <summary>
    /// After the delay, unlocks the first key in this fixed list that the player does not yet have,
    /// saves it, and shows tankUpgradeView for that tank. For example, with tank2 and tank5 already
    /// unlocked, tank6 is chosen.
    /// </summary>
    IEnumerator UnlockTank(float delayed)
    {
        yield return new WaitForSeconds(delayed);
        List<string> unlockList = TankUnlockData.GetTankUnlockData().tankUnlockList;
        List<string> tankKeyList = new List<string>();
        tankKeyList.Add("tank2");
        tankKeyList.Add("tank5");
        tankKeyList.Add("tank6");
        tankKeyList.Add("tank7");
        tankKeyList.Add("tank4");
        tankKeyList.Add("tank12");
        tankKeyList.Add("tank15");
        tankKeyList.Add("tank14");
        tankKeyList.Add("tank11");

        // The count check assumes the unlock list holds only keys from this list. Otherwise
        // tankKeyList could be empty when element 0 is read.
        if (unlockList.Count < tankKeyList.Count)
        {
            foreach (string tankId in unlockList)
            {
                tankKeyList.Remove(tankId);
            }

            string unlockTankKey = tankKeyList[0];
            TankUnlockData tankUnlockData = TankUnlockData.GetTankUnlockData();
            TankUnlockData.AddUnlockTank(tankUnlockData.tankUnlockList, unlockTankKey);
            TankUnlockData.SetTankUnlockData(tankUnlockData);

            tankUpgradeView.gameObject.SetActive(true);
            tankUpgradeView.OnShow(unlockTankKey);
        }
    }
}
