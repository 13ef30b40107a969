/*
 * Passes OnCloseSelf on to the linked chest view, if one is set.
 */
using UnityEngine;

public class BoxAnimCallback : MonoBehaviour
{
    public OpenChestView dialogBase;

    public void OnCloseSelf()
    {
        if (dialogBase)
        {
            dialogBase.OnCloseSelf();
        }
    }
}
