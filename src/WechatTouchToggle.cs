/*
 * Ties two UI toggles to settings: one enables the touch input override component and the other
 * sets GameManager's auto-fire flag. Start copies the current values into both toggles.
 */
using BridaRa;
using TDSTK;
using UnityEngine;
using UnityEngine.UI;

public class WechatTouchToggle : MonoBehaviour
{
    public WechatTouchInputOverride wechatTouchInputOverride;
    public Toggle toggle;
    public Toggle autoShootToggle;

    void Start()
    {
        toggle.isOn = wechatTouchInputOverride.enabled;
        autoShootToggle.isOn = GameManager.EnableAutoFire();
    }

    public void OnToggleChange(bool v)
    {
        Debug.Log("Toggle:" + toggle.isOn);
        // Reads toggle.isOn rather than the passed value.
        wechatTouchInputOverride.enabled = toggle.isOn;
    }

    public void OnAutoShootToggleChange(bool v)
    {
        Debug.Log("AutoShoot Toggle:" + autoShootToggle.isOn);
        GameManager.SetEnableAutoFire(autoShootToggle.isOn);
    }
}
