/*
 * Plays the chest-opening animation once the dialog's popup has finished. AfterPopup reads the
 * ChestAwardsConfig passed as dialog data. A config with a 3D model gets that model spawned and
 * its openBox clip played; a config without one falls back to the default box and its Animator.
 */
using UnityEngine;
using BridaRa.Dialog;
using DG.Tweening;
using UnityEngine.UI;

public class OpenChestView : DialogBase
{
    public Image boxImage;
    public Animator defaultAnimator;
    public GameObject defaultBoxGameObject;
    public GameObject boxModelRoot;

    private void Start()
    {
    
    }

    public override void AfterPopup()
    {
        UpdateChestSprite();
    }

    void UpdateChestSprite()
    {
        ChestAwardsConfig chestAwardsConfig = GetData<ChestAwardsConfig>();
        boxImage.sprite = chestAwardsConfig.boxSprite;
        boxImage.SetNativeSize();

        // 加载宝箱模型
        CommonFunction.RemoveAllChildNode(boxModelRoot.transform);
        GameObject boxModel = chestAwardsConfig.boxModel;

        if (boxModel)
        {
            PopupManage.PopupShowModel(dialogManager.GetCanvas());
            BridaRa.EventManager.Broadcast(GameUIEvent.CloseHomeTankShow);
            defaultBoxGameObject.SetActive(false);
            GameObject newBox = Instantiate(boxModel, Vector3.zero, this.transform.rotation, boxModelRoot.transform);
            newBox.transform.localPosition = Vector3.zero;
            newBox.transform.localEulerAngles = Vector3.zero;
            Animation animation = newBox.GetComponent<Animation>();
            // The model prefab must carry a BoxAnimCallback component, which receives this dialog
            // as its dialogBase.
            newBox.GetComponent<BoxAnimCallback>().dialogBase = this;

            if (animation)
            {
                animation.Play("openBox");
            }
        } else
        {
            defaultBoxGameObject.SetActive(true);
            // Enabling the Animator at this point ties the start of the default animation to the
            // end of the popup.
            defaultAnimator.enabled = true;
        }

    }

    public void OnCloseSelf()
    {
        CloseView();
    }
}
