// Stand-in for the Unity engine: Resources (text read from the Resources folder, prefabs from the host's
// prefab list, blank art and sound) and the asset types.
using System;
using System.IO;
using System.Linq;

namespace UnityEngine
{
    public class TextAsset : Object
    {
        readonly string m_Text;
        public TextAsset() : this("") { }
        public TextAsset(string text) { m_Text = text; }
        public string text { get { return m_Text; } }
        public byte[] bytes { get { return System.Text.Encoding.UTF8.GetBytes(m_Text); } }
    }

    /// <summary>Blank art: keeps its name and nothing else.</summary>
    public class Texture : Object { public int width { get; set; } public int height { get; set; } }
    public class Texture2D : Texture { public Texture2D() { } public Texture2D(int w, int h) { width = w; height = h; } }
    public class Sprite : Object
    {
        public Texture2D texture { get; set; }
        public Rect rect { get; set; }
        public Bounds bounds { get; set; }
    }
    public class Material : Object { public Color color { get; set; } = Color.white; }
    /// <summary>
    /// Always makes a new shader with the given name, where Unity returns null for a shader it
    /// cannot find.
    /// </summary>
    public class Shader : Object { public static Shader Find(string name) { return new Shader { name = name }; } }
    public class Font : Object { }
    /// <summary>Blank sound: keeps its name and a length.</summary>
    public class AudioClip : Object { public float length { get; set; } = 1f; }
    public class RuntimeAnimatorController : Object { }

    public static class Resources
    {
        static string root;

        /// <summary>The Resources folder (src/Assets/Resources), found above the program unless set.</summary>
        public static string Root
        {
            get
            {
                if (root != null) return root;
                string env = Environment.GetEnvironmentVariable("GAME_RESOURCES");
                if (!string.IsNullOrEmpty(env)) return root = env;
                foreach (string start in new[] { AppContext.BaseDirectory, Directory.GetCurrentDirectory() })
                    for (DirectoryInfo d = new DirectoryInfo(start); d != null; d = d.Parent)
                    {
                        string candidate = Path.Combine(d.FullName, "src", "Assets", "Resources");
                        if (Directory.Exists(candidate)) return root = candidate;
                    }
                return root = Path.Combine(Directory.GetCurrentDirectory(), "Resources");
            }
            set { root = value; }
        }

        static readonly string[] TextExtensions = { ".txt", ".csv", ".json", ".bytes", ".xml", ".html", ".htm", ".yaml" };

        static string TextFile(string path)
        {
            return TextExtensions.Select(ext => Path.Combine(Root, path + ext)).FirstOrDefault(File.Exists);
        }

        public static T Load<T>(string path) where T : Object { return Load(path, typeof(T)) as T; }

        public static Object Load(string path) { return Load(path, typeof(Object)); }

        public static Object Load(string path, Type type)
        {
            if (string.IsNullOrEmpty(path)) return null;
            if (type == typeof(GameObject)) return Engine.LoadPrefab(path);
            if (type == typeof(TextAsset))
            {
                string file = TextFile(path);
                return file == null ? null : new TextAsset(File.ReadAllText(file)) { name = Path.GetFileName(path) };
            }
            if (type == typeof(Object))
            {
                Object found = Engine.LoadPrefab(path);
                if (found != null) return found;
                return TextFile(path) != null ? Load(path, typeof(TextAsset)) : null;
            }
            if (typeof(Component).IsAssignableFrom(type))
            {
                GameObject prefab = Engine.LoadPrefab(path);
                return prefab == null ? null : prefab.GetComponent(type);
            }
            if (type.IsAbstract) return null;
            // Any other concrete type gives a new blank asset named after the path even when
            // nothing lies there, unlike Unity, which returns null for a path with no asset.
            var asset = (Object)Activator.CreateInstance(type, true);
            asset.name = Path.GetFileName(path);
            return asset;
        }

        public static T[] LoadAll<T>(string path) where T : Object
        {
            // Gives only the one object Load finds at the path, not every asset in a folder as
            // Unity's LoadAll does.
            T one = Load<T>(path);
            return one == null ? new T[0] : new[] { one };
        }

        public static void UnloadAsset(Object asset) { }

        public static AsyncOperation UnloadUnusedAssets() { return new AsyncOperation(true); }
    }
}
