/*
 * Opens a one-button message dialog from a prefab under Resources and runs an optional callback
 * when its button is pressed. Show instantiates the prefab and passes a CustomDialogData, which
 * Start reads back to fill the texts.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using BridaRa;
using UnityEngine.Events;
using BridaRa.Dialog;

public class CustomDialog : DialogBase
{
    public Text title;
    public Text content;
    public Button customButton;
    public Text buttonLabel;

    CustomDialogData _dialogData;

    const string ResourcePath = @"Prefabs/CustomDialog";

    public static void Show(string content) => Show(content, default);
    public static void Show(string content, CustomDialogData.CloseCallback onClose) =>
        Show(new CustomDialogData(content, onClose));
    public static void Show(CustomDialogData data) =>
        DialogManager.OpenDialogWithData(Object.Instantiate(Resources.Load<GameObject>(ResourcePath)), data);

    private void Start()
    {
        _dialogData = GetData<CustomDialogData>();

        RefreshUI();

    }

    private void RefreshUI()
    {
        title.text = _dialogData.title;
        content.text = _dialogData.content;
        buttonLabel.text = _dialogData.buttonLabel;
        // Removed again in OnClose before the callback runs, so later clicks do nothing while the
        // dialog closes.
        customButton.onClick.AddListener(OnClose);
    }

    private void OnClose()
    {
        customButton.onClick.RemoveListener(OnClose);
        // Runs before CloseView; Show(content) leaves the callback null, which ?. skips.
        _dialogData.onClose?.Invoke();

        CloseView();
    }
}
