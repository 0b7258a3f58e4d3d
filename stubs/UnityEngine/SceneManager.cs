// Stand-in for the Unity engine (its maker's, not rebuilt here): scene loading, and UnityEngine.UI.
using System;
using System.Collections.Generic;

namespace UnityEngine.SceneManagement
{
    public struct Scene
    {
        public int buildIndex;
    }

    // The scenes in build order; a load happens at the frame's end.
    public static class SceneManager
    {
        public static List<(string name, Action build)> scenes = new();
        internal static int active = -1, pending = -1;

        public static Scene GetActiveScene() => new Scene { buildIndex = active };
        public static void LoadScene(int sceneBuildIndex) => Load(sceneBuildIndex, $"with build index {sceneBuildIndex}");
        public static void LoadScene(string sceneName) => Load(scenes.FindIndex(s => s.name == sceneName), $"'{sceneName}'");
        public static void LoadSceneAsync(int sceneBuildIndex) => LoadScene(sceneBuildIndex);
        public static void LoadSceneAsync(string sceneName) => LoadScene(sceneName);

        static void Load(int index, string scene)
        {
            if (index >= 0 && index < scenes.Count) pending = index;
            else Debug.LogError($"Scene {scene} is not in the build settings.");
        }
    }
}

namespace UnityEngine.UI
{
}
