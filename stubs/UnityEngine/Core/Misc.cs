// Stand-in for the Unity engine: plain headless replacement, not Unity's code.
using System;
using System.Collections.Generic;
using System.IO;

namespace UnityEngine
{
    public enum SendMessageOptions { RequireReceiver, DontRequireReceiver }

    public enum CursorMode { Auto }

    public static class Cursor
    {
        public static void SetCursor(Texture2D texture, Vector2 hotspot, CursorMode cursorMode) { EngineHost.cursor = texture; }
    }

    public static class PlayerPrefs
    {
        /// <summary>
        /// Values live only in this dictionary for the life of the process, and EngineHost.Reset
        /// clears them; Unity's PlayerPrefs keeps them on disk between runs.
        /// </summary>
        internal static Dictionary<string, string> prefs = new Dictionary<string, string>();

        public static string GetString(string key) { string v; return prefs.TryGetValue(key, out v) ? v : ""; }
        public static void SetString(string key, string value) { prefs[key] = value; }
    }

    public static class Application
    {
        static string dataPath = Path.Combine(Path.GetTempPath(), "UnityStandIn");

        // A host may point it elsewhere; the folder is made when read, as Unity's exists.
        public static string persistentDataPath
        {
            get { Directory.CreateDirectory(dataPath); return dataPath; }
            set { dataPath = value; }
        }

        /// <summary>
        /// Only a flag for the host is set and nothing stops, while a Unity player shuts down on
        /// Quit.
        /// </summary>
        public static void Quit() { EngineHost.quitRequested = true; }
    }

    public static class Debug
    {
        public static void Log(object message) { Console.WriteLine(message); }
        public static void LogWarning(object message) { Console.WriteLine("Warning: " + message); }
        public static void LogError(object message) { Console.WriteLine("Error: " + message); }
        /// <summary>
        /// DrawRay and the Gizmos methods below draw nothing here, while Unity draws their lines in
        /// the editor.
        /// </summary>
        public static void DrawRay(Vector3 start, Vector3 dir, Color color) { }
    }

    public static class Gizmos
    {
        public static Color color { get; set; }
        public static void DrawWireCube(Vector3 center, Vector3 size) { }
        public static void DrawWireSphere(Vector3 center, float radius) { }
        public static void DrawLine(Vector3 from, Vector3 to) { }
    }

    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
    public sealed class RequireComponent : Attribute
    {
        public Type m_Type0;
        public RequireComponent(Type requiredComponent) { m_Type0 = requiredComponent; }
    }

    [AttributeUsage(AttributeTargets.Class)]
    public sealed class ExecuteInEditMode : Attribute { }

    [AttributeUsage(AttributeTargets.Field)]
    public sealed class HideInInspector : Attribute { }

    // Layer names come from the project's settings, ProjectSettings/TagManager.asset next to this assembly.
    public struct LayerMask
    {
        static string[] names;
        int mask;

        public static implicit operator int(LayerMask m) { return m.mask; }
        public static implicit operator LayerMask(int i) { return new LayerMask { mask = i }; }

        public static int NameToLayer(string layerName)
        {
            return layerName == "" ? -1 : Array.IndexOf(Names, layerName);
        }

        public static string LayerToName(int layer) { return layer >= 0 && layer < 32 ? Names[layer] : ""; }

        static string[] Names { get { return names ?? (names = Load()); } }

        static string[] Load()
        {
            var r = new string[32];
            Array.Fill(r, "");
            string path = Path.Combine(AppContext.BaseDirectory, "ProjectSettings", "TagManager.asset");
            if (!File.Exists(path)) { Debug.LogWarning("No layer names: " + path + " is missing."); return r; }
            bool inLayers = false;
            int n = 0;
            foreach (string line in File.ReadAllLines(path))
            {
                string s = line.Trim();
                if (s == "layers:") { inLayers = true; continue; }
                if (!inLayers) continue;
                if (!s.StartsWith("-") || n >= 32) break;
                r[n++] = s.Substring(1).Trim();
            }
            return r;
        }
    }
}
