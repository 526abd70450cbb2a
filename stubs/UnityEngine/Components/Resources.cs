// Stand-in for the Unity engine: plain headless replacement, not Unity's code.
using System.IO;

namespace UnityEngine
{
    public static class Resources
    {
        // Images are read from <EngineHost.resourcesPath>/<path>.png; only the PNG header's size is used.
        public static T Load<T>(string path) where T : Object
        {
            if (typeof(T) != typeof(Sprite) && typeof(T) != typeof(Texture2D)) return null;
            string file = Path.Combine(EngineHost.resourcesPath, path + ".png");
            if (!File.Exists(file)) return null;
            byte[] head = new byte[24];
            using (FileStream stream = File.OpenRead(file)) stream.ReadExactly(head, 0, 24);
            Texture2D texture = new Texture2D(BigEndian(head, 16), BigEndian(head, 20)) { name = Path.GetFileName(path) };
            if (typeof(T) == typeof(Texture2D)) return (T)(Object)texture;
            return (T)(Object)Sprite.Create(texture, new Rect(0, 0, texture.width, texture.height), new Vector2(0.5f, 0.5f));
        }

        static int BigEndian(byte[] b, int i) { return b[i] << 24 | b[i + 1] << 16 | b[i + 2] << 8 | b[i + 3]; }
    }
}
