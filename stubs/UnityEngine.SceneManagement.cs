// A stand-in for the Unity engine's scene loading (namespace UnityEngine.SceneManagement), not Unity's
// code: scenes are built by code that the host registers by name, as Unity's build settings list them.
using System;
using System.Collections.Generic;

namespace UnityEngine.SceneManagement
{
    public struct Scene
    {
        public string name { get; internal set; }
    }

    public static class SceneManager
    {
        static readonly Dictionary<string, Action> builders = new Dictionary<string, Action>();
        static string active, pending;

        /// <summary>Registers the code that builds the scene of that name.</summary>
        public static void AddScene(string sceneName, Action build) => builders[sceneName] = build;

        public static Scene GetActiveScene() => new Scene { name = active };

        /// <summary>Asked for during a frame, the load happens at the end of that frame; else at once.</summary>
        public static void LoadScene(string sceneName)
        {
            pending = sceneName;
            if (!PlayerLoop.inFrame) LoadPending();
        }

        internal static void LoadPending()
        {
            if (pending == null) return;
            var build = builders[pending];
            active = pending;
            pending = null;
            PlayerLoop.Clear();
            build();
        }
    }
}
