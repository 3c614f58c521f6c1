using System.Collections;
using UnityEngine;

/// <summary>
/// Music and sounds. Clips come from Resources under "Sounds/". A new track fades the old one out
/// and itself in at fadeSpeed on unscaled time, so music goes on while the game is paused.
/// </summary>
public class SoundManager : Singleton<SoundManager>
{
    // volume change per second while fading
    public float fadeSpeed = 1.0f;

    AudioSource m_music;
    AudioSource m_sound;

    float m_music_volume = 1.0f;
    float m_sound_volume = 1.0f;

    void Awake()
    {
        m_music = gameObject.AddComponent<AudioSource>();
        m_sound = gameObject.AddComponent<AudioSource>();
    }

    public void PlayMusic(string name, bool loop)
    {
        // the track already playing goes on
        if (m_music.isPlaying && m_music.clip != null && m_music.clip.name == name)
        {
            return;
        }

        StopAllCoroutines();
        StartCoroutine(ChangeMusic(Resources.Load<AudioClip>("Sounds/" + name), loop));
    }

    public void PlaySound(string name, float volume)
    {
        AudioClip clip = Resources.Load<AudioClip>("Sounds/" + name);
        if (clip != null)
        {
            m_sound.PlayOneShot(clip, volume * m_sound_volume);
        }
    }

    public void MusicVolume(float value)
    {
        m_music_volume = value;
        m_music.volume = value;
    }

    public void SoundVolume(float value)
    {
        m_sound_volume = value;
    }

    IEnumerator ChangeMusic(AudioClip clip, bool loop)
    {
        while (m_music.isPlaying && m_music.volume > 0)
        {
            m_music.volume -= fadeSpeed * Time.unscaledDeltaTime;
            yield return null;
        }

        m_music.clip = clip;
        m_music.loop = loop;
        m_music.volume = 0;
        m_music.Play();

        while (m_music.volume < m_music_volume)
        {
            m_music.volume = Mathf.Min(m_music_volume, m_music.volume + fadeSpeed * Time.unscaledDeltaTime);
            yield return null;
        }
    }
}
