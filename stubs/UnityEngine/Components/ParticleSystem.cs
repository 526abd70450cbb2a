// Stand-in for the Unity engine: plain headless replacement, not Unity's code.
namespace UnityEngine
{
    public class ParticleSystem : Component
    {
        // Plays from the start, as a system with Unity's default playOnAwake does.
        bool playing = true;

        public float startLifetime = 5f;

        public bool isPlaying { get { return playing; } }
        public bool isStopped { get { return !playing; } }
        public void Play() { playing = true; }
        public void Stop() { playing = false; }

        [System.Obsolete("enableEmission property is deprecated. Use emission.enabled instead.")]
        public bool enableEmission { get; set; } = true;

        // Nothing reads the emission back, so the module keeps no link to the system.
        public EmissionModule emission { get { return new EmissionModule(); } }

        public struct EmissionModule
        {
            public MinMaxCurve rate;
        }

        public struct MinMaxCurve
        {
            public MinMaxCurve(float constant) { }
        }
    }
}
