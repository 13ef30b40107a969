/*
 * Plays the chip fragment fly effect toward flyTarget. While enabled, it listens for
 * ChipDebrisFlyEffect and forwards each start position and object to EffectManager.
 */
using TMPro;
using UnityEngine;
using BridaRa;

public class ChipFlyEffect : MonoBehaviour
{
    public GameObject flyTarget;
    
    
    private void OnEnable()
    {
        EventManager.AddListener<Vector3, GameObject>(GameUIEvent.ChipDebrisFlyEffect, ShowFlyEffect);
    }
    
    private void OnDisable()
    {
        // The listener is removed on disable, so only active instances respond.
        EventManager.RemoveListener<Vector3, GameObject>(GameUIEvent.ChipDebrisFlyEffect, ShowFlyEffect);
    }
    
    public void ShowFlyEffect(Vector3 startPos, GameObject instanceGameObject)
    {
        EffectManager.ShowAwardEffectRound(startPos, flyTarget.transform.position,instanceGameObject);
    }

}
