using UnityEngine;

/// <summary>
/// One pooled effect channel of SoundsManager. When its clip ends it pushes (Sounds, PlayOver, itself),
/// which gives it back to the pool.
/// </summary>
public class AudioSourceHolder : MonoBehaviour
{
    public AudioSource audioSource;
    public string clipName;
    bool m_isPlaying;

    public void Play(AudioClip clip)
    {
        clipName = clip.name;
        audioSource.clip = clip;
        audioSource.Play();
        m_isPlaying = true;
    }

    public void Stop()
    {
        audioSource.Stop();
        PlayOver();
    }

    public void SetMute(bool mute)
    {
        audioSource.mute = mute;
    }

    public void SetVolume(float volume)
    {
        audioSource.volume = volume;
    }

    void Update()
    {
        if (m_isPlaying && !audioSource.isPlaying)
        {
            PlayOver();
        }
    }

    void PlayOver()
    {
        if (!m_isPlaying)
        {
            return;
        }
        m_isPlaying = false;
        Notification.Push(NotificationType.Sounds, SoundsEvent.PlayOver, this);
    }
}
