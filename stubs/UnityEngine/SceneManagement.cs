// Stand-in for the Unity engine: SceneManager; scenes are setups registered by the program's start.
using System;
using System.Collections.Generic;

namespace UnityEngine.SceneManagement
{
    public static class SceneManager
    {
        internal static readonly Dictionary<string, Action> scenes = new Dictionary<string, Action>();

        /// <summary>Registers the code that builds the scene's objects; run by LoadScene.</summary>
        public static void RegisterScene(string name, Action setup) { scenes[name] = setup; }

        /// <summary>At the end of the frame: destroys the scene's root objects (not those kept on load) and runs the setup.</summary>
        public static void LoadScene(string sceneName) { Engine.pendingScene = sceneName; }
    }
}
