/*
 * Shows the VIP dialog: the player's current level, the perks of a previewed level, badges for
 * neighbouring levels, and three progress bars toward a threshold. RefreshVip works out the
 * unlocked level from saved progress once on Start. RefreshVipUpgrade then redraws everything for
 * _previewVipLevel, which the arrow buttons step between 1 and the top level.
 */
using System.Collections.Generic;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using BridaRa.Dialog;

public class VipView : DialogBase
{
    /// <summary>
    /// Starts at 1 and becomes the unlocked level after RefreshVip; the arrows then move it.
    /// </summary>
    private int _previewVipLevel = 1;
    VipUpgradeData _vipUpgradeData = new VipUpgradeData();
    public Scrollbar dayPro;
    public TextMeshProUGUI dayProText;
    public Scrollbar taskPro;
    public TextMeshProUGUI taskProText;
    public Scrollbar videoPro;
    public TextMeshProUGUI videoProText;
    
    public TextMeshProUGUI currentVipText; // 当前等级文字
    public TextMeshProUGUI bigVipText; // 等级大文字
    public TextMeshProUGUI vipText1;
    public TextMeshProUGUI vipText2;
    public TextMeshProUGUI vipText4;
    public TextMeshProUGUI vipText5;

    public TextMeshProUGUI vipAwardLabel; // 奖励页面V1奖励
    public TextMeshProUGUI addition1;
    public TextMeshProUGUI addition2;
    public TextMeshProUGUI addition3;

    public Color vipUnlock = new Color(1, 1, 1, 1);
    public Color vipNotUnlock = new Color(125 / 255f, 125 / 255f, 125 / 255f, 1);
    GameObject _vipText1Parent;
    GameObject _vipText2Parent;
    GameObject _vipText3Parent;
    GameObject _vipText4Parent;
    GameObject _vipText5Parent;
    /// <summary>
    /// The player's real level, set on the first refresh and used to grey out higher levels.
    /// </summary>
    int _unlockVipLevel;
    private void Start()
    {
        GetTextParent();
        RefreshVip();
    }

    private void GetTextParent()
    {
        _vipText1Parent = vipText1.transform.parent.gameObject;
        _vipText2Parent = vipText2.transform.parent.gameObject;
        // The centre badge is the parent of the current-level text.
        _vipText3Parent = currentVipText.transform.parent.gameObject;
        _vipText4Parent = vipText4.transform.parent.gameObject;
        _vipText5Parent = vipText5.transform.parent.gameObject;
    }
    private void RefreshVip()
    {
        VipUpgradeData vipLocalityData = VipData.GetVipLocalityData();
        _vipUpgradeData = vipLocalityData;
        List<int> vipLoginDays = VipData.loginDays;
        List<int> vipTaskActives = VipData.taskActives;
        List<int>  vipVideoCounts = VipData.videoCounts;
        int unlockVipLevel = 0;
        // Levels unlock in order: the scan stops at the first threshold not met, so a later met
        // threshold does not count. Meeting indexes 0 and 1 but not 2 gives 2, so the level
        // becomes 3.
        for (int i = 0; i < vipLoginDays.Count; i++)
        {
            if (vipLocalityData.loginDay >= vipLoginDays[i] && vipLocalityData.taskActive >= vipTaskActives[i] &&
                vipLocalityData.videoCount >= vipVideoCounts[i])
            {
                unlockVipLevel = i + 1;
            }
            else
            {
                break;
            }
        }

        // RefreshVip is called only from Start, while the field still holds its starting 1, so the
        // sum is 1 plus the thresholds met.
        _previewVipLevel += unlockVipLevel;
        // Only the first refresh records the real level.
        if (_unlockVipLevel == 0)
        {
            _unlockVipLevel = _previewVipLevel;
        }

        RefreshVipUpgrade();
    }

