/*
 * Swaps the background music to this clip with a fade. A player entering the trigger, or an
 * Activate call, starts fading the current music out. Update lowers the music source volume each
 * frame, switches to this clip once the music is quiet, then raises the volume back to the
 * manager's music volume.
 */
using UnityEngine;

public class BackgroundMusicTrigger : Switchable
{
    public AudioClip backgroundMusic;

    private enum Fade { In, Out, None }

    private Fade fadeState = Fade.None;

    private float audioVolume = 1;

    public float fadeSpeed = 0.1f;

    void Start()
    {
    }

    void Update()
    {
        if (fadeState == Fade.In)
        {
            if(SoundManager.instance.musicSource.clip != backgroundMusic)
            {
                SoundManager.instance.ChangeMusic(backgroundMusic);
            }
            fadeIn();
        }

        if (fadeState == Fade.Out)
        {
            fadeOut();
        }
    }

    void OnTriggerEnter(Collider collider)
    {
        // Ignored while a fade is running or when this clip is already the music.
        if (fadeState == Fade.None && collider.tag == "Player")
        {
            if (SoundManager.instance.musicSource.clip != backgroundMusic)
            {
                audioVolume = SoundManager.instance.musicVolume;
                fadeState = Fade.Out;
            }
        }
    }

    public override void Activate()
    {
        if (fadeState == Fade.None && SoundManager.instance.musicSource.clip != backgroundMusic)
        {
            audioVolume = SoundManager.instance.musicVolume;
            fadeState = Fade.Out;
        }
    }

    private void fadeIn()
    {
        audioVolume += fadeSpeed * Time.deltaTime;
        SoundManager.instance.musicSource.volume = audioVolume;

        if(audioVolume >= SoundManager.instance.musicVolume)
        {
            fadeState = Fade.None;
        }
    }

    private void fadeOut()
    {
        audioVolume -= fadeSpeed * Time.deltaTime;
        SoundManager.instance.musicSource.volume = audioVolume;

        // Fading out flips straight to fading in at 0.1; from volume 1 at the default 0.1 per
        // second that takes about nine seconds.
        if (audioVolume <= 0.1f)
        {
            fadeState = Fade.In;
        }
    }
}
