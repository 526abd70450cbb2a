// Stand-in for the Unity engine: plain headless replacement, not Unity's code.
using System;

namespace UnityEngine.SceneManagement
{
    public struct Scene
    {
        public string name { get; internal set; }
    }

    public enum LoadSceneMode { Single }

    public static class SceneManager
    {
        public static event Action<Scene, LoadSceneMode> sceneLoaded;

        public static Scene GetActiveScene() { return new Scene { name = EngineHost.sceneName }; }

        // Happens at the end of the frame (EngineHost.LoadScene does the work).
        public static void LoadScene(string sceneName) { EngineHost.pendingScene = sceneName; }

        internal static void RaiseLoaded()
        {
            if (sceneLoaded != null) sceneLoaded(GetActiveScene(), LoadSceneMode.Single);
        }

        internal static void Reset() { sceneLoaded = null; }
    }
}
