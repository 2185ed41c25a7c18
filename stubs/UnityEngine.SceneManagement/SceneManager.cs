// Stand-in for UnityEngine.SceneManagement: scene loading from the host's scene table, the active scene and the loaded event.
using System;
using UnityEngine.Events;

namespace UnityEngine.SceneManagement
{
    public enum LoadSceneMode
    {
        Single = 0,
        Additive = 1
    }

    public struct Scene
    {
        internal Scene(string name, int buildIndex)
        {
            this.name = name;
            this.buildIndex = buildIndex;
        }

        public string name { get; }

        public int buildIndex { get; }

        /// <summary>
        /// Any named scene counts as valid here; Unity checks the scene's handle instead, so a
        /// default Scene is invalid in both.
        /// </summary>
        public bool IsValid()
        {
            return name != null;
        }
    }

    public static class SceneManager
    {
        internal static Scene s_ActiveScene;

        public static event UnityAction<Scene, LoadSceneMode> sceneLoaded;

        public static int sceneCountInBuildSettings { get { return EngineLoop.s_Scenes.Count; } }

        public static Scene GetActiveScene()
        {
            return s_ActiveScene;
        }

        public static void LoadScene(string sceneName)
        {
            EngineLoop.RequestScene(sceneName);
        }

        public static void LoadScene(int sceneBuildIndex)
        {
            EngineLoop.RequestScene(EngineLoop.s_Scenes[sceneBuildIndex].name);
        }

        public static AsyncOperation LoadSceneAsync(string sceneName)
        {
            return new AsyncOperation((frame, allow) =>
            {
                if (frame < 2 || !allow)
                {
                    return false;
                }
                EngineLoop.LoadSceneNow(sceneName);
                return true;
            });
        }

        public static AsyncOperation LoadSceneAsync(int sceneBuildIndex)
        {
            return LoadSceneAsync(EngineLoop.s_Scenes[sceneBuildIndex].name);
        }

        internal static void RaiseSceneLoaded(Scene scene, LoadSceneMode mode)
        {
            sceneLoaded?.Invoke(scene, mode);
        }
    }
}
