/*
 * Plays background music and two effect clips through the assigned AudioSources, gated by the
 * static UseSound flag, which is persisted in PlayerPrefs as 1 or 0.
 */
using UnityEngine;

public class SoundManager : Singleton<SoundManager>
{
    public AudioSource sourceBGM;
    
    public AudioSource sourceFX;
    public AudioClip clipMove;
    public AudioClip clipClear;

    protected SoundManager()
    {
    }
    
    public static bool UseSound = true;

    void Awake()
    {
        // A default of 1 means sound is on when the key has never been saved.
        UseSound = PlayerPrefs.GetInt(GameConstant.KEY_USE_SOUND, 1) == 1;
    }

    public void ToggleSoundState()
    {
        // Toggling only flips and saves the flag; it does not stop music that is already playing.
        UseSound = !UseSound;
        PlayerPrefs.SetInt(GameConstant.KEY_USE_SOUND, UseSound ? 1 : 0);
    }

    //BGM은 선택된 브금만 재생하도록..
    public void PlayBGM()
    {
        if (!UseSound)
        {
            return;
        }

        if (sourceBGM != null)
        {
            Debug.Log("[AUDIO] PlayBGM");
            sourceBGM.Play();
        }
    }

    public void StopBGM()
    {
        // Not gated by UseSound, so music can still be stopped after sound is turned off.
        if (sourceBGM != null)
        {
            sourceBGM.Stop();
        }
    }

    public void PlayMoveAudio()
    {
        if (!UseSound) 
        {
            return;
        }
        
        sourceFX.PlayOneShot(clipMove);
    }
    
    public void PlayClearAudio()
    {
        if (!UseSound) 
        {
            return;
        }
        
        sourceFX.PlayOneShot(clipClear);
    }
}
