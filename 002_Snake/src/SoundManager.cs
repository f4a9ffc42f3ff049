using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The scene's sound object. Music and effects are played by their name in the sound clip list,
/// music on one looping source and each effect on a source of its own, so an effect can be stopped
/// by name. SetBgmVolume and SetSfxVolume hold the player's settings; SetAllVolume overrides both
/// for a while (e.g. during a video ad) and restores them when asked to.
/// </summary>
public class SoundManager : MonoBehaviour
{
    private static SoundManager m_instance;

    public static SoundManager Instance
    {
        get
        {
            return m_instance;
        }
    }

    public SoundClipList m_soundClipList;

    private Dictionary<string, SoundClip> m_dicSounds = new Dictionary<string, SoundClip>();
    private Dictionary<string, AudioSource> m_dicSfxSources = new Dictionary<string, AudioSource>();
    private Dictionary<string, Coroutine> m_dicRepeats = new Dictionary<string, Coroutine>();
    private AudioSource m_bgmSource;

    private float m_bgmVolume = 1f;
    private float m_sfxVolume = 1f;
    /// <summary>
    /// Volume set by SetAllVolume for music and effects alike; below zero when the settings apply.
    /// </summary>
    private float m_allVolume = -1f;

    void Awake()
    {
        m_instance = this;
        if (m_soundClipList != null)
        {
            for (int i = 0; i < m_soundClipList._soundList.Length; i++)
            {
                m_dicSounds[m_soundClipList._soundList[i]._name] = m_soundClipList._soundList[i];
            }
        }
        m_bgmSource = gameObject.AddComponent<AudioSource>();
        m_bgmSource.loop = true;
        m_bgmSource.playOnAwake = false;
    }

    private float BgmVolume
    {
        get { return m_allVolume < 0 ? m_bgmVolume : m_allVolume; }
    }

    private float SfxVolume
    {
        get { return m_allVolume < 0 ? m_sfxVolume : m_allVolume; }
    }

    private SoundClip GetSound(string name)
    {
        SoundClip sound;
        if (!m_dicSounds.TryGetValue(name, out sound))
        {
            Debug.LogWarning("SoundManager: no sound named " + name);
        }
        return sound;
    }

    public void PlayBGM(string name)
    {
        SoundClip sound = GetSound(name);
        if (sound == null)
        {
            return;
        }
        m_bgmSource.clip = sound.Clip;
        m_bgmSource.pitch = sound._rate / 100f;
        m_bgmSource.priority = sound._priority;
        m_bgmSource.volume = BgmVolume;
        m_bgmSource.Play();
    }

    public void PauseBGM()
    {
        m_bgmSource.Pause();
    }

    public void ResumeBGM()
    {
        m_bgmSource.UnPause();
    }

    public void StopBGM()
    {
        m_bgmSource.Stop();
    }

    /// <summary>
    /// With isOneShot the effect plays over whatever that effect is already playing (quick repeats
    /// overlap); without it the effect restarts on its source, where StopSoundEffect can cut it off.
    /// _repeate -1 loops the effect, a positive value plays it that many times more.
    /// </summary>
    public void PlaySoundEffect(string name, bool isOneShot = true)
    {
        SoundClip sound = GetSound(name);
        if (sound == null)
        {
            return;
        }
        AudioSource source;
        if (!m_dicSfxSources.TryGetValue(name, out source))
        {
            source = gameObject.AddComponent<AudioSource>();
            source.playOnAwake = false;
            m_dicSfxSources.Add(name, source);
        }
        source.clip = sound.Clip;
        source.loop = sound._repeate == -1;
        source.pitch = sound._rate / 100f;
        source.priority = sound._priority;
        source.volume = SfxVolume;
        if (isOneShot && !source.loop)
        {
            source.PlayOneShot(sound.Clip);
        }
        else
        {
            source.Play();
        }
        if (sound._repeate > 0)
        {
            StopRepeat(name);
            m_dicRepeats[name] = StartCoroutine(RepeatSoundEffect(name, source, sound));
        }
    }

    IEnumerator RepeatSoundEffect(string name, AudioSource source, SoundClip sound)
    {
        for (int i = 0; i < sound._repeate; i++)
        {
            yield return new WaitForSeconds(sound.Clip.length / source.pitch);
            source.PlayOneShot(sound.Clip);
        }
        m_dicRepeats.Remove(name);
    }

    private void StopRepeat(string name)
    {
        Coroutine repeat;
        if (m_dicRepeats.TryGetValue(name, out repeat))
        {
            StopCoroutine(repeat);
            m_dicRepeats.Remove(name);
        }
    }

    public void StopSoundEffect(string name)
    {
        AudioSource source;
        if (m_dicSfxSources.TryGetValue(name, out source))
        {
            source.Stop();
        }
        StopRepeat(name);
    }

    public void SetBgmVolume(float volume)
    {
        m_bgmVolume = volume;
        ApplyVolume();
    }

    public void SetSfxVolume(float volume)
    {
        m_sfxVolume = volume;
        ApplyVolume();
    }

    /// <summary>
    /// Sets music and effects to volume until it is called with isRestore, which brings back the
    /// volumes of the settings (volume is then not used).
    /// </summary>
    public void SetAllVolume(int volume, bool isRestore = false)
    {
        m_allVolume = isRestore ? -1f : volume;
        ApplyVolume();
    }

    private void ApplyVolume()
    {
        m_bgmSource.volume = BgmVolume;
        foreach (AudioSource source in m_dicSfxSources.Values)
        {
            source.volume = SfxVolume;
        }
    }
}
