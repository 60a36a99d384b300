using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Plays and stops sounds by name. Each clip loads from Resources/Sounds on its first play; a name
/// with no clip does nothing. One instance lives across scene loads.
/// </summary>
public class SoundManager : MonoBehaviour
{
    public static SoundManager instance = null;
    private Dictionary<string, AudioSource> sources = new Dictionary<string, AudioSource>();

    void Awake()
    {
        if (instance != null && instance != this)
        {
            Destroy(this.gameObject);
            return;
        }
        instance = this;
        DontDestroyOnLoad(this.gameObject);
    }

    public static void Play(string soundName)
    {
        AudioSource source = GetSource(soundName);
        if (source)
            source.Play();
    }

    public static void Stop(string soundName)
    {
        AudioSource source = GetSource(soundName);
        if (source)
            source.Stop();
    }

    static AudioSource GetSource(string soundName)
    {
        if (instance == null || string.IsNullOrEmpty(soundName))
            return null;
        if (!instance.sources.ContainsKey(soundName))
        {
            AudioClip clip = Resources.Load<AudioClip>("Sounds/" + soundName);
            if (clip == null)
                return null;
            AudioSource source = instance.gameObject.AddComponent<AudioSource>();
            source.clip = clip;
            instance.sources[soundName] = source;
        }
        return instance.sources[soundName];
    }
}
