/*
 * Plays looping background music and click sounds on one AudioSource in response to global UI
 * events, gated by a sound-on flag read from settings saved under dataKey. Enabling subscribes the
 * three handlers, reloads the setting and starts the home music; disabling unsubscribes them. The
 * stop and recover events each reload the setting first, so a change saved elsewhere takes effect
 * on the next event.
 */
using UnityEngine;
using BridaRa;

public class Bgm : MonoBehaviour
{
    public AudioSource sound;
    public bool openSound = true;
    public AudioClip click;
    public AudioClip bgMusic;
    [HideInInspector]
    public string dataKey = "SoundSetData";

    private void OnEnable()
    {
        //绑定方法
        EventManager.AddListener(GameUIEvent.PlayClickMusic, PlayClickMusic);
        EventManager.AddListener(GameUIEvent.StopMusic, StopMusic);
        EventManager.AddListener(GameUIEvent.RecoverMusic, RecoverMusic);
       
       RefreshSoundSet();
       PlayHomeBgMusic();
    }
    
    private void OnDisable()
    {
        //解绑方法
        EventManager.RemoveListener(GameUIEvent.PlayClickMusic, PlayClickMusic);
        EventManager.RemoveListener(GameUIEvent.StopMusic, StopMusic);
        EventManager.RemoveListener(GameUIEvent.RecoverMusic, RecoverMusic);
    }

    private void RefreshSoundSet()
    {
        //音效设置
        SetView.SoundSetData soundSetData = ES3.Load(dataKey, new SetView.SoundSetData());
        openSound = soundSetData.openSound;
    }

    private void PlayClickMusic()
    {
        if (openSound)
        {
            // PlayOneShot layers the click over the looping clip without replacing it.
            sound.PlayOneShot(click);
        }
    }
    
    private void PlayHomeBgMusic()
    {
        // Skipping when already playing keeps re-enables and recover events from restarting the
        // track.
        if (!sound.isPlaying)
        {
            if (openSound)
            {
                sound.clip = bgMusic;
                sound.loop = true;
                sound.Play();
            }
        }
    }
    
    private void StopMusic()
    {
        RefreshSoundSet();
        // Stops whatever the flag says; only the restart path checks it.
        sound.Stop();
    }
    
    private void RecoverMusic()
    {
        RefreshSoundSet();
        PlayHomeBgMusic();
    }
}
