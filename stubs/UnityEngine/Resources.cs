// Stand-in for the Unity engine: Resources.Load (text files, images, placeholder sounds, registered prefabs) and TextAsset.
using System;
using System.Collections.Generic;
using System.IO;

namespace UnityEngine
{
    public class TextAsset : Object
    {
        readonly string m_text;

        public TextAsset(string text) { m_text = text; }

        public string text { get { return m_text; } }

        public override string ToString() { return m_text; }
    }

    public static class Resources
    {
        static readonly Dictionary<string, Func<GameObject>> prefabs = new Dictionary<string, Func<GameObject>>();
        static readonly Dictionary<string, GameObject> built = new Dictionary<string, GameObject>();

        /// <summary>Registers the code that builds a prefab; built once per player run at its first Load, as an asset outside the scene.</summary>
        public static void RegisterPrefab(string name, Func<GameObject> build) { prefabs[name] = build; }

        internal static void Reset()
        {
            foreach (GameObject go in built.Values)
                if (go != null) Engine.MarkDestroyed(go);
            built.Clear();
        }

        static string FilePath(string path, string extension)
        {
            return Path.Combine(Application.dataPath, "Resources", path + extension);
        }

        public static Object Load(string path)
        {
            Object o = LoadPrefab(path);
            if (o == null) o = LoadText(path);
            if (o == null && File.Exists(FilePath(path, ".png"))) o = LoadSprite(path);
            return o;
        }

        public static Object Load(string path, Type systemTypeInstance)
        {
            if (systemTypeInstance == typeof(TextAsset)) return LoadText(path);
            // A missing PNG gives a blank 100 by 100 sprite named after the path in this stub,
            // unlike Unity, which returns null.
            if (systemTypeInstance == typeof(Sprite)) return LoadSprite(path);
            // Every path gives a new AudioClip named after it, whether a file exists or not,
            // unlike Unity, which returns null for a missing asset.
            if (systemTypeInstance == typeof(AudioClip)) return new AudioClip { name = path };
            if (systemTypeInstance == typeof(GameObject)) return LoadPrefab(path);
            Object o = Load(path);
            return systemTypeInstance.IsInstanceOfType(o) ? o : null;
        }

        public static T Load<T>(string path) where T : Object { return Load(path, typeof(T)) as T; }

        static TextAsset LoadText(string path)
        {
            string file = FilePath(path, ".txt");
            if (!File.Exists(file)) return null;
            return new TextAsset(File.ReadAllText(file)) { name = Path.GetFileName(path) };
        }

        static Sprite LoadSprite(string path)
        {
            string file = FilePath(path, ".png");
            Texture2D texture;
            if (File.Exists(file))
            {
                texture = new Texture2D(2, 2);
                texture.LoadImage(File.ReadAllBytes(file));
            }
            else texture = new Texture2D(100, 100);
            Sprite sprite = Sprite.Create(texture, new Rect(0, 0, texture.width, texture.height), new Vector2(0.5f, 0.5f), 1f);
            sprite.name = path;
            return sprite;
        }

        static GameObject LoadPrefab(string path)
        {
            if (built.TryGetValue(path, out GameObject go)) return go;
            if (!prefabs.TryGetValue(path, out Func<GameObject> build)) return null;
            Engine.assetDepth++;
            try { go = build(); }
            finally { Engine.assetDepth--; }
            built[path] = go;
            return go;
        }
    }
}
