// Stand-in for the Unity engine: plain headless replacement, not Unity's code.
namespace UnityEngine
{
    public struct Rect
    {
        public float height;

        public Rect(float x, float y, float width, float height) { this.height = height; }
    }
}
