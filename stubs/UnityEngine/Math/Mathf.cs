// Stand-in for the Unity engine: plain headless replacement, not Unity's code.
using System;

namespace UnityEngine
{
    public static class Mathf
    {
        public const float PI = (float)Math.PI;
        public const float Infinity = float.PositiveInfinity;
        public const float Deg2Rad = PI / 180f;
        public const float Rad2Deg = 180f / PI;

        public static float Sin(float f) => (float)Math.Sin(f);
        public static float Atan2(float y, float x) => (float)Math.Atan2(y, x);
        public static float Sqrt(float f) => (float)Math.Sqrt(f);
        public static float Abs(float f) => Math.Abs(f);
        public static float Max(float a, float b) => a > b ? a : b;
        public static float Clamp(float v, float min, float max) => v < min ? min : v > max ? max : v;
        public static float Clamp01(float v) => v < 0f ? 0f : v > 1f ? 1f : v;
        public static float Lerp(float a, float b, float t) => a + (b - a) * Clamp01(t);
        public static float Round(float f) => (float)Math.Round(f);
        public static int RoundToInt(float f) => (int)Math.Round(f);
        public static float Ceil(float f) => (float)Math.Ceiling(f);
        public static int CeilToInt(float f) => (int)Math.Ceiling(f);
        public static float Floor(float f) => (float)Math.Floor(f);

        /// <summary>
        /// A NaN current or target reaches Math.Sign, which throws ArithmeticException; Unity's
        /// Mathf.Sign gives -1 for NaN, so Unity returns a value instead of throwing.
        /// </summary>
        public static float MoveTowards(float current, float target, float maxDelta) =>
            Math.Abs(target - current) <= maxDelta ? target : current + Math.Sign(target - current) * maxDelta;

        public static float Repeat(float t, float length) => Clamp(t - Floor(t / length) * length, 0f, length);

        // Shortest difference between two angles in degrees, in -180..180.
        public static float DeltaAngle(float current, float target)
        {
            float d = Repeat(target - current, 360f);
            return d > 180f ? d - 360f : d;
        }

        public static float MoveTowardsAngle(float current, float target, float maxDelta)
        {
            float d = DeltaAngle(current, target);
            return -maxDelta < d && d < maxDelta ? target : MoveTowards(current, current + d, maxDelta);
        }

        // 2D gradient (Perlin) noise mapped into 0..1.
        public static float PerlinNoise(float x, float y)
        {
            // Values come from this seeded shuffle, so they differ from Unity's noise at the same
            // x and y, and the result is clamped to 0..1 where Unity's may fall slightly outside.
            int xi = (int)Math.Floor(x), yi = (int)Math.Floor(y), X = xi & 255, Y = yi & 255;
            float xf = x - xi, yf = y - yi, u = Fade(xf), v = Fade(yf);
            float n00 = Grad(Perm[Perm[X] + Y], xf, yf), n10 = Grad(Perm[Perm[X + 1] + Y], xf - 1f, yf);
            float n01 = Grad(Perm[Perm[X] + Y + 1], xf, yf - 1f), n11 = Grad(Perm[Perm[X + 1] + Y + 1], xf - 1f, yf - 1f);
            float a = n00 + (n10 - n00) * u, b = n01 + (n11 - n01) * u;
            return Clamp01((a + (b - a) * v + 1f) * 0.5f); // noise is about -1..1
        }

        private static float Fade(float t) => t * t * t * (t * (t * 6f - 15f) + 10f);

        // One of 8 gradients: (±1,±1), (±1,0), (0,±1).
        private static float Grad(int h, float x, float y) =>
            (h & 4) == 0 ? ((h & 1) == 0 ? x : -x) + ((h & 2) == 0 ? y : -y) : (h & 2) == 0 ? ((h & 1) == 0 ? x : -x) : ((h & 1) == 0 ? y : -y);

        // Fixed shuffle of 0..255, repeated so indexes up to 511 work.
        private static readonly int[] Perm = MakePerm();

        private static int[] MakePerm()
        {
            var r = new System.Random(1234);
            int[] p = new int[512];
            for (int i = 0; i < 256; i++) p[i] = i;
            for (int i = 255; i > 0; i--) { int j = r.Next(i + 1); (p[i], p[j]) = (p[j], p[i]); }
            for (int i = 256; i < 512; i++) p[i] = p[i - 256];
            return p;
        }
    }
}
