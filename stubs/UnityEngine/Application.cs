// Stand-in for the Unity engine: Application (data folders, Quit).
using System;
using System.IO;

namespace UnityEngine
{
    public static class Application
    {
        public static string dataPath { get { return AppContext.BaseDirectory.TrimEnd(Path.DirectorySeparatorChar, Path.AltDirectorySeparatorChar); } }

        public static string streamingAssetsPath { get { return Path.Combine(dataPath, "StreamingAssets"); } }

        public static string persistentDataPath
        {
            get
            {
                // Unlike Unity, the environment variable PERSISTENT_DATA_PATH, when it is set and
                // not empty, chooses the folder.
                string path = Environment.GetEnvironmentVariable("PERSISTENT_DATA_PATH");
                if (string.IsNullOrEmpty(path))
                    path = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.UserProfile), ".config", "unity3d", "HiddenObjectGame");
                Directory.CreateDirectory(path);
                return path;
            }
        }

        /// <summary>Ends the console player after the current command.</summary>
        public static void Quit() { Engine.quit = true; }
    }
}
