/*
 * A persistent audio hub with six AudioSources: music, voice, two looping sfx channels and two sfx
 * channels. The first instance to wake survives scene loads and becomes the static instance other
 * classes call, while later copies destroy themselves. Start takes the scene's sound track from
 * SceneSounds and records the saved music volume as the reset value. It then starts looping
 * default music unless auto-play is off. The voice and sfx channels have play, one-shot,
 * start-looping and stop helpers, and each stop also clears the clip. The delayed one-shots run as
 * coroutines on this object.
 */
using UnityEngine;
using System.Collections;

public class AudioPlayer : MonoBehaviour
{
    public AudioSource musicPlayer;//player for playing background music
    public AudioSource voicePlayer;//player for playing voice
    public AudioSource sfxLoopingPlayer;//player for looping sfx
    public AudioSource sfxLoopingPlayer2;//player for looping sfx
    public AudioSource sfxPlayer;//player for sfx
    public AudioSource sfxPlayer2;//player for sfx

    /// <summary>
    /// Stays null if no SceneSounds or sound track exists when Start runs.
    /// </summary>
    private AudioClip defaultMusic;

    /// <summary>
    /// Captured in Start after Awake loads the saved "AudioLevel" (default 1.0), so
    /// ResetMusicVolume returns to the saved level, not to later SetMusicVolume values.
    /// </summary>
    private float primaryMusicVolume = 1f;

    public bool needToAutoPlayMusic = true;

    public static AudioPlayer instance = null;



    void Awake()
    {
        // If an AudioPlayer instance already exists at Awake (a scene loaded again), this object is
        // destroyed and never becomes the shared instance.
        if(instance!=null)
        {
            Destroy(gameObject);
            return;
        }
        instance = this;

        // Keeps this object across scene loads, so the same channels and music keep running after
        // a level change.
        DontDestroyOnLoad(this);

        musicPlayer.volume = PlayerPrefs.GetFloat("AudioLevel", 1.0f);
    }

    void OnDestroy()
    {
        if (instance == this)
        {
            instance = null;
        }
    }

    void Start()
    {
        if (SceneSounds.instance != null && SceneSounds.instance.soundTrack != null)
        {
            defaultMusic = SceneSounds.instance.soundTrack;
        }

		primaryMusicVolume = musicPlayer.volume;
		musicPlayer.loop = true;

        if (needToAutoPlayMusic)
        {
            PlayDefaultMusic();
        }
	}

    /// <summary>
    /// Silences or restores everything through the global listener volume. The two sfx channels
    /// also get their own mute flags, which stay set on those sources independently of the
    /// listener.
    /// </summary>
    public void TurnOnAllSound(bool on)
    {
        if (on)
        {
            UnityEngine.AudioListener.volume = 1;
            sfxPlayer.mute = false;
            sfxPlayer2.mute = false;
        }
        else
        {
            UnityEngine.AudioListener.volume = 0;
            sfxPlayer.mute = true;
            sfxPlayer2.mute = true;
        }
    }


    /// <summary>
    /// Stops and clears sfxPlayer, both loop channels and voice, and resets their loop flags so a
    /// later plain Play call does not repeat. Music and sfxPlayer2 are left untouched.
    /// </summary>
    public void StopAllSounds()
    {
        //sfx
        StopPlayingSfx();
        sfxPlayer.loop = false;
        StopPlayingSfxLoop();
        sfxLoopingPlayer.loop = false;
        StopPlayingSfxLoop2();
        sfxLoopingPlayer2.loop = false;

        //voice
        StopPlayingVoice();
        voicePlayer.loop = false;
    }







    public bool IsPlayingSfxLoop()
    {
        return sfxLoopingPlayer.isPlaying;
    }

    /// <summary>
    /// Uses whatever loop flag the source already has, so the clip repeats only if an earlier
    /// StartPlayingSfxLoop set loop and StopAllSounds has not cleared it.
    /// </summary>
    public void PlaySfxLoop(AudioClip audioClip, float delay = 0)
    {
        sfxLoopingPlayer.clip = audioClip;
        sfxLoopingPlayer.PlayDelayed(delay);
    }

    public void PlayOneShotLoop(AudioClip audioClip, float delay = 0)
    {
        StartCoroutine(PlayOneShotLoopDelayed(audioClip, delay));
    }

    /// <summary>
    /// PlayOneShot layers the clip once on the looping source, independent of that source's
    /// assigned clip and loop flag.
    /// </summary>
    private IEnumerator PlayOneShotLoopDelayed(AudioClip audioClip, float delay = 0)
    {
        yield return new WaitForSeconds(delay);
        sfxLoopingPlayer.PlayOneShot(audioClip);
    }

    public void StartPlayingSfxLoop(AudioClip audioClip, float delay = 0)
    {
        sfxLoopingPlayer.clip = audioClip;
        sfxLoopingPlayer.loop = true;
        sfxLoopingPlayer.PlayDelayed(delay);
    }

    public void StopPlayingSfxLoop()
    {
        sfxLoopingPlayer.Stop();
        sfxLoopingPlayer.clip = null;
    }

    public void SetPitchSfxLoop(float pitch)
    {
        sfxLoopingPlayer.pitch = pitch;
    }

    /// <summary>
    /// Unlike PlaySfxLoop, this also sets loop, so the clip repeats until StopPlayingSfxLoop2 or
    /// StopAllSounds.
    /// </summary>
    public void PlaySfxLoop2(AudioClip audioClip, float delay = 0)
    {
        sfxLoopingPlayer2.clip = audioClip;
        sfxLoopingPlayer2.loop = true;
        sfxLoopingPlayer2.PlayDelayed(delay);
    }

    public void StopPlayingSfxLoop2()
    {
        sfxLoopingPlayer2.Stop();
        sfxLoopingPlayer2.clip = null;
    }


