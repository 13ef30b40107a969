/*
 * Holds the dialog's texts and close callback; the title and button label keep fixed defaults
 * unless reassigned.
 */
using UnityEngine;

public class CustomDialogData 
{
    public delegate void CloseCallback();

    public string title = "温馨提示";
    public string content;
    public string buttonLabel = "确定";
    public CloseCallback onClose;

    public CustomDialogData(string content, CloseCallback onClose)
    {
        this.content = content;
        this.onClose = onClose;
    }
}
