// Stand-in for the engine (UnityEngine.SceneManagement): scenes are registered by name by the
// player (player/Scenes.cs says what each holds); a load asked for during a frame happens at its
// end, replacing the loaded scene's objects but those kept across loads.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public class AsyncOperation : YieldInstruction
    {
        public bool isDone { get; internal set; }
        public float progress { get; internal set; }
    }
}

namespace UnityEngine.SceneManagement
{
    public enum LoadSceneMode
    {
        Single = 0,
        Additive = 1
    }

    public static class SceneManager
    {
        static readonly Dictionary<string, Action> scenes = new Dictionary<string, Action>();
        static readonly List<(string, AsyncOperation)> pending = new List<(string, AsyncOperation)>();

        /// <summary>The name of the last scene loaded.</summary>
        public static string loadedScene { get; private set; }

        public static void Register(string sceneName, Action build)
        {
            scenes[sceneName] = build;
        }

        public static void LoadScene(string sceneName)
        {
            LoadSceneAsync(sceneName, LoadSceneMode.Single);
        }

        public static AsyncOperation LoadSceneAsync(string sceneName)
        {
            return LoadSceneAsync(sceneName, LoadSceneMode.Single);
        }

        public static AsyncOperation LoadSceneAsync(string sceneName, LoadSceneMode mode)
        {
            if (!scenes.ContainsKey(sceneName))
            {
                Debug.LogError("Scene '" + sceneName + "' couldn't be loaded because it has not been added to the build settings");
                return null;
            }
            AsyncOperation operation = new AsyncOperation();
            pending.Add((sceneName, operation));
            return operation;
        }

        /// <summary>Loads the scenes asked for during the frame (the player's first scene too).</summary>
        public static void LoadPending()
        {
            foreach ((string sceneName, AsyncOperation operation) in pending.ToArray())
            {
                pending.RemoveAt(0);
                loadedScene = sceneName;
                Engine.BuildScene(scenes[sceneName]);
                operation.progress = 1;
                operation.isDone = true;
            }
        }
    }
}
