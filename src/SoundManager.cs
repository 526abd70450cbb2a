using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Singleton that plays the sounds listed on it by name, each from its own source at a position,
/// and holds the music source.
/// </summary>
public class SoundManager : MonoBehaviour
{
    public static SoundManager instance;

    public AudioClip[] sounds;
    public AudioSource musicSource;
    public float musicVolume = 1f;

    private List<AudioSource> loops = new List<AudioSource>();

    void Awake()
    {
        instance = this;
    }

    void Update()
    {
        // Callers stop a loop when they are done with it, so a stopped loop's object goes away as a
        // one-shot's does.
        foreach (AudioSource loop in loops.FindAll(source => !source.isPlaying))
        {
            loops.Remove(loop);
            Destroy(loop.gameObject);
        }
    }

    // An empty name plays the given clip. The source is destroyed once the clip has ended.
    public AudioSource PlaySingle(string name, Vector3 position, AudioClip clip = null)
    {
        return Play(name, position, 1f, clip);
    }

    public AudioSource StretchSingle(string name, Vector3 position, float stretch)
    {
        return Play(name, position, stretch, null);
    }

    public AudioSource LoopSound(string name, Vector3 position, float volume)
    {
        AudioSource source = CreateSource(name, position, null);
        source.loop = true;
        source.volume = volume;
        source.Play();
        loops.Add(source);
        return source;
    }

    public void ChangeMusic(AudioClip clip)
    {
        musicSource.clip = clip;
        musicSource.Play();
    }

    private AudioSource Play(string name, Vector3 position, float pitch, AudioClip clip)
    {
        AudioSource source = CreateSource(name, position, clip);
        source.pitch = pitch;
        source.Play();
        // A higher pitch plays the clip faster.
        Destroy(source.gameObject, source.clip.length / pitch);
        return source;
    }

    private AudioSource CreateSource(string name, Vector3 position, AudioClip clip)
    {
        GameObject soundObject = new GameObject(name);
        soundObject.transform.position = position;
        AudioSource source = soundObject.AddComponent<AudioSource>();
        source.clip = clip != null ? clip : System.Array.Find(sounds, sound => sound.name == name);
        return source;
    }
}
