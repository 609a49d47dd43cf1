// Stand-in for Unity's Resources, TextAsset and AsyncOperation: prefabs (JSON), text assets and blank art placeholders from the output's Resources folder.
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;

namespace UnityEngine
{
    public class TextAsset : Object
    {
        readonly byte[] data;
        internal TextAsset(byte[] bytes) { data = bytes; }
        public string text => Decode(data);

        // UTF-8 text without a leading byte-order mark (also WWW.text).
        internal static string Decode(byte[] bytes)
        {
            string s = Encoding.UTF8.GetString(bytes);
            return s.Length > 0 && s[0] == '\uFEFF' ? s.Substring(1) : s;
        }
    }

    public class AsyncOperation : YieldInstruction
    {
        public bool isDone => true;
    }

    public class ResourceRequest : AsyncOperation
    {
        internal Object loaded;
        public Object asset => loaded;
    }

    public static class Resources
    {
        static readonly Dictionary<string, Object> cache = new Dictionary<string, Object>();

        public static string Root => Path.Combine(AppContext.BaseDirectory, "Resources");

        public static T Load<T>(string path) where T : Object => Load(path, typeof(T)) as T;
        public static Object Load(string path) => Load(path, typeof(Object));
        public static Object Load(string path, Type type)
        {
            if (string.IsNullOrEmpty(path) || type == null) return null;
            path = path.Replace('\\', '/').Trim('/');
            string file = Path.Combine(Root, path);
            bool component = typeof(Component).IsAssignableFrom(type);
            if ((component || type.IsAssignableFrom(typeof(GameObject))) && File.Exists(file + ".prefab"))
            {
                var prefab = (GameObject)Cached("prefab:" + path, () => PrefabLoader.Load(File.ReadAllText(file + ".prefab"), path));
                if (prefab == null) return null;
                return component ? prefab.GetComponent(type) : prefab;
            }
            // Only these three extensions are looked up, whereas Unity also accepts further text
            // extensions for a TextAsset.
            if (type.IsAssignableFrom(typeof(TextAsset)))
                foreach (string ext in new[] { ".json", ".txt", ".bytes" })
                    if (File.Exists(file + ext))
                        return Cached("text:" + path, () => new TextAsset(File.ReadAllBytes(file + ext)) { name = Path.GetFileName(path) });
            if (IsArt(type))
                return Cached(type.FullName + ":" + path, () =>
                {
                    var o = (Object)Activator.CreateInstance(type, true);
                    o.name = Path.GetFileName(path);
                    return o;
                });
            return null;
        }

        // Art that is not shipped: any concrete asset type (not a scene object, text or script data).
        static bool IsArt(Type t) =>
            typeof(Object).IsAssignableFrom(t) && t != typeof(Object) && !t.IsAbstract && !typeof(GameObject).IsAssignableFrom(t)
            && !typeof(Component).IsAssignableFrom(t) && t != typeof(TextAsset) && t.Assembly == typeof(Object).Assembly;

        static Object Cached(string key, Func<Object> make)
        {
            if (cache.TryGetValue(key, out var o) && !Object.IsNull(o)) return o;
            o = make();
            cache[key] = o;
            return o;
        }

        public static ResourceRequest LoadAsync(string path) => LoadAsync(path, typeof(Object));
        /// <summary>
        /// Loads synchronously before returning, so the request is done at once, unlike Unity,
        /// which completes it over later frames.
        /// </summary>
        public static ResourceRequest LoadAsync(string path, Type type) => new ResourceRequest { loaded = Load(path, type) };

        public static void UnloadAsset(Object assetToUnload)
        {
            // A GameObject is left in the cache without complaint, whereas Unity reports an error
            // that UnloadAsset cannot be used on GameObjects. Any other asset just leaves the
            // cache and is made again on its next Load.
            foreach (var p in new List<KeyValuePair<string, Object>>(cache))
                if (ReferenceEquals(p.Value, assetToUnload) && !(assetToUnload is GameObject)) cache.Remove(p.Key);
        }

        internal static void ClearCache() => cache.Clear();
    }
}
