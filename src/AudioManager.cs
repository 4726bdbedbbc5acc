/*
 * Keeps two pools of AudioChannel children, one for music and one for SFX. A play request reuses
 * any channel that is not playing and creates a new one only when every channel in the pool is
 * busy. The effective volume of a category is a base volume times a settable factor. Mute flags
 * set every channel's volume in the pool and notify channels through the events they subscribe to
 * in AudioChannel.Init. Update counts down a music fade, scaling music volume linearly toward zero
 * and then destroying all music channels. Awake keeps the manager alive across scene loads.
 */
using UnityEngine;
using System.Collections.Generic;

public class AudioManager : Singleton<AudioManager>
{
    // const
    private const float SFXDuckTime = 0.1f;
    /// <summary>
    /// The fade scales volume by the remaining time over this value, so halfway through (0.75 s
    /// left) music plays at half its set level.
    /// </summary>
    private const float MusicFadeTime = 1.5f;

    public List<AudioChannel> channelMusicList = new List<AudioChannel>();
    public List<AudioChannel> channelSFXList = new List<AudioChannel>();

    [SerializeField]
    private bool _muteMusic;

    // private
    static float baseVolumeSFX = 1f;
    /// <summary>
    /// Music plays at a tenth of its factor. A factor of 1 gives channel volume 0.1, and 0.5 gives
    /// 0.05.
    /// </summary>
    static float baseVolumeMusic = 0.1f;
    float currentVolumeSFX = 1f;
    float currentVolumeMusic = 1f;
    float currentSFXDuckTime;
    float currentMusicFadeTime;
    bool _muteSFX;
    AudioSource tmpAudioSource;
    AudioChannel tmpAudioChannel;

    public enum Type
    {
        Music,
        SFX
    }

    public bool muteMusic
    {
        get
        {
            return _muteMusic;
        }

        set
        {
            _muteMusic = value;
            // Muting writes 0 to every music channel's volume, and unmuting writes VolumeMusic
            // back at full level, even part-way through a fade.
            UpdateVolume(Type.Music, muteMusic ? 0f : VolumeMusic);

            if (OnMuteMusicChanged != null)
            {
                OnMuteMusicChanged(_muteMusic);
            }
        }
    }

    public bool muteSFX
    {
        get
        {
            return _muteSFX;
        }

        set
        {
            _muteSFX = value;
            UpdateVolume(Type.SFX, muteSFX ? 0f : VolumeSFX);

            if (OnMuteSFXChanged != null)
            {      
                OnMuteSFXChanged(_muteSFX);
            }
        }
    }

    bool InDuck
    {
        get { return currentSFXDuckTime > 0; }
    }

    bool InFade
    {
        get { return currentMusicFadeTime > 0; }
    }

    float VolumeSFX
    {
        get { return baseVolumeSFX * currentVolumeSFX; }
    }

    float VolumeMusic
    {
        get { return baseVolumeMusic * currentVolumeMusic; }
    }
    
    public event System.Action<bool> OnMuteMusicChanged;
    public event System.Action<bool> OnMuteSFXChanged;
    public event System.Action OnMusicFadeEnded;

    void Awake()
    {
        DontDestroyOnLoad(this);
    }

    void Update()
    {
        // Duck
        if(InDuck)
        {
            currentSFXDuckTime -= Time.deltaTime;
        }

        // Fade
        if(InFade)
        {
            currentMusicFadeTime -= Time.deltaTime;

			// Once the timer reaches zero, InFade turns false, so this branch runs once per fade.
			if (currentMusicFadeTime <= 0)
            {
                StopMusic();

				if (OnMusicFadeEnded != null)
                {
                    OnMusicFadeEnded();
                }
            }
            else
            {
                // Example: baseVolumeMusic 0.1, factor 1, and 0.3 s left: ratio 0.2 gives volume
                // 0.02.
                float ratio = currentMusicFadeTime / MusicFadeTime;
                float newVolume = baseVolumeMusic * currentVolumeMusic * ratio;

                UpdateVolume(Type.Music, newVolume);
            }
        }
    }

    public void DuckSFX()
    {
        currentSFXDuckTime = SFXDuckTime;
    }

    public void ToggleMusicMute()
    {
        muteMusic = !muteMusic;
    }

    public void ToggleSFXMute()
    {
        muteSFX = !muteSFX;
    }
    
    /// <summary>
    /// Returns the channel used so the caller can later pass it to StopSound or KillSound.
    /// </summary>
    public AudioChannel PlaySound(AudioClip newClip, Type type, bool isMute, bool loop, float volume)
    {
        AudioChannel audioSource = FindFreeChannel(type);

        audioSource.clip = newClip;
        audioSource.loop = loop;
        audioSource.volume = volume;
        audioSource.mute = isMute;
        audioSource.Play();

        return audioSource;
    }

    public void StopSound(AudioChannel source)
    {
        AudioChannel targetAudioChannel;
        // FindSource returns the same reference only if it sits in one of the pools, so channels
        // that are not pooled are left untouched.
        targetAudioChannel = FindSource(source);

        if (targetAudioChannel != null)
        {
            targetAudioChannel.Stop();
        }
    }

