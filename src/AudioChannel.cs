/*
 * Wraps one AudioSource on its own GameObject, passing each property through to that source and
 * raising events on play, stop and mute, and when a seek lands at or past the clip's end. Init
 * must run before anything else: it finds or adds the AudioSource and subscribes SetMute to the
 * owning manager's music or SFX mute event, so the manager's mute toggles reach every channel of
 * that category. Die, which OnDestroy also calls, removes that subscription again.
 */
using UnityEngine;

public class AudioChannel : MonoBehaviour
{
    public delegate void OnPlayDelegate();
    public delegate void OnStopDelegate();
    public delegate void OnMuteDelegate();
    public delegate void OnFinishDelegate();
    public AudioManager audioController;
    public AudioSource source;

    [SerializeField]
    public bool mute
    {
        get
        {
            return source.mute;
        }
        // Every assignment raises OnMute, even one that leaves the value unchanged, such as Init's
        // self-assignment.
        set
        {
            source.mute = value;

            if (OnMute != null)
            {
                OnMute();
            }
        }
    }
    public event OnMuteDelegate OnMute;

    [SerializeField]
    public bool loop
    {
        get
        {
            return source.loop;
        }
        set
        {
            source.loop = value;
        }
    }

    [SerializeField]
    public bool bypassEffects
    {
        get
        {
            return source.bypassEffects;
        }
        set
        {
            source.bypassEffects = value;
        }
    }

    [SerializeField]
    public float volume
    {
        get
        {
            return source.volume;
        }
        set
        {
            source.volume = value;
        }
    }

    [SerializeField]
    public float pitch
    {
        get
        {
            return source.pitch;
        }
        set
        {
            source.pitch = value;
        }
    }

    [SerializeField]
    public float time
    {
        get
        {
            return source.time;
        }
        set
        {
            source.time = value;

            // OnFinish is raised only here, when a seek leaves the source time at or beyond the
            // clip length. It is not raised when playback reaches the end on its own.
            if (source.time >= length && OnFinish != null)
            {
                OnFinish();
            }
        }
    }

    [SerializeField]
    public float length
    {
        get
        {
            // Expects a clip to be assigned, because the time setter reads this on every seek.
            return source.clip.length;
        }
    }

    [SerializeField]
    public float pan
    {
        get
        {
            return source.panStereo;
        }
        set
        {
            source.panStereo = value;
        }
    }

    [SerializeField]
    public bool isPlaying
    {
        get
        {
            return source.isPlaying;
        }
    }

    [SerializeField]
    public AudioClip clip
    {
        get
        {
            return source.clip;
        }
        set
        {
            source.clip = value;
        }
    }

    public event OnPlayDelegate OnPlay;

    public event OnStopDelegate OnStop;
    public event OnFinishDelegate OnFinish;

    public void Init(AudioManager myAudioController, AudioManager.Type type)
    {
        audioController = myAudioController;
        // A channel built by AudioManager gets its AudioSource added here, since CreateNewChannel
        // adds only this component.
        source = GetComponent<AudioSource>();

        if (source == null)
        {
            source = gameObject.AddComponent<AudioSource>();
        }

        // Writes each property back through its setter. For mute this also raises OnMute before
        // any handler is likely to be attached.
        mute = mute;
        loop = loop;
        volume = volume;
        pitch = pitch;

        // Copies the manager's current mute flag for this category, so a channel created while
        // music is muted starts out muted.
        mute = type == AudioManager.Type.Music ? audioController.muteMusic : audioController.muteSFX;
        if (type == AudioManager.Type.Music) audioController.OnMuteMusicChanged += SetMute; else audioController.OnMuteSFXChanged += SetMute;
    }

    public void Play()
    {
        GetComponent<AudioSource>().Play();

        if (OnPlay != null)
        {
            OnPlay();
        }
    }

    public void Pause()
    {
        GetComponent<AudioSource>().Pause();
    }

    public void Stop()
    {
        GetComponent<AudioSource>().Stop();

        if (OnStop != null)
        {
            OnStop();
        }
    }

    public void TogglePlay()
    {
        // Stop rewinds and raises OnStop, while TogglePause below uses Pause, which keeps the
        // playback position for the next Play.
        if (isPlaying)
        {
            Stop();
        }
        else
        {
            Play();
        }
    }

    public void TogglePause()
    {
        if (isPlaying)
        {
            Pause();
        }
        else
        {
            Play();
        }
    }

    public void ToggleMute()
    {
        SetMute(!mute);
    }

    public void SetMute(bool myMute)
    {
        mute = myMute;
    }

    public void Die()
    {
        // Unsubscribes from both events because the channel was attached to only one of them, and
        // removing a handler that was never added does nothing.
        audioController.OnMuteMusicChanged -= SetMute;
        audioController.OnMuteSFXChanged -= SetMute;
    }

    
    void OnDestroy()
    {
        Die();
    }
}
