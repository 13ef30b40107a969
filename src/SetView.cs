/*
 * Shows and toggles the sound and shake settings, which are stored with Easy Save under dataKey as
 * a SoundSetData. It also opens the user agreement, privacy policy and privacy settings windows
 * through the ByteDance Union SDK. Each toggle handler reloads the saved settings, flips one flag,
 * updates its sprite and saves again, so the stored value rather than any field holds the state.
 * OnEnable redraws both sprites from storage.
 */
using UnityEngine;
using BridaRa.Dialog;
using ByteDance.Union;
using UnityEngine.UI;
using ByteDance.Union.LGSDKDevKit;
using ByteDance.Union.PersonalPrivacySetting;

public class SetView : DialogBase
{
    [HideInInspector]
    public string dataKey = "SoundSetData";
    public class SoundSetData
    {
        public bool openSound = true;
        public bool openShake = true;
    }
    public Image soundImage;
    public Image shakeImage;
    public Sprite openSprite;
    public Sprite closeSprite;

    private void OnEnable()
    {
        RefreshUi();
    }

    void RefreshUi()
    {
        // When nothing has been saved yet the defaults apply, so both toggles show as on.
        SoundSetData soundSetData = ES3.Load<SoundSetData>(dataKey, new SoundSetData());

        soundImage.sprite = soundSetData.openSound ? openSprite : closeSprite;
        shakeImage.sprite = soundSetData.openShake ? openSprite : closeSprite;
    }

    public void OnChangeSoundClick()
    {
        SoundSetData soundSetData = ES3.Load<SoundSetData>(dataKey, new SoundSetData());
        bool originOpenSound = soundSetData.openSound;
        soundImage.sprite = originOpenSound ? closeSprite : openSprite;
        soundSetData.openSound = !originOpenSound;
        ES3.Save(dataKey, soundSetData);
        // Turning sound on resumes the music and then plays the click; turning it off stops the
        // music and plays no click.
        if (!originOpenSound)
        {
            BridaRa.EventManager.Broadcast(GameUIEvent.RecoverMusic);
            BridaRa.EventManager.Broadcast(GameUIEvent.PlayClickMusic);
        } else
        {
            BridaRa.EventManager.Broadcast(GameUIEvent.StopMusic);
        }
    }

    public void OnChangeShakeClick()
    {
        // Unlike the sound toggle, this one plays the click every time, before the setting
        // changes.
        BridaRa.EventManager.Broadcast(GameUIEvent.PlayClickMusic);
        SoundSetData soundSetData = ES3.Load<SoundSetData>(dataKey, new SoundSetData());
        bool originOpenShake = soundSetData.openShake;
        shakeImage.sprite = originOpenShake ? closeSprite : openSprite;
        soundSetData.openShake = !originOpenShake;
        ES3.Save(dataKey, soundSetData);
    }

    public void OpenUserProtocol()
    {
        DevKitBaseService.OpenUserProtocol();
    }

    public void OpenPrivacyProtocol()
    {
        DevKitBaseService.OpenPrivacyProtocol();
    }

    public void OpenPrivacySettingWindow()
    {
        Singeton<LGPersonalPrivacySettingService>.Instance.OpenPersonalPrivacySettingsWindow();
    }
}
