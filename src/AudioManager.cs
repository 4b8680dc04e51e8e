using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Plays sound effects and music loaded from Resources; one instance lives across scene loads.
/// </summary>
public class AudioManager : MonoBehaviour
{
    private static AudioManager m_instance;

    public static AudioManager Instance
    {
        get
        {
            // The new component's Awake sets m_instance, so later calls return the same object.
            if (m_instance == null)
            {
                GameObject obj = new GameObject("[AudioManager]");
                return obj.AddComponent<AudioManager>();
            }

            return m_instance;
        }
    }

    /// <summary>
    /// Scales every sound this manager starts from now on.
    /// </summary>
    public float volume = 1f;

    private AudioSource _bgMusicSource;
    // Sources started from a path, effects and looping music alike, so StopMusicByPath can stop either.
    private List<KeyValuePair<string, AudioSource>> _pathSources = new List<KeyValuePair<string, AudioSource>>();

    void Awake()
    {
        if (m_instance)
        {
            Destroy(gameObject);
            return;
        }
        m_instance = this;
        DontDestroyOnLoad(gameObject);
    }

    public void PlaySoundEffect(string path, float volume = 1f)
    {
        AudioClip clip = Resources.Load<AudioClip>(path);
        if (clip != null)
        {
            AddPathSource(path, PlayClip(clip, volume, false));
        }
    }

    public void PlaySoundEffect(AudioClip clip)
    {
        if (clip != null)
        {
            PlayClip(clip, 1f, false);
        }
    }

    /// <summary>
    /// Loops the clip at path until StopMusicByPath is called with the same path.
    /// </summary>
    public void PlayMusic(string path)
    {
        AudioClip clip = Resources.Load<AudioClip>(path);
        if (clip != null)
        {
            AddPathSource(path, PlayClip(clip, 1f, true));
        }
    }

    public void StopMusicByPath(string path)
    {
        for (int i = _pathSources.Count - 1; i >= 0; i--)
        {
            if (_pathSources[i].Key == path)
            {
                AudioSource source = _pathSources[i].Value;
                if (source != null)
                {
                    source.Stop();
                    Destroy(source);
                }
                _pathSources.RemoveAt(i);
            }
        }
    }

    /// <summary>
    /// Loops the background music; the same clip already playing is left running.
    /// </summary>
    public void PlayBgMusic(AudioClip clip)
    {
        if (clip == null)
        {
            return;
        }
        if (_bgMusicSource == null)
        {
            _bgMusicSource = gameObject.AddComponent<AudioSource>();
        }
        if (_bgMusicSource.clip == clip && _bgMusicSource.isPlaying)
        {
            return;
        }
        _bgMusicSource.clip = clip;
        _bgMusicSource.loop = true;
        _bgMusicSource.volume = volume;
        _bgMusicSource.Play();
    }

    AudioSource PlayClip(AudioClip clip, float clipVolume, bool loop)
    {
        AudioSource source = gameObject.AddComponent<AudioSource>();
        source.clip = clip;
        source.loop = loop;
        source.volume = clipVolume * volume;
        source.Play();
        // A one-off effect removes its source once the clip has played.
        if (!loop)
        {
            Destroy(source, clip.length);
        }
        return source;
    }

    void AddPathSource(string path, AudioSource source)
    {
        // Drops entries whose effect already finished and was destroyed.
        _pathSources.RemoveAll(entry => entry.Value == null);
        _pathSources.Add(new KeyValuePair<string, AudioSource>(path, source));
    }
}
