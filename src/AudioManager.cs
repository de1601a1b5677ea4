using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Plays sounds loaded from Resources by path. Each effect gets its own AudioSource from a pool;
/// music keeps one source per path so it can be stopped by that path.
/// </summary>
public class AudioManager : MonoBehaviour
{
    static AudioManager s_instance;
    public static AudioManager Instance
    {
        get
        {
            if (s_instance == null)
            {
                var go = new GameObject("AudioManager");
                DontDestroyOnLoad(go);
                s_instance = go.AddComponent<AudioManager>();
            }
            return s_instance;
        }
    }

    class Effect
    {
        public AudioSource source;
        public string path;
        public float busyUntil;
    }

    List<Effect> m_effects = new List<Effect>();
    Dictionary<string, AudioSource> m_music = new Dictionary<string, AudioSource>();
    AudioSource m_bgSource;

    public void PlaySoundEffect(string path, float volume = 1, float delay = 0)
    {
        var clip = Resources.Load<AudioClip>(path);
        if (clip == null)
            return;

        // A source stays taken through its delay and its clip, so delayed sounds are not cut off.
        var effect = m_effects.Find(e => e.source && !e.source.isPlaying && Time.time > e.busyUntil);
        if (effect == null)
        {
            effect = new Effect { source = gameObject.AddComponent<AudioSource>() };
            m_effects.Add(effect);
        }
        effect.path = path;
        effect.busyUntil = Time.time + delay + clip.length;
        effect.source.clip = clip;
        effect.source.volume = volume;
        effect.source.loop = false;
        if (delay > 0)
            effect.source.PlayDelayed(delay);
        else
            effect.source.Play();
    }

    public void StopSoundEffect(string path)
    {
        foreach (var e in m_effects)
        {
            if (e.path == path && e.source)
            {
                e.source.Stop();
                e.busyUntil = 0;
            }
        }
    }

    public void PlayMusic(string path, float volume = 1, bool loop = false, bool fade = false)
    {
        var clip = Resources.Load<AudioClip>(path);
        if (clip == null)
            return;

        AudioSource source;
        if (!m_music.TryGetValue(path, out source) || !source)
        {
            source = gameObject.AddComponent<AudioSource>();
            m_music[path] = source;
        }
        source.clip = clip;
        source.loop = loop;
        source.volume = volume;
        source.Play();
    }

    public void StopMusicByPath(string path)
    {
        AudioSource source;
        if (m_music.TryGetValue(path, out source) && source)
            source.Stop();
    }

    /// <summary>
    /// Loops the clip as the background music. The same clip already playing is left alone.
    /// </summary>
    public void PlayBgMusic(AudioClip clip)
    {
        if (clip == null)
            return;
        if (!m_bgSource)
            m_bgSource = gameObject.AddComponent<AudioSource>();
        if (m_bgSource.clip == clip && m_bgSource.isPlaying)
            return;
        m_bgSource.clip = clip;
        m_bgSource.loop = true;
        m_bgSource.volume = 1;
        m_bgSource.Play();
    }
}
