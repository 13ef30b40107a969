/*
 * While enabled, it handles the debris fly event by sending the given object from its start
 * position to flyTarget's current world position through EffectManager.
 */
using UnityEngine;
using BridaRa;

public class TankFlyEffect : MonoBehaviour
{
    public GameObject flyTarget; //目标旋转杆

    private void OnEnable()
    {
        EventManager.AddListener<Vector3, GameObject>(GameUIEvent.TankDebrisFlyEffect, ShowFlyEffect);
    }

    private void OnDisable()
    {
        EventManager.RemoveListener<Vector3, GameObject>(GameUIEvent.TankDebrisFlyEffect, ShowFlyEffect);
    }


    public void ShowFlyEffect(Vector3 startPos, GameObject instanceGameObject)
    {
        EffectManager.ShowAwardEffectRound(startPos, flyTarget.transform.position, instanceGameObject, -1, 10, null);
    }
}