    private void RefreshVipUpgrade()
    {
        int index = _previewVipLevel;
        // At the top level (7 with six thresholds) the big text shows that level and the bars use
        // the last threshold; below it, the big text shows the next level and the bars use index
        // level-1, that next level's threshold.
        if (_previewVipLevel >= VipData.loginDays.Count + 1)
        {
            currentVipText.text = _previewVipLevel.ToString();
            bigVipText.text = "V" + _previewVipLevel;
            index--;

        }
        else
        {
            currentVipText.text = _previewVipLevel.ToString();
            bigVipText.text = "V" + (_previewVipLevel+1);
        }

        vipAwardLabel.text = "V" + _previewVipLevel + "奖励"; // V1奖励

        // Perks grow linearly: at level 3 these show 6%, +25 and 12.
        addition1.text = ((_previewVipLevel - 1)*3).ToString() + "%";
        addition2.text = "+" + (15 + 5 * (_previewVipLevel - 1)); // 收益加速金币
        addition3.text = (10 + (_previewVipLevel - 1)).ToString(); // 探索芯片

        // Badges show the two levels below and above the preview; any outside 1..maxLevel is
        // hidden, so at level 1 only levels 2 and 3 show.
        int vipLevel1 = _previewVipLevel - 2;
        int vipLevel2 = _previewVipLevel - 1;
        int vipLevel4 = _previewVipLevel + 1;
        int vipLevel5 = _previewVipLevel + 2;
        int maxLevel = VipData.loginDays.Count + 1;
        _vipText1Parent.SetActive(vipLevel1 >=1 && vipLevel1 <= maxLevel);
        _vipText2Parent.SetActive(vipLevel2 >= 1 && vipLevel2 <= maxLevel);
        _vipText4Parent.SetActive(vipLevel4 >= 1 && vipLevel4 <= maxLevel);
        _vipText5Parent.SetActive(vipLevel5 >= 1 && vipLevel5<= maxLevel);
        
        vipText1.text = vipLevel1.ToString();
        vipText2.text = vipLevel2.ToString();
        vipText4.text = vipLevel4.ToString();
        vipText5.text = vipLevel5.ToString();
        // Levels at or below the real level are drawn in vipUnlock and higher ones in
        // vipNotUnlock; each badge background gets the same color as its text.
        currentVipText.color = _previewVipLevel <= _unlockVipLevel ? vipUnlock : vipNotUnlock;
        _vipText3Parent.GetComponent<UnityEngine.UI.Image>().color = currentVipText.color;
        
        Color color1 = vipLevel1 <= _unlockVipLevel ? vipUnlock : vipNotUnlock;
        Color color2 = vipLevel2 <= _unlockVipLevel ? vipUnlock : vipNotUnlock;
        Color color4 = vipLevel4 <= _unlockVipLevel ? vipUnlock : vipNotUnlock;
        Color color5 = vipLevel5 <= _unlockVipLevel ? vipUnlock : vipNotUnlock;
        vipText1.color = color1;
        vipText2.color = color2;
        vipText4.color = color4;
        vipText5.color = color5;
        _vipText1Parent.GetComponent<UnityEngine.UI.Image>().color = color1;
        _vipText2Parent.GetComponent<UnityEngine.UI.Image>().color = color2;
        _vipText4Parent.GetComponent<UnityEngine.UI.Image>().color = color4;
        _vipText5Parent.GetComponent<UnityEngine.UI.Image>().color = color5;
        int dayMaxPro = VipData.loginDays[index-1];
        int taskMaxPro = VipData.taskActives[index-1];
        int videoMaxPro = VipData.videoCounts[index-1];
        // Bars compare raw progress with the threshold: 2 login days against 3 gives 0.67 and 2/3;
        // Unity clamps Scrollbar.size to 1 when progress exceeds it.
        dayPro.size = _vipUpgradeData.loginDay * 1.0f / dayMaxPro;
        dayProText.text = _vipUpgradeData.loginDay + "/" + dayMaxPro;

        taskPro.size = _vipUpgradeData.taskActive * 1.0f / taskMaxPro;
        taskProText.text = _vipUpgradeData.taskActive + "/" + taskMaxPro;

        videoPro.size = _vipUpgradeData.videoCount * 1.0f / videoMaxPro;
        videoProText.text = _vipUpgradeData.videoCount + "/" + videoMaxPro;
    }
    public void LeftButtonClick()
    {
        // Level 1 is the lowest preview; further clicks do nothing.
        if (_previewVipLevel == 1)
        {
            return;
        }

        _previewVipLevel--;
        RefreshVipUpgrade();
    }
    public void RightButtonClick()
    {
        // The preview stops at loginDays.Count + 1, the top level.
        if (_previewVipLevel >= VipData.loginDays.Count + 1)
        {
            return;
        }
        _previewVipLevel++;
        RefreshVipUpgrade();
    }
}
