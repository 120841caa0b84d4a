// Stand-in for UnityEngine.SceneManagement: no scene files; a load clears the old scene's objects and runs a builder the start or tests registered for that scene name.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine.SceneManagement
{
    public enum LoadSceneMode { Single, Additive }
    public enum UnloadSceneOptions { None, UnloadAllEmbeddedSceneObjects }

    public partial struct Scene : IEquatable<Scene>
    {
        internal int m_Handle;
        internal Scene(int handle) { m_Handle = handle; }
        public int handle => m_Handle;
        internal SceneManager.SceneData Data => SceneManager.Get(m_Handle);
        public string name { get => Data?.name; set { if (Data != null) Data.name = value; } }
        public string path => Data == null ? null : "Assets/Scenes/" + Data.name + ".unity";
        public int buildIndex => Data?.buildIndex ?? -1;
        public bool isLoaded => Data != null && Data.loaded;
        public bool IsValid() => Data != null;
        public int rootCount => GetRootGameObjects().Length;
        public GameObject[] GetRootGameObjects()
        {
            var h = m_Handle;
            return Engine.Roots().Where(g => g.m_Scene.m_Handle == h).ToArray();
        }
        public void GetRootGameObjects(List<GameObject> roots) { roots.Clear(); roots.AddRange(GetRootGameObjects()); }
        public static bool operator ==(Scene a, Scene b) => a.m_Handle == b.m_Handle;
        public static bool operator !=(Scene a, Scene b) => a.m_Handle != b.m_Handle;
        public bool Equals(Scene o) => m_Handle == o.m_Handle;
        public override bool Equals(object o) => o is Scene s && Equals(s);
        public override int GetHashCode() => m_Handle;
    }

    public partial struct LoadSceneParameters
    {
        public LoadSceneMode loadSceneMode;
        public LoadSceneParameters(LoadSceneMode mode) { loadSceneMode = mode; }
    }

    public static partial class SceneManager
    {
        internal class SceneData { public string name; public int buildIndex; public bool loaded; }
        static readonly Dictionary<int, SceneData> s_Scenes = new Dictionary<int, SceneData>();
        static int s_Next = 1, s_Active;
        static readonly List<Action> s_Pending = new List<Action>();

        /// <summary>What each scene holds: a builder by scene name (the start and the tests register them); build index = order of registration.</summary>
        public static readonly Dictionary<string, Action> Builders = new Dictionary<string, Action>();
        static readonly List<string> s_BuildOrder = new List<string>();
        public static void RegisterScene(string name, Action build) { Builders[name] = build; if (!s_BuildOrder.Contains(name)) s_BuildOrder.Add(name); }

        public static event Action<Scene, LoadSceneMode> sceneLoaded;
        public static event Action<Scene> sceneUnloaded;
        public static event Action<Scene, Scene> activeSceneChanged;

        static SceneManager() { ResetScenes(); }
        internal static SceneData Get(int h) => s_Scenes.TryGetValue(h, out var d) ? d : null;
        internal static void ResetScenes()
        {
            s_Scenes.Clear(); s_Pending.Clear();
            s_Active = s_Next++;
            s_Scenes[s_Active] = new SceneData { name = "Main", buildIndex = 0, loaded = true };
        }

        public static int sceneCount => s_Scenes.Values.Count(s => s.loaded);
        public static int sceneCountInBuildSettings => Math.Max(1, s_BuildOrder.Count);
        public static Scene GetActiveScene() => new Scene(s_Active);
        public static bool SetActiveScene(Scene scene)
        {
            if (!scene.isLoaded) return false;
            var old = GetActiveScene(); s_Active = scene.m_Handle; activeSceneChanged?.Invoke(old, scene); return true;
        }
        public static Scene GetSceneAt(int index) => new Scene(s_Scenes.Where(kv => kv.Value.loaded).Select(kv => kv.Key).ElementAtOrDefault(index));
        public static Scene GetSceneByName(string name) => new Scene(s_Scenes.FirstOrDefault(kv => kv.Value.loaded && kv.Value.name == name).Key);
        public static Scene GetSceneByBuildIndex(int index) => new Scene(s_Scenes.FirstOrDefault(kv => kv.Value.loaded && kv.Value.buildIndex == index).Key);
        public static Scene CreateScene(string name)
        {
            int h = s_Next++; s_Scenes[h] = new SceneData { name = name, buildIndex = -1, loaded = true }; return new Scene(h);
        }
        public static void MoveGameObjectToScene(GameObject go, Scene scene)
        {
            if (go.transform.parent != null) throw new ArgumentException("Gameobject is not a root in a scene");
            foreach (var g in go.SelfAndDescendants(true)) g.m_Scene = scene;
        }

        static string NameOf(int buildIndex) => buildIndex >= 0 && buildIndex < s_BuildOrder.Count ? s_BuildOrder[buildIndex] : "Scene" + buildIndex;

        public static void LoadScene(string sceneName) => LoadScene(sceneName, LoadSceneMode.Single);
        public static void LoadScene(int sceneBuildIndex) => LoadScene(NameOf(sceneBuildIndex), LoadSceneMode.Single);
        public static void LoadScene(int sceneBuildIndex, LoadSceneMode mode) => LoadScene(NameOf(sceneBuildIndex), mode);
        /// <summary>Loads at the end of the current frame, as Unity does.</summary>
        public static void LoadScene(string sceneName, LoadSceneMode mode) { var op = new AsyncOperation(); s_Pending.Add(() => DoLoad(sceneName, mode, op)); }
        public static Scene LoadScene(string sceneName, LoadSceneParameters p) { LoadScene(sceneName, p.loadSceneMode); return default; }
        public static AsyncOperation LoadSceneAsync(string sceneName) => LoadSceneAsync(sceneName, LoadSceneMode.Single);
        public static AsyncOperation LoadSceneAsync(int sceneBuildIndex) => LoadSceneAsync(NameOf(sceneBuildIndex), LoadSceneMode.Single);
        public static AsyncOperation LoadSceneAsync(int sceneBuildIndex, LoadSceneMode mode) => LoadSceneAsync(NameOf(sceneBuildIndex), mode);
        public static AsyncOperation LoadSceneAsync(string sceneName, LoadSceneMode mode)
        {
            var op = new AsyncOperation();
            s_Pending.Add(() => DoLoad(sceneName, mode, op));
            return op;
        }
        public static AsyncOperation LoadSceneAsync(string sceneName, LoadSceneParameters p) => LoadSceneAsync(sceneName, p.loadSceneMode);
        public static AsyncOperation UnloadSceneAsync(string sceneName) => UnloadSceneAsync(GetSceneByName(sceneName));
        public static AsyncOperation UnloadSceneAsync(int sceneBuildIndex) => UnloadSceneAsync(GetSceneByBuildIndex(sceneBuildIndex));
        public static AsyncOperation UnloadSceneAsync(Scene scene)
        {
            var op = new AsyncOperation();
            s_Pending.Add(() => { Unload(scene); op.Complete(); });
            return op;
        }
        public static AsyncOperation UnloadSceneAsync(Scene scene, UnloadSceneOptions options) => UnloadSceneAsync(scene);

        static void Unload(Scene scene)
        {
            if (!scene.isLoaded) return;
            foreach (var g in scene.GetRootGameObjects()) if (!g.m_DontDestroy) Engine.DestroyNow(g);
            scene.Data.loaded = false;
            sceneUnloaded?.Invoke(scene);
            if (s_Active == scene.m_Handle) { var next = s_Scenes.FirstOrDefault(kv => kv.Value.loaded).Key; if (next != 0) s_Active = next; }
        }
        static void DoLoad(string name, LoadSceneMode mode, AsyncOperation op)
        {
            if (!Builders.ContainsKey(name) && !s_BuildOrder.Contains(name)) Debug.LogWarning("Scene '" + name + "' has no builder; it loads empty.");
            int h = s_Next++;
            s_Scenes[h] = new SceneData { name = name, buildIndex = s_BuildOrder.IndexOf(name), loaded = true };
            var scene = new Scene(h);
            if (mode == LoadSceneMode.Single)
            {
                foreach (var kv in s_Scenes.Where(kv => kv.Key != h && kv.Value.loaded).ToList())
                {
                    var old = new Scene(kv.Key);
                    foreach (var g in old.GetRootGameObjects()) if (g.m_DontDestroy) foreach (var d in g.SelfAndDescendants(true)) d.m_Scene = scene; // kept across loads
                    Unload(old);
                }
                var prev = GetActiveScene(); s_Active = h; activeSceneChanged?.Invoke(prev, scene);
                Time.s_LevelLoad = Time.s_Time;
            }
            int keep = s_Active; s_Active = h;
            try { if (Builders.TryGetValue(name, out var b)) b(); }
            catch (Exception e) { Engine.Report(e); }
            finally { if (mode == LoadSceneMode.Additive) s_Active = keep; }
            sceneLoaded?.Invoke(scene, mode);
            op.Complete();
        }
        internal static void ProcessLoads()
        {
            while (s_Pending.Count > 0) { var a = s_Pending[0]; s_Pending.RemoveAt(0); a(); }
        }
    }
}