    public void KillSound(AudioChannel source)
    {
        for(int i = 0; i < channelMusicList.Count; i++)
        {
            if(channelMusicList[i] == source)
            {
                // Die runs before Destroy so SetMute is detached at once. The later OnDestroy call
                // to Die then removes nothing.
                channelMusicList[i].Die();
                Destroy(channelMusicList[i].gameObject);
                channelMusicList.RemoveAt(i);
                // Returning right after RemoveAt avoids continuing a loop whose indices have
                // shifted.
                return;
            }
        }

        for(int i = 0; i < channelSFXList.Count; i++)
        {
            if (channelSFXList[i] == source)
            {
                channelSFXList[i].Die();
                Destroy(channelSFXList[i].gameObject);
                channelSFXList.RemoveAt(i);
                return;
            }
        }
    }

    public AudioChannel FindSource(AudioChannel source)
    {
        for (int i = 0; i < channelMusicList.Count; i++)
        {
            if (channelMusicList[i] == source)
            {
                return channelMusicList[i];
            }
        }

        for (int i = 0; i < channelSFXList.Count; i++)
        {
            if (channelSFXList[i] == source)
            {
                return channelSFXList[i];
            }
        }

        return null;
    }    

    AudioChannel CreateNewChannel(Type type)
    {
        GameObject source = new GameObject("AudioChannel" + channelMusicList.Count);

        return CreateNewChannel(source, type);
    }

    AudioChannel CreateNewChannel(GameObject source, Type type)
    {
        source.AddComponent<AudioChannel>();

        // Parenting under the manager keeps the channel in the hierarchy the manager keeps across
        // scene loads.
        source.transform.parent = gameObject.transform;

        AudioChannel s = source.GetComponent<AudioChannel>();
        // Init has to follow AddComponent here, because it creates the channel's AudioSource and
        // mute subscription.
        s.Init(this, type);

        return s;
    }

    AudioChannel FindFreeChannel(Type type)
    {
        AudioChannel tmpAudioChannel = null;

        switch(type)
        {
            case Type.Music:
                
                tmpAudioChannel = FindFreeChannel(channelMusicList);
                break;

            case Type.SFX:
                
                tmpAudioChannel = FindFreeChannel(channelSFXList);
                break;

            default:
                
                tmpAudioChannel = FindFreeChannel(channelMusicList);
                break;
        }

        return tmpAudioChannel;
    }

    AudioChannel FindFreeChannel(List<AudioChannel> audioChannelList)
    { 
        for(int i = 0; i < audioChannelList.Count; i++)
        {
            // AudioSource.isPlaying is false while paused, so a paused channel counts as free and
            // can be taken over.
            if(audioChannelList[i].isPlaying == false)
            {
                return audioChannelList[i];
            }
        }

        // Picks the category by comparing list references. Any list other than the music pool
        // yields an SFX channel.
        tmpAudioChannel = CreateNewChannel(audioChannelList == channelMusicList ? Type.Music : Type.SFX);
        audioChannelList.Add(tmpAudioChannel);

        return tmpAudioChannel;
    }

    public AudioChannel PlayRandomSFX(List<AudioClip> audioClipList)
    {
        // Unity's integer Random.Range excludes its upper bound, so a list of 4 gives an index
        // from 0 to 3.
        int random = Random.Range(0, audioClipList.Count);

        return PlaySFX(audioClipList[random]);
    }

    public AudioChannel PlaySFX(AudioClip clip)
    {
        return PlaySFX(clip, false, 1);
    }

    public AudioChannel PlaySFX(AudioClip clip, bool looped, float clipVolume)
    {
        // The clip volume is scaled by the category volume. For example, 0.5 with a factor of 0.8
        // gives 0.5 × 1 × 0.8 = 0.4. A muted category still plays, through a muted source.
        return PlaySound(clip, Type.SFX, muteSFX, looped, clipVolume * VolumeSFX);
    }

    public AudioChannel PlayMusic(AudioClip clip)
    {
        // Music always loops and uses the category volume without a per-clip scale.
        return PlaySound(clip, Type.Music, muteMusic, true, VolumeMusic);
    }

    public void FadeMusic()
    {
        // Calling again mid-fade restarts the countdown from the full duration and the full
        // volume.
        currentMusicFadeTime = MusicFadeTime;
    }

    public void StopMusic()
    {
        for(int index = 0; index < channelMusicList.Count; index++)
        {
            // Destroy takes effect at the end of the frame. Each channel's OnDestroy then detaches
            // it from the mute events.
            Destroy(channelMusicList[index].gameObject);
        }

        channelMusicList = new List<AudioChannel>();
    }

    void UpdateVolume(Type type, float volume)
    {
        switch (type)
        {
            case Type.Music:

                UpdateVolume(channelMusicList, volume);

                break;

            case Type.SFX:

                UpdateVolume(channelSFXList, volume);

                break;

            default:

                break;
        }
    }

    public void SetVolumeMusic(float volume)
    {
        currentVolumeMusic = volume;
        // Writes VolumeMusic even while muted. The channels stay silent because their AudioSource
        // mute flag is still set.
        UpdateVolume(channelMusicList, VolumeMusic);
    }

    public void SetVolumeSFX(float volume)
    {
        currentVolumeSFX = volume;
        UpdateVolume(channelSFXList, VolumeSFX);
    }

    void UpdateVolume(List<AudioChannel> audioChannelList, float volume)
    {
        for (int i = 0; i < audioChannelList.Count; i++)
        {
            audioChannelList[i].volume = volume;
        }
    }
}
