// Stand-in for the Unity engine: plain headless replacement, not Unity's code.
using System.Collections.Generic;

namespace UnityEngine
{
    // Fed by EngineHost.SetAxis / SetButton; edges are taken at the start of each frame.
    public static class Input
    {
        internal static Dictionary<string, float> axes = new Dictionary<string, float>();
        internal static HashSet<string> held = new HashSet<string>();
        static HashSet<string> last = new HashSet<string>(), down = new HashSet<string>();

        public static float GetAxisRaw(string axisName) { float v; return axes.TryGetValue(axisName, out v) ? v : 0f; }
        public static bool GetButton(string buttonName) { return held.Contains(buttonName); }
        public static bool GetButtonDown(string buttonName) { return down.Contains(buttonName); }

        internal static void NextFrame()
        {
            down = new HashSet<string>(held);
            down.ExceptWith(last);
            last = new HashSet<string>(held);
        }

        internal static void Reset()
        {
            axes.Clear();
            held.Clear();
            last.Clear();
            down.Clear();
        }
    }
}
