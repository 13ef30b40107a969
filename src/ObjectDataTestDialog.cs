/*
 * Dialog that, on Start, fetches its attached data as ObjectDataTestDialogData and writes the
 * three fields into dataText, separated by commas. It shows a fallback message when no data comes
 * back.
 */
using UnityEngine;
using UnityEngine.UI;
using BridaRa.Dialog;

/// <summary>
/// 对数据类型的提示对话框
/// </summary>
public class ObjectDataTestDialog : DialogBase
{
    public Text dataText;

    private void Start()
    {
        if (!dataText)
        {
            return;
        }

        // The type requested here must match what the opener passed to OpenDialogWithData.
        var data = GetData<ObjectDataTestDialogData>();
        if (data != null)
        {
            dataText.text = string.Format("{0}, {1}, {2}", data.stringData, data.integerData, data.floatData);
        }
        else
        {
            dataText.text = "数据为空";
        }
    }

    public class ObjectDataTestDialogData
    {
        public string stringData;
        public int integerData;
        public float floatData;
    }
}
