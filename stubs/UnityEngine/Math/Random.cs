// Stand-in for the Unity engine: plain headless replacement, not Unity's code.
namespace UnityEngine
{
    public static class Random
    {
        private static System.Random rng = new System.Random();

        // Tests seed this for repeatable runs.
        public static void InitState(int seed) { rng = new System.Random(seed); }

        // 0..1, both ends included.
        public static float value => rng.Next(0x1000001) / (float)0x1000000;

        // Top excluded; equal bounds give min.
        public static int Range(int min, int max) =>
            min == max ? min : (int)(min + (long)(rng.NextDouble() * ((long)max - min)));

        // Both ends included.
        public static float Range(float min, float max) => min + (max - min) * value;

        public static Vector3 insideUnitSphere
        {
            get
            {
                while (true)
                {
                    var v = new Vector3(Range(-1f, 1f), Range(-1f, 1f), Range(-1f, 1f));
                    if (v.sqrMagnitude <= 1f) return v;
                }
            }
        }
    }
}
