// Stand-in for the Unity engine: plain headless replacement, not Unity's code.
namespace UnityEngine
{
    public class ParticleSystem : Component
    {
        // Plays from the start, as a system with Unity's default playOnAwake does.
        bool playing = true;
        bool emitting = true;
        MinMaxCurve emissionRate = new MinMaxCurve(10f);

        public float startLifetime = 5f;

        public bool isPlaying { get { return playing; } }
        public bool isStopped { get { return !playing; } }
        public void Play() { playing = true; }
        public void Stop() { playing = false; }

        [System.Obsolete("enableEmission property is deprecated. Use emission.enabled instead.")]
        public bool enableEmission { get { return emitting; } set { emitting = value; } }

        public EmissionModule emission { get { return new EmissionModule(this); } }

        public struct EmissionModule
        {
            readonly ParticleSystem system;
            internal EmissionModule(ParticleSystem system) { this.system = system; }

            public bool enabled { get { return system.emitting; } set { system.emitting = value; } }
            public MinMaxCurve rate { get { return system.emissionRate; } set { system.emissionRate = value; } }
        }

        public struct MinMaxCurve
        {
            public float constant;
            public MinMaxCurve(float constant) { this.constant = constant; }
        }
    }
}
