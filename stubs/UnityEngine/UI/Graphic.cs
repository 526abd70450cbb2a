// Stand-in for the Unity engine: plain headless replacement, not Unity's code.
namespace UnityEngine
{
    public class CanvasRenderer : Component
    {
        // Alpha tween from CrossFadeAlpha, computed from the clock when read.
        float fromAlpha = 1f, toAlpha = 1f, fadeStart, fadeDuration;
        bool fadeUnscaled;

        float now { get { return fadeUnscaled ? Time.unscaledTime : Time.time; } }

        public float GetAlpha()
        {
            if (fadeDuration <= 0f) return toAlpha;
            float t = (now - fadeStart) / fadeDuration;
            return t >= 1f ? toAlpha : fromAlpha + (toAlpha - fromAlpha) * Mathf.Max(t, 0f);
        }

        internal void FadeAlpha(float alpha, float duration, bool ignoreTimeScale)
        {
            fromAlpha = GetAlpha();
            toAlpha = alpha;
            fadeUnscaled = ignoreTimeScale;
            fadeStart = now;
            fadeDuration = duration;
        }
    }
}

namespace UnityEngine.UI
{
    public class Graphic : Behaviour
    {
        /// <summary>
        /// This is a plain field in the stub, whereas Unity's Graphic.color is a property whose
        /// setter also marks the graphic for redraw.
        /// </summary>
        public Color color = Color.white;

        public CanvasRenderer canvasRenderer
        {
            get
            {
                CanvasRenderer r = GetComponent<CanvasRenderer>();
                if (r == null) r = gameObject.AddComponent<CanvasRenderer>();
                return r;
            }
        }

        public bool IsActive() { return isActiveAndEnabled; }

        public void CrossFadeAlpha(float alpha, float duration, bool ignoreTimeScale)
        {
            canvasRenderer.FadeAlpha(alpha, duration, ignoreTimeScale);
        }
    }

    public class Image : Graphic
    {
        public Sprite sprite;
    }

    public class Text : Graphic
    {
        public string text = "";
    }
}