    public bool IsPlayingSfxLoop2()
    {
        return sfxLoopingPlayer2.isPlaying;
    }




    

    public bool IsPlayingSfx()
    {
        return sfxPlayer.isPlaying;
    }

    /// <summary>
    /// Pitch is reset first because a pitched one-shot leaves its random pitch on sfxPlayer.
    /// </summary>
    public void PlaySfx(AudioClip audioClip, float delay = 0)
    {
        SetPitchSfx(1);

        sfxPlayer.clip = audioClip;
        sfxPlayer.PlayDelayed(delay);
    }

    public void PlayOneShot(AudioClip audioClip, float delay = 0)
    {
        StartCoroutine(PlayOneShotDelayed(audioClip, delay));
    }

    public void PlayOneShot(AudioClip audioClip, float delay, float pitch)
    {
        StartCoroutine(PlayOneShotDelayed(audioClip, delay, pitch));
    }

    /// <summary>
    /// A pitch of 0 means none given and plays at 1. Any other value is jittered by ±5%, so pitch 2
    /// gives 1.9 to 2.1. The pitch stays on sfxPlayer afterwards.
    /// </summary>
    private IEnumerator PlayOneShotDelayed(AudioClip audioClip, float delay = 0, float pitch = 0)
    {
      yield return new WaitForSeconds(delay);
        if (pitch == 0)
        {
            SetPitchSfx(1);
        }
        else
        {
            float tmpPitch = Random.Range(pitch * .95f, pitch * 1.05f);
            SetPitchSfx(tmpPitch);
        }
        sfxPlayer.PlayOneShot(audioClip);
    }

    public void StartPlayingSfx(AudioClip audioClip, float delay = 0)
    {
        SetPitchSfx(1);

        sfxPlayer.clip = audioClip;
        sfxPlayer.loop = true;
        sfxPlayer.PlayDelayed(delay);
    }

    public void StopPlayingSfx()
    {
        sfxPlayer.Stop();
        sfxPlayer.clip = null;
    }

    public void SetPitchSfx(float pitch)
    {
        sfxPlayer.pitch = pitch;
    }








    public bool IsPlayingSfx2()
    {
        return sfxPlayer2.isPlaying;
    }

    public void PlaySfx2(AudioClip audioClip, float delay = 0)
    {
        SetPitchSfx2(1);

        sfxPlayer2.clip = audioClip;
        sfxPlayer2.PlayDelayed(delay);
    }

    public void PlayOneShot2(AudioClip audioClip, float delay = 0)
    {
        StartCoroutine(PlayOneShotDelayed2(audioClip, delay));
    }

    public void PlayOneShot2(AudioClip audioClip, float delay, float pitch)
    {
        StartCoroutine(PlayOneShotDelayed2(audioClip, delay, pitch));
    }


    /// <summary>
    /// Same as PlayOneShotDelayed but with ±20% jitter on sfxPlayer2, so pitch 1 gives 0.8 to 1.2.
    /// </summary>
    private IEnumerator PlayOneShotDelayed2(AudioClip audioClip, float delay = 0, float pitch = 0)
    {
        yield return new WaitForSeconds(delay);
        if (pitch == 0)
        {
            SetPitchSfx2(1);
        }
        else
        {
            float tmpPitch = Random.Range(pitch * .8f, pitch * 1.2f);
            SetPitchSfx2(tmpPitch);
        }
        sfxPlayer2.PlayOneShot(audioClip);
    }

    public void StartPlayingSfx2(AudioClip audioClip, float delay = 0)
    {
        SetPitchSfx2(1);

        sfxPlayer2.clip = audioClip;
        sfxPlayer2.loop = true;
        sfxPlayer2.PlayDelayed(delay);
    }

    public void StopPlayingSfx2()
    {
        sfxPlayer2.Stop();
        sfxPlayer2.clip = null;
    }

    public void SetPitchSfx2(float pitch)
    {
        sfxPlayer2.pitch = pitch;
    }






    public bool IsPlayingVoise()
    {
        return voicePlayer.isPlaying;
    }

    /// <summary>
    /// Ignored while a voice clip is playing, so a running line is not cut off.
    /// PlayForcedVoiceOneShot replaces it instead.
    /// </summary>
    public void PlayVoiceOneShot(AudioClip audioClip, float delay = 0)
    {
        if (!voicePlayer.isPlaying)
        {
            voicePlayer.clip = audioClip;
            voicePlayer.PlayDelayed(delay);
        }
    }

    public void PlayForcedVoiceOneShot(AudioClip audioClip, float delay = 0)
    {
        voicePlayer.clip = audioClip;
        voicePlayer.PlayDelayed(delay);
    }

    public void StopPlayingVoice()
    {
        voicePlayer.Stop();
        voicePlayer.clip = null;
    }

    public void TurnOnBackgroundMusic(bool on)
    {
        musicPlayer.mute = !on;
    }


    /// <summary>
    /// Start set musicPlayer.loop to true, so custom music repeats as well.
    /// </summary>
    public void PlayCustomMusic(AudioClip audioClip)
    {
        musicPlayer.clip = audioClip;
        musicPlayer.Play();
    }

	public void PlayDefaultMusic()
	{
		musicPlayer.clip = defaultMusic;
		musicPlayer.Play();
	}

    /// <summary>
    /// Not saved to PlayerPrefs, and it does not change the value ResetMusicVolume restores.
    /// </summary>
    public void SetMusicVolume(float newVolume)
    {
        musicPlayer.volume = newVolume;
    }

    public float GetMusicVolume()
    {
        return musicPlayer.volume;
    }

    public void ResetMusicVolume()
	{
		musicPlayer.volume = primaryMusicVolume;
	}
}
