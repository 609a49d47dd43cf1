/*
 * Plays background music, voice clips and pooled one-shot sound effects, and keeps the volume and
 * mute settings in PlayerPrefs. Music and voice each use one fixed AudioSource, while effects each
 * get a holder from a queue of idle holders or a new one. Playing holders are tracked by the
 * requested clip name until a PlayOver notification returns them to the queue. Start restores the
 * saved settings before subscribing to notifications, so the sources are configured before any
 * event can arrive.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class SoundsManager : MonoBehaviour
{
    /// <summary>
    /// After OnSet*Volume these hold the scaled and clamped volume, not the raw level.
    /// </summary>
    public float musicVolume = 1.0f;
    public float soundVolume = 1.0f;
    public float cvVolume = 1.0f;
    public static SoundsManager instance
    {
        get
        {
            return s_instance;
        }
    }
    public AudioSource musicSource;
    public AudioSource cvSource;
    Transform m_trans;
    /// <summary>
    /// Assigned in Awake; if several instances wake, the last one is what instance returns.
    /// </summary>
    private static SoundsManager s_instance;
    /// <summary>
    /// Idle effect holders waiting for reuse; GetAvailableAudioSource takes from here before
    /// creating new objects.
    /// </summary>
    private Queue<AudioSourceHolder> m_unuseAudioSourceQueue = new Queue<AudioSourceHolder>();
    /// <summary>
    /// Key is the name passed to PlaySounds. A list stays in the dictionary after it empties and is
    /// reused by the next play of that name.
    /// </summary>
    private Dictionary<string, List<AudioSourceHolder>> m_playingAudioSourceDic = new Dictionary<string,List<AudioSourceHolder>>();
    private List<AudioSourceHolder> m_playingAudioSourceList = new List<AudioSourceHolder>();

    bool m_isMuteMusic;
    /// <summary>
    /// Each mute setter saves the flag to PlayerPrefs as 1 or 0 before it applies the flag to the
    /// sources.
    /// </summary>
    public bool isMuteMusic
    {
        get
        {
            return m_isMuteMusic;
        }
        set
        {
            m_isMuteMusic = value;
            PlayerPrefs.SetInt("MusicMute", m_isMuteMusic ? 1 : 0);
            MuteMusic(value);
        }
    }
    bool m_isMuteSound;
    public bool isMuteSound
    {
        get
        {
            return m_isMuteSound;
        }
        set
        {
            m_isMuteSound = value;
            PlayerPrefs.SetInt("SoundMute", m_isMuteSound ? 1 : 0);
            MuteSound(value);
        }
    }
    bool m_isMuteCv;
    public bool isMuteCv
    {
        get
        {
            return m_isMuteCv;
        }
        set
        {
            m_isMuteCv = value;
            PlayerPrefs.SetInt("CvMute", m_isMuteCv ? 1 : 0);
            MuteCv(value);
        }
    }
    void Awake()
    {
        s_instance = this;
    }
    void Start()
    {
        this.m_trans = transform;
        // Saved levels are integers with a default of 3, divided by 3.0: level 3 gives 1.0 and
        // level 2 gives about 0.667.
        soundVolume = PlayerPrefs.GetInt("SoundVolume", 3) / 3.0f;
        musicVolume = PlayerPrefs.GetInt("MusicVolume", 3) / 3.0f;
        cvVolume = PlayerPrefs.GetInt("CvVolume", 3) / 3.0f;
        // The backing fields are set directly so that restoring does not write the same values
        // back to PlayerPrefs.
        this.m_isMuteMusic = PlayerPrefs.GetInt("MusicMute", 0) != 0;
        this.m_isMuteSound = PlayerPrefs.GetInt("SoundMute", 0) != 0;
        this.m_isMuteCv = PlayerPrefs.GetInt("CvMute", 0) != 0;
        MuteMusic(this.m_isMuteMusic);
        MuteSound(this.m_isMuteSound);
        MuteCv(this.m_isMuteCv);
        // The restored levels go through the setters, which multiply by the GlobalDefine
        // coefficients, clamp to 0..1 and overwrite these fields.
        OnSetMusicVolume(musicVolume);
        OnSetSoundVolume(soundVolume);
        OnSetCvVolume(cvVolume);
        // Subscribing comes last, so handlers never run against sources that are not yet set up.
        BindListeners();
    }
    void BindListeners()
    {
        Notification.AddListener<string>(NotificationType.Sounds, (int)SoundsEvent.PlayMusic, new Notification.Callback<string>(OnPlayMusic));
        Notification.AddListener(NotificationType.Sounds, (int)SoundsEvent.StopMusic, new Notification.Callback(OnStopMusic));
        
        Notification.AddListener<string>(NotificationType.Sounds, (int)SoundsEvent.PlayCv, new Notification.Callback<string>(OnPlayCv));
        Notification.AddListener(NotificationType.Sounds, (int)SoundsEvent.StopCv, new Notification.Callback(OnStopCv));

        Notification.AddListener<string>(NotificationType.Sounds, (int)SoundsEvent.PlaySound, new Notification.Callback<string>(OnPlaySound));
        Notification.AddListener<string>(NotificationType.Sounds, (int)SoundsEvent.StopSound, new Notification.Callback<string>(OnStopSound));
        Notification.AddListener(NotificationType.Sounds, (int)SoundsEvent.StopAllSounds, new Notification.Callback(OnStopAllSounds));

        Notification.AddListener<bool>(NotificationType.Sounds, (int)SoundsEvent.MuteMusic, new Notification.Callback<bool>(MuteMusic));
        Notification.AddListener<bool>(NotificationType.Sounds, (int)SoundsEvent.MuteSound, new Notification.Callback<bool>(MuteSound));
        Notification.AddListener<bool>(NotificationType.Sounds, (int)SoundsEvent.MuteCv, new Notification.Callback<bool>(MuteCv));

        Notification.AddListener<float>(NotificationType.Sounds, (int)SoundsEvent.SetMusicVolume, new Notification.Callback<float>(OnSetMusicVolume));
        Notification.AddListener<float>(NotificationType.Sounds, (int)SoundsEvent.SetSoundVolume, new Notification.Callback<float>(OnSetSoundVolume));
        Notification.AddListener<float>(NotificationType.Sounds, (int)SoundsEvent.SetCvVolume, new Notification.Callback<float>(OnSetCvVolume));
        Notification.AddListener<AudioSourceHolder>(NotificationType.Sounds, (int)SoundsEvent.PlayOver, new Notification.Callback<AudioSourceHolder>(OnPlayOver));
    }
    void OnPlayMusic(string clipName)
    {
        this.PlayMusic(clipName);
    }
    void OnStopMusic()
    {
        musicSource.Stop();
    }
    void OnPlayCv(string clipName)
    {
        this.PlayCv(clipName);
    }
    void OnStopCv()
    {
        cvSource.Stop();
    }
    void OnStopSound(string clipName)
    {
        List<AudioSourceHolder> playingList;
        if (this.m_playingAudioSourceDic.TryGetValue(clipName, out playingList))
        {
            // Iterates a copy, so that any removal from the live list while holders stop, as
            // OnPlayOver does, cannot break the loop.
            var playingListClone = new List<AudioSourceHolder>(playingList);
            foreach (var ash in playingListClone)
            {
                ash.Stop();
            }
        }
    }
    void OnStopAllSounds()
    {
        foreach (var keyValue in this.m_playingAudioSourceDic)
        {
            var playingListClone = new List<AudioSourceHolder>(keyValue.Value);
            foreach (var ash in playingListClone)
            {
                ash.Stop();
            }
        }
    }
    void OnPlaySound(string clipName)
    {
        this.PlaySounds(clipName);
    }
    void MuteMusic(bool mute)
    {
        musicSource.mute = mute;
    }
    /// <summary>
    /// Applies to idle holders too, so a holder reused later already has the current mute state.
    /// </summary>
    void MuteSound(bool mute)
    {
        foreach (var holderList in m_playingAudioSourceDic.Values)
        {
            foreach (var holder in holderList)
            {
                holder.SetMute(mute);
            }
        }
        foreach (var holder in m_unuseAudioSourceQueue)
        {
            holder.SetMute(mute);
        }
    }
    void MuteCv(bool mute)
    {
        cvSource.mute = mute;
    }
    void OnSetMusicVolume(float volume)
    {
        musicVolume = Mathf.Clamp(volume * GlobalDefine.kMusicVolumeCoefficient, 0.0f, 1.0f);
        musicSource.volume = musicVolume;
    }
    void OnSetCvVolume(float volume)
    {
        cvVolume = Mathf.Clamp(volume * GlobalDefine.kCvVolumeCoefficient, 0.0f, 1.0f);
        cvSource.volume = cvVolume;
    }
    /// <summary>
    /// Only playing holders are updated here; an idle holder gets the current soundVolume when
    /// PlaySounds starts it.
    /// </summary>
    void OnSetSoundVolume(float volume)
    {
        soundVolume = Mathf.Clamp(volume * GlobalDefine.kSoundVolumeCoefficient, 0.0f, 1.0f); 
        foreach (var holderList in m_playingAudioSourceDic.Values)
        {
            foreach (var holder in holderList)
            {
                holder.SetVolume(soundVolume);
            }
        }
    }
    /// <summary>
    /// Removes the holder under its own clipName and queues it for reuse; the holder's GameObject
    /// is kept.
    /// </summary>
    void OnPlayOver(AudioSourceHolder audioSourceHolder)
    {
        RemoveFromPlayingDic(audioSourceHolder.clipName, audioSourceHolder);
        m_unuseAudioSourceQueue.Enqueue(audioSourceHolder);
    }


    public void PlayMusic(string soundsName)
    {
        // If the requested track is already playing, the call is ignored, so it does not restart.
        // Stopped music with the same name is played again.
        if (musicSource.clip != null && musicSource.clip.name == soundsName && musicSource.isPlaying)
        {
            return;
        }
        AudioClip clip = LoadClip(soundsName);
        if (clip == null)
        {
            return;
        }
        musicSource.clip = clip;
        musicSource.Play();
    }
    public void PlayCv(string soundsName)
    {
        AudioClip clip = LoadClip(soundsName);
        if (clip == null)
        {
            return;
        }
        cvSource.clip = clip;
        cvSource.Play();
    }
    public void PlaySounds(string soundsName)
    {
        // A clip that fails to load makes the call return silently, before any holder is taken
        // from the pool.
        AudioClip clip = LoadClip(soundsName);
        if (clip == null)
        {
            return;
        }
        AudioSourceHolder audioSourceHolder = GetAvailableAudioSource();
        audioSourceHolder.Play(clip);
        audioSourceHolder.SetVolume(soundVolume);
        // Recording the holder under the requested name is what lets OnStopSound stop every copy
        // of that effect.
        AddToPlayingDic(soundsName, audioSourceHolder);
    }
    void AddToPlayingDic(string clipName, AudioSourceHolder audioSourceHolder)
    {
        List<AudioSourceHolder> playingList;
        if (!m_playingAudioSourceDic.TryGetValue(clipName, out playingList))
        {
            playingList = new List<AudioSourceHolder>();
            m_playingAudioSourceDic.Add(clipName, playingList);
        }
        playingList.Add(audioSourceHolder);
    }
    void RemoveFromPlayingDic(string clipName, AudioSourceHolder audioSourceHolder)
    {
        List<AudioSourceHolder> playingList;
        if (m_playingAudioSourceDic.TryGetValue(clipName, out playingList))
        {
            playingList.Remove(audioSourceHolder);
        }
    }

    AudioClip LoadClip(string soundsName)
    {
        // Clips are looked up under "Sounds/", so "click" loads "Sounds/click".
        return Singleton<ResourcesManager>.instance.Load<AudioClip>("Sounds/" + soundsName);
    }

    AudioSourceHolder GetAvailableAudioSource()
    {
        if (m_unuseAudioSourceQueue.Count == 0)
        {
            return CreateAudioSource();
        }
        return m_unuseAudioSourceQueue.Dequeue();
    }
    /// <summary>
    /// The holder is parented to m_trans, which is only set in Start, so effects should not play
    /// before Start has run.
    /// </summary>
    AudioSourceHolder CreateAudioSource()
    {
        GameObject go = new GameObject();
        go.transform.SetParent(this.m_trans);
        go.transform.Reset();
        AudioSource source = go.AddComponent<AudioSource>();
        AudioSourceHolder res = go.AddComponent<AudioSourceHolder>();
        res.audioSource = source;
        // A new holder copies the current sound mute so that it matches the holders MuteSound has
        // already set.
        res.SetMute(this.m_isMuteSound);
        return res;
    }
    public void ChangeSoundToggle()
    {
        // Cycles three states: both on, then music muted, then both muted with the NGUI sound
        // volume at 0, then both on again with it at 1. If music is on and sound is muted, the
        // next call mutes music and leaves both muted.
        if (isMuteMusic)
        {
            if (isMuteSound)
            {
                isMuteMusic = false;
                isMuteSound = false;
                NGUITools.soundVolume = 1;               
            }
            else
            {
                isMuteSound = true;
                NGUITools.soundVolume = 0;

            }
        }
        else
        {
            isMuteMusic = true;

        }
    }

}
