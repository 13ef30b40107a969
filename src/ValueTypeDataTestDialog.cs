/*
 * Dialog that, on Start, reads its attached data as an object and shows it as an integer in
 * dataText, or shows fallback text when the data is null.
 */
using UnityEngine;
using UnityEngine.UI;
using BridaRa.Dialog;

/// <summary>
/// 对数据类型的提示对话框
/// </summary>
public class ValueTypeDataTestDialog : DialogBase
{
    public Text dataText;

    private void Start()
    {
        if (!dataText)
        {
            return;
        }

        var data = GetData<object>();
        if (data != null)
        {
            // This unboxing cast throws InvalidCastException for anything other than a boxed int,
            // such as a long or a string.
            int intData = (int)data;
            dataText.text = intData.ToString();
        }
        else
        {
            dataText.text = "空数据";
        }
    }
}
