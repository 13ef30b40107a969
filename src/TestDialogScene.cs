/*
 * Public handlers that open dialogs through DialogManager, each with a different mix of Option
 * flags, attached data or a delegate. Update writes DialogManager.OpeningDialogCount into
 * dialogCountText every frame.
 */
using UnityEngine;
using UnityEngine.UI;
using BridaRa.Dialog;

public class TestDialogScene : MonoBehaviour
{
    public GameObject stringDataDialogPrefab;
    public GameObject objectDataDialogPrefab;

    public Text dialogCountText;

    public void TestOpenDialog()
    {
        DialogManager.OpenDialog(stringDataDialogPrefab);
    }

    /// <summary>
    /// 不带弹出动画的对话框
    /// </summary>
    public void TestOpenDialogWithoutAnim()
    {
        // Option fields left unset keep whatever defaults Option has.
        DialogManager.OpenDialog(stringDataDialogPrefab, new DialogManager.Option() { showPopupAnim = false });
    }

    public void TestOpenDialogWithoutBlackMask()
    {
        DialogManager.OpenDialog(stringDataDialogPrefab, new DialogManager.Option() { hideBlackMask = true });
    }

    public void TestOpenDialogWithoutAnimAndBlackMask()
    {
        DialogManager.OpenDialog(stringDataDialogPrefab, new DialogManager.Option() { showPopupAnim = false, hideBlackMask = true });
    }

    public void TestOpenDialogWithCallback()
    {
        DialogManager.OpenDialog(stringDataDialogPrefab, delegate (DialogBase dialogBase)
        {
            Debug.Log("关闭对话框");
        });
    }

    public void TestOpenDialogCloseWhenTapBlackMask()
    {
        // The field name clickBlackMarkToClose is used as DialogManager defines it.
        DialogManager.OpenDialog(stringDataDialogPrefab, new DialogManager.Option() { clickBlackMarkToClose = true });
    }

    public void TestValueTypeDataDialog()
    {
        // The int is boxed into an object. ValueTypeDataTestDialog reads its data with an (int)
        // unboxing cast, which only accepts a boxed int.
        object intData = 123456;
        DialogManager.OpenDialogWithData(stringDataDialogPrefab, intData);
    }

    public void TestObjectDataDialog()
    {
        // Uses the nested data class, so ObjectDataTestDialog's GetData<ObjectDataTestDialogData>
        // receives it.
        DialogManager.OpenDialogWithData(objectDataDialogPrefab, new ObjectDataTestDialog.ObjectDataTestDialogData() { stringData = "字符串部分", integerData = 123456, floatData = 3.14f});
    }

    public void TestValueTypeDataDialogWithCallback()
    {
        object intData = 123456;
        // The delegate is handed a DialogBase and only logs.
        DialogManager.OpenDialogWithData(stringDataDialogPrefab, intData, delegate(DialogBase dialogBase)
        {
            Debug.Log("关闭对话框");
        });
    }

    public void TestObjectDataDialogWithCallback()
    {
        DialogManager.OpenDialogWithData(objectDataDialogPrefab, new ObjectDataTestDialog.ObjectDataTestDialogData() { stringData = "字符串部分", integerData = 123456, floatData = 3.14f }, delegate (DialogBase dialogBase)
        {
            Debug.Log("关闭对话框");
        });
    }

    void Update()
    {
        if (dialogCountText)
        {
            // Rewritten every frame, whether or not the count changed.
            dialogCountText.text = "当前弹窗数量:" + DialogManager.OpeningDialogCount;
        }
    }
}
