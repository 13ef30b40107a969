/*
 * Draws one reward row: the amount, plus either an icon for coins and diamonds or a tank preview
 * with a fragment icon for fragments. It also plays the row's appear animation on request.
 */
using UnityEngine;
using TMPro;
using UnityEngine.UI;
using BridaRa;

public class GetAwardViewItem : MonoBehaviour
{
    public TextMeshProUGUI awardAmountLabel;

    public Image awardImage;
    public Sprite money;
    public Sprite diamond;
    public Sprite debris;


    public GameObject commonRoot;
    public GameObject tankRoot;

    public GameObject previewRoot;
    public GameObject tankDebris;


    public Animation selfAnim;

    public void SetAwardData(AwardViewItemData awardViewItemData)
    {
        // The tank part hidden and the icon area shown first, so only fragment rows show the tank
        // part, also on a reused row.
        tankRoot.SetActive(false);
        tankDebris.SetActive(false);
        commonRoot.SetActive(true);

        AwardType awardType = awardViewItemData.type;
        int amount = awardViewItemData.amount;

        awardAmountLabel.text = amount.ToString();

        switch (awardType)
        {
            case AwardType.COIN:
                awardImage.sprite = money;
                // Coin and diamond icons are scaled to 1.5, while fragments keep whatever scale
                // the icon already had.
                awardImage.gameObject.transform.localScale = new Vector3(1.5f, 1.5f, 1);

                break;
            case AwardType.DIAMOND:
                awardImage.sprite = diamond;
                awardImage.gameObject.transform.localScale = new Vector3(1.5f, 1.5f, 1);

                break;
            case AwardType.FRAGMENT:
                awardImage.sprite = debris;
                Debug.Log("获取坦克碎片名字:" + awardViewItemData.skinId);
                MakePreview(awardViewItemData.skinId);
                // The regular icon area is turned off for fragments.
                commonRoot.SetActive(false);
                tankRoot.SetActive(true);
                tankDebris.SetActive(true);
                break;
        }
      
        // Resizes the icon's rect to the sprite's native size, and the scale set above still
        // applies on top of it.
        awardImage.SetNativeSize();

    }
    
    void MakePreview(string tankName)
    {
        // Clears any earlier preview before spawning the one for this tank.
        CommonFunction.RemoveAllChildNode(previewRoot.transform);

        TankManage.SpawnSkinPreview(previewRoot,tankName);
    }

    public void PlayCreateAnim()
    {
        // Plays the Animation component's default clip.
        selfAnim.Play();
    }


}
