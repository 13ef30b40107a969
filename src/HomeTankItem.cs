/*
 * Fills one home-screen tank card from a config entry and the tank's saved local data: debris
 * progress toward the next upgrade, a quality frame or locked frame, level, a role badge for the
 * main or assistant slots, a fresh skin preview, attack icons and intro text. SetTankItemData must
 * run first, since it stores selfTankName, which the other methods read. SetTankPlayed redoes only
 * the badge. Both end in RefreshIntroduceDataPos, which shifts the intro block while the badge
 * shows.
 */
using UnityEngine;
using DG.Tweening;
using UnityEngine.UI;
using TMPro;
using BridaRa;
using BridaRa.Dialog;

public class HomeTankItem : MonoBehaviour
{
    [Tooltip("进度跟")]
    public GameObject debrisProRoot;
    [Tooltip("进度条")]
    public Scrollbar pro;
    [Tooltip("进度文字")]
    public TextMeshProUGUI proLabel;

    [Tooltip("品质image")]
    public Image traitImage;
    [Tooltip("普通")]
    public Sprite commonSprite;
    [Tooltip("勇者")]
    public Sprite braveSprite;
    [Tooltip("史诗")]
    public Sprite epicSprite;
    [Tooltip("传说")]
    public Sprite legendSprite;
    [Tooltip("未解锁")]
    public Sprite notUnlockSprite;

    [HideInInspector]
    public string selfTankName;

    public GameObject tankBasePrefab;

    public GameObject officerRoot;
    public TextMeshProUGUI officerText;
    public Image officerImage;
    public Sprite officerCombatSprite;
    public Sprite officerAdjutantSprite;
    public TextMeshProUGUI levelLabel;
    public GameObject showPreviewRoot;

    public Image generalAttackImage;
    public Image ultAttackImage;

    public TankIntroduceData tankIntroduceData;

