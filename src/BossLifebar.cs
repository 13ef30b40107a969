using JetBrains.Annotations;
using UnityEngine;
using UnityEngine.Serialization;
using UnityEngine.UI;
using TMPro;

public class BossLifebar : MonoBehaviour
{
    //当前剩余血量状态 
    [HideInInspector] public int residueLifeBar;

    // 当前的进度条值
    [HideInInspector] public float currentProgress = 1;
    // 当前血量的百分比
    [Tooltip("外面进度条")]
    public Slider outsideSlider;
    // 周围的image
    public Image outsideImage;

    // 里面的slider
    public Slider interiorSlider;

    // 里面的image
    public Image interiorImage;

    public GameObject interiorSliderGameObject;

    // 格挡的image
    public Sprite greedLifeBar;

    public Sprite orangeLifeBar;

    // 红色的image
    public Sprite redLifeBar;

    // 当前所属的层级
    public TextMeshProUGUI levelLabel;

    // 外面的状态 true表示格挡 false表示橙色
    private bool _outsideGreen = true;

    void Start()
    {
        InitData();
    }

    // 初始化数据
    public void InitData()
    {
        // 外面的和里面的经验条的状态是相同的
        outsideSlider.value = currentProgress;
        outsideImage.sprite = greedLifeBar;
        interiorSlider.value = currentProgress;
        interiorImage.sprite = orangeLifeBar;
    }

    /// <summary>
    /// 刷新进度条 
    /// </summary>
    /// <param name="progress">进度条</param>
    /// <param name="residue">剩余那一层的血条</param>
    public void RefreshProgressBar(float progress, int residue)
    {
        // While the layer stays the same only the outer fill moves; a change of layer swaps the
        // sprites and sets the fill of the new layer.
        if (residueLifeBar == residue)
        {
            // 如果剩余的血条层级是相同的 那么外面的就直接调整即可了
            outsideSlider.value = progress;
        }
        else
        {
            residueLifeBar = residue;
            ChangeHpBarSprite();
            outsideSlider.value = progress;
        }
    }

    // 改变血条的颜色
    private void ChangeHpBarSprite()
    {
        // The label shows how many layers are left, counting the current one.
        levelLabel.text = "X" + residueLifeBar;
        if (residueLifeBar == 1)
        {
            // On the last layer the inner bar is hidden, so no colour shows beneath the red one.
            interiorSliderGameObject.SetActive(false);
            // 将外面的设置为红色的图片即可
            outsideImage.sprite = redLifeBar;
        }
        else
        {
            // The colours alternate per layer, and the inner bar always shows the opposite colour
            // of the next layer.
            _outsideGreen = !_outsideGreen;
            outsideImage.sprite = _outsideGreen ? greedLifeBar : orangeLifeBar;
            interiorImage.sprite = !_outsideGreen ? greedLifeBar : orangeLifeBar;
        }
    }
}
