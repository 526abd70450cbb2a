// Stand-in for the Unity engine: plain headless replacement, not Unity's code.
namespace UnityEngine
{
    public class AudioClip : Object
    {
        public float length { get; private set; }

        // A blank clip: nothing is heard, only its length counts.
        public static AudioClip Create(string name, int lengthSamples, int channels, int frequency, bool stream)
        {
            return new AudioClip { name = name, length = frequency > 0 ? (float)lengthSamples / frequency : 0f };
        }
    }

    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public float volume = 1f;
        public bool loop;
        float pitchValue = 1f;
        bool playing;
        // Playback position (clip seconds) at the unscaled time playAnchor; audio ignores timeScale.
        float playPosition, playAnchor;

        public float pitch
        {
            get { return pitchValue; }
            set { playPosition = time; playAnchor = Time.unscaledTime; pitchValue = value; }
        }

        /// <summary>
        /// Read-only in this stub, unlike Unity, where setting time seeks within the clip.
        /// </summary>
        public float time
        {
            get
            {
                if (!playing) return playPosition;
                // A negative pitch moves time forward here, unlike Unity, which plays the clip
                // backwards.
                float t = playPosition + (Time.unscaledTime - playAnchor) * Mathf.Abs(pitchValue);
                return loop && clip != null && clip.length > 0 ? t % clip.length : t;
            }
        }

        public bool isPlaying
        {
            get { return playing && clip != null && isActiveAndEnabled && (loop || time < clip.length); }
        }

        public void Play()
        {
            if (clip == null || !isActiveAndEnabled) return;
            playing = true;
            playPosition = 0f;
            playAnchor = Time.unscaledTime;
        }

        public void Stop()
        {
            playing = false;
            playPosition = 0f;
        }
    }
}