    /// <summary>
    /// 设置坦克相关数据
    /// </summary>
    public void SetTankItemData(TankConfigItem tankConfigItem)
    {
        selfTankName = tankConfigItem.name;
        TankLocalityData tankLocalityData = TankLocalityData.GetLocalityData(tankConfigItem.tankKey);
        int debrisAmount = tankLocalityData.debrisAmount;
        // The upgrade demand comes from the current level. Example: 6 debris with a demand of 10
        // gives a bar size of 0.6 and the label "6/10".
        int demand = TankManage.GetUpgradeDemand(tankLocalityData.level);
        pro.size = (float)debrisAmount / demand;
        proLabel.text = debrisAmount.ToString() + "/" + demand.ToString();
        // A locked tank shows notUnlockSprite whatever its trait. An unmatched trait leaves the
        // sprite already on the image.
        if (tankLocalityData.isUnlock)//是解锁了
        {
            switch (tankConfigItem.tankTrait)//根据品质设置图片
            {
                case TankTrait.Common:
                    traitImage.sprite = commonSprite;
                    break;
                case TankTrait.Brave:
                    traitImage.sprite = braveSprite;
                    break;
                case TankTrait.Epic:
                    traitImage.sprite = epicSprite;
                    break;
                case TankTrait.Legend:
                    traitImage.sprite = legendSprite;
                    break;
                default:
                    break;
            }
        }
        else
        {
            traitImage.sprite = notUnlockSprite;
        }
        levelLabel.text = tankLocalityData.level.ToString();
        TankUnlockData tankUnlockData = TankUnlockData.GetTankUnlockData();
        // The main slot is checked before the assistant slots. SetTankPlayed repeats this same
        // logic, so a change here must be made there too.
        if (selfTankName == tankUnlockData.mainOfficerTankName )
        {
            officerRoot.SetActive (true);
            officerText.text = "出战";
            officerImage.sprite = officerCombatSprite;
        }
        else if (selfTankName == tankUnlockData.leftAssistantOfficerTankName || selfTankName == tankUnlockData.rightAssistantOfficerTankName)
        {
            officerRoot.SetActive(true);
            officerText.text = "副官";
            officerImage.sprite = officerAdjutantSprite;
        }
        else
        {
            officerRoot.SetActive(false);
        }

        // Old preview children are removed before spawning, so repeated calls do not stack models.
        CommonFunction.RemoveAllChildNode(showPreviewRoot.transform);
        TankManage.SpawnSkinPreview(showPreviewRoot, selfTankName, 1f);

        Sprite attackSprite = null;
        // Thresholds are checked from high to low. Example: level 12 gets icon 3, level 7 gets
        // icon 2, and level 4 gets icon 1. SetNativeSize then resizes the image to the sprite.
        if (tankLocalityData.level >= 10)
        {
            attackSprite = tankConfigItem.generalAttackIcon3;
        }
        else if (tankLocalityData.level >= 5)
        {
            attackSprite = tankConfigItem.generalAttackIcon2;
        }
        else
        {
            attackSprite = tankConfigItem.generalAttackIcon1;
        }
        generalAttackImage.sprite = attackSprite;
        generalAttackImage.SetNativeSize();
        // The ult icon is replaced only when the config has one. Otherwise the image keeps its
        // earlier sprite.
        if (tankConfigItem.ultAttackIcon)
        {
            ultAttackImage.sprite = tankConfigItem.ultAttackIcon;
            ultAttackImage.SetNativeSize();
        }

        string shopName = TankConfig.GetTankConfig(selfTankName).shopName;
        // The level text comes from TankManage.GetTankLevel by name, not from the locality level
        // used above.
        tankIntroduceData.SetData( TankManage.GetTankLevel(selfTankName).ToString(), shopName);
        // This must come after the badge state is set, because the shift reads
        // officerRoot.activeSelf.
        RefreshIntroduceDataPos();
        
    }
    public void OnSelfClick()
    {
        // The show event goes out before the dialog opens. The local close callback sends the
        // matching close event.
        EventManager.Broadcast(GameUIEvent.HomeTankShowExplainView);
        // The dialog receives the tank name as its data.
        DialogManager.OpenDialogWithData<string>(tankBasePrefab, selfTankName, OnCloseCallBack, null);
        void OnCloseCallBack(DialogBase dialogBase)
        {
            Debug.Log("回调有啦");
            EventManager.Broadcast(GameUIEvent.HomeTankCloseExplainView);
            return;
        }
        
    }
    /// <summary>
    /// 刷新出战
    /// </summary>
    public void SetTankPlayed()
    {
        // Unlock data is re-read so a slot change refreshes only the badge and intro offset,
        // without rebuilding the preview or icons.
        TankUnlockData tankUnlockData = TankUnlockData.GetTankUnlockData();
        if (selfTankName == tankUnlockData.mainOfficerTankName)
        {
            officerRoot.SetActive(true);
            officerText.text = "出战";
            officerImage.sprite = officerCombatSprite;
        }
        else if (selfTankName == tankUnlockData.leftAssistantOfficerTankName || selfTankName == tankUnlockData.rightAssistantOfficerTankName)
        {
            officerRoot.SetActive(true);
            officerText.text = "副官";
            officerImage.sprite = officerAdjutantSprite;
        }
        else
        {
            officerRoot.SetActive(false);
        }

        RefreshIntroduceDataPos();
    }

    /// <summary>
    /// Stays null until the first refresh records the intro's starting place.
    /// </summary>
    private Vector3? _introducePos;

    void RefreshIntroduceDataPos()
    {
        // The intro's own place, kept from the first call; the badge offset is always taken from
        // it, so repeated refreshes do not move the intro further and a card without the badge
        // puts it back.
        Transform introTransform = tankIntroduceData.gameObject.transform;
        _introducePos ??= introTransform.localPosition;
        introTransform.localPosition = _introducePos.Value;
        //说明要刷新左移
        if (officerRoot.activeSelf )
        {
            Vector3 localPosition = introTransform.localPosition;
            introTransform.localPosition = localPosition + new Vector3(14, 0, 0);
        }
    }
}
