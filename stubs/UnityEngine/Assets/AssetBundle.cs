// Stand-in for Unity's AssetBundle: the engine's bundle files can't be read here, so a bundle file is this stand-in's own form, a JSON object of its assets by name (each the asset's serialized fields); prefabs are blank, art is a placeholder.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Newtonsoft.Json.Linq;

namespace UnityEngine
{
    /// <summary>
    /// A bundle read from a JSON file: { "AssetName": { fields... } }. LoadAsset of a
    /// ScriptableObject gives a new one with those fields; of a GameObject or component, a prefab
    /// (inactive, its copies by Instantiate active) with them; of art, a blank placeholder. Names
    /// the bundle does not hold give null, as in Unity.
    /// </summary>
    public partial class AssetBundle : Object
    {
        readonly JObject m_Assets;
        readonly Dictionary<string, Object> m_Loaded = new Dictionary<string, Object>();
        GameObject m_PrefabRoot;

        AssetBundle(JObject assets, string name) { m_Assets = assets; m_Name = name; }

        public static AssetBundle LoadFromFile(string path)
        {
            try
            {
                return new AssetBundle(JObject.Parse(File.ReadAllText(path)), Path.GetFileNameWithoutExtension(path));
            }
            catch (Exception e)
            {
                Debug.LogWarning("AssetBundle: cannot load " + path + ": " + e.Message);
                return null;
            }
        }
        public static AssetBundleCreateRequest LoadFromFileAsync(string path) { var r = new AssetBundleCreateRequest { m_Bundle = LoadFromFile(path) }; r.Complete(); return r; }
        public static AssetBundle LoadFromMemory(byte[] binary)
        {
            try { return new AssetBundle(JObject.Parse(System.Text.Encoding.UTF8.GetString(binary)), "memory"); }
            catch (Exception) { return null; }
        }
        public static AssetBundleCreateRequest LoadFromMemoryAsync(byte[] binary) { var r = new AssetBundleCreateRequest { m_Bundle = LoadFromMemory(binary) }; r.Complete(); return r; }

        public T LoadAsset<T>(string name) where T : Object => (T)LoadAsset(name, typeof(T));
        public Object LoadAsset(string name) => LoadAsset(name, typeof(Object));
        public Object LoadAsset(string name, Type type)
        {
            string key = Key(name);
            if (key == null) return null;
            if (m_Loaded.TryGetValue(key, out var loaded) && Alive(loaded) && type.IsInstanceOfType(loaded)) return loaded;
            Object asset = Make(key, type);
            if (asset != null) m_Loaded[key] = asset;
            return asset;
        }
        public AssetBundleRequest LoadAssetAsync<T>(string name) => LoadAssetAsync(name, typeof(T));
        public AssetBundleRequest LoadAssetAsync(string name, Type type) { var r = new AssetBundleRequest { asset = LoadAsset(name, type) }; r.Complete(); return r; }
        public T[] LoadAllAssets<T>() where T : Object => GetAllAssetNames().Select(LoadAsset<T>).Where(x => x != null).ToArray();
        public Object[] LoadAllAssets() => GetAllAssetNames().Select(LoadAsset).Where(x => x != null).ToArray();
        public string[] GetAllAssetNames() => m_Assets.Properties().Select(p => p.Name).ToArray();
        public bool Contains(string name) => Key(name) != null;
        public void Unload(bool unloadAllLoadedObjects)
        {
            if (unloadAllLoadedObjects) { foreach (var o in m_Loaded.Values) if (Alive(o)) Destroy(o); if (Alive(m_PrefabRoot)) Destroy(m_PrefabRoot); }
            m_Loaded.Clear();
        }
        public static void UnloadAllAssetBundles(bool unloadAllObjects) { }

        /// <summary>The bundle's name for an asset: exact, else by file name without folder or extension, case-insensitive.</summary>
        string Key(string name)
        {
            if (string.IsNullOrEmpty(name)) return null;
            if (m_Assets.ContainsKey(name)) return name;
            string bare = Path.GetFileNameWithoutExtension(name.Replace('\\', '/'));
            return m_Assets.Properties().Select(p => p.Name).FirstOrDefault(n =>
                string.Equals(n, name, StringComparison.OrdinalIgnoreCase) ||
                string.Equals(Path.GetFileNameWithoutExtension(n.Replace('\\', '/')), bare, StringComparison.OrdinalIgnoreCase));
        }

        Object Make(string key, Type type)
        {
            string json = m_Assets[key].ToString();
            // Prefabs (and those the asset's fields name) live under one inactive root: assets, not scene objects.
            if (!Alive(m_PrefabRoot)) { m_PrefabRoot = new GameObject("AssetBundle " + name); m_PrefabRoot.SetActive(false); }
            if (typeof(ScriptableObject).IsAssignableFrom(type) && !type.IsAbstract)
            {
                var so = ScriptableObject.CreateInstance(type);
                so.name = key;
                JsonUtility.Overwrite(json, so, m_PrefabRoot);
                return so;
            }
            if (type == typeof(GameObject) || type == typeof(Object) || typeof(Component).IsAssignableFrom(type) && !type.IsAbstract)
            {
                var go = new GameObject(key);
                go.transform.SetParent(m_PrefabRoot.transform, false);
                if (type == typeof(GameObject) || type == typeof(Object)) return go;
                if (type == typeof(Transform)) return go.transform;
                var c = go.AddComponent(type);
                JsonUtility.Overwrite(json, c, go);
                return c;
            }
            return SceneFill.Placeholder(type, key);
        }
    }
    public partial class AssetBundleCreateRequest : AsyncOperation { internal AssetBundle m_Bundle; public AssetBundle assetBundle => m_Bundle; }
    public partial class AssetBundleRequest : ResourceRequest { public Object[] allAssets => asset != null ? new[] { asset } : new Object[0]; }
}
