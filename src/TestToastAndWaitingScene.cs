/*
 * Handlers that call Toast and Waiting from BridaRa with different arguments. ShowWaiting shows
 * the waiting indicator and hides it two seconds later through a coroutine on this component.
 */
using UnityEngine;
using System.Collections;
using BridaRa;

public class TestToastAndWaitingScene : MonoBehaviour
{
    public void ShowToastShortMessage()
    {
        Toast.Show("这是短信息");
    }

    public void ShowToastLongMessage()
    {
        Toast.Show("这是长信息, 这是长信息, 这是长信息, \n这是长信息, 这是长信息, 这是长信息");
    }

    public void ShowToastShortMessageWithoutFade()
    {
        Toast.Show("没有淡入淡出的信息", 2, 0);
    }

    public void ShowToastShortMessageNoAutoHide()
    {
        Toast.Show("消息不会自动隐藏", 0, 0.2f);
    }

    public void ShowToastWithCallback()
    {
        Toast.Show("显示消息后回调", delegate() 
        {
            Debug.Log("触发了Toast回调");
        });
    }

    public void HideToastWithFade()
    {
        Toast.Hide(0.2f);
    }

    public void HideToastWithoutFade()
    {
        Toast.Hide(0);
    }

    public void ShowWaiting()
    {
        Waiting.Show();
        // WaitForSeconds uses scaled time, and deactivating this object stops the coroutine, in
        // which case Hide is never called.
        StartCoroutine(DelayHideWaitingCoroutine(2));
    }

    IEnumerator DelayHideWaitingCoroutine(float delay)
    {
        yield return new WaitForSeconds(delay);
        Waiting.Hide();
    }
}
