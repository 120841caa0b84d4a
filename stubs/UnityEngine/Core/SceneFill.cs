// Stand-in for what a Unity scene would hold: fills a new component's serialized fields (Unity's serializer rules; a field of a type a parent carries refers to it), applies src/Resources/Scene/<Type>.json; and Instantiate's deep copy.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    /// <summary>
    /// Unity leaves an unassigned object reference null; this class instead makes new objects for
    /// such fields (placeholder assets, ScriptableObjects, child GameObjects with components) and
    /// applies JSON read through Resources.ReadSceneJson.
    /// </summary>
    internal static class SceneFill
    {
        /// <summary>How deep new objects are made for null reference fields.</summary>
        public static int MaxDepth = 5;
        /// <summary>Types of the stand-ins themselves (their fields are not a scene's to fill).</summary>
        internal static bool IsStandIn(Type t)
        {
            var ns = t.Namespace ?? "";
            return ns == "UnityEngine" || ns.StartsWith("UnityEngine.") || ns == "TMPro" || ns.StartsWith("DG.Tweening") || ns.StartsWith("Cysharp.");
        }
        static readonly Dictionary<Type, FieldInfo[]> s_Fields = new Dictionary<Type, FieldInfo[]>();

        internal static bool IsSerializedField(FieldInfo f)
        {
            if (f.IsStatic || f.IsInitOnly || f.IsLiteral || f.IsDefined(typeof(NonSerializedAttribute), false)) return false;
            bool reference = f.IsDefined(typeof(SerializeReference), false);
            if (!(f.IsPublic || reference || f.IsDefined(typeof(SerializeField), false))) return false;
            return reference || IsSerializableType(f.FieldType);
        }
        internal static bool IsSerializableType(Type t)
        {
            if (t.IsPrimitive || t.IsEnum || t == typeof(string)) return true;
            if (typeof(Object).IsAssignableFrom(t)) return true;
            if (t.IsArray) return t.GetArrayRank() == 1 && IsSerializableElement(t.GetElementType());
            if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>)) return IsSerializableElement(t.GetGenericArguments()[0]);
            if (t.IsInterface || t.IsPointer || typeof(Delegate).IsAssignableFrom(t)) return false;
            if (t.IsAbstract) return false;
            if (t.IsGenericType && typeof(IDictionary).IsAssignableFrom(t)) return false;
            return t.IsDefined(typeof(SerializableAttribute), false) && (t.Namespace == null || !t.Namespace.StartsWith("System"));
        }
        static bool IsSerializableElement(Type t) => !t.IsArray && !(t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>)) && IsSerializableType(t);

        /// <summary>Serialized fields of a type, base classes first, as Unity's serializer sees them.</summary>
        internal static FieldInfo[] SerializedFields(Type type)
        {
            lock (s_Fields)
            {
                if (s_Fields.TryGetValue(type, out var r)) return r;
                var chain = new List<Type>();
                for (var t = type; t != null && t != typeof(object) && t != typeof(Object); t = t.BaseType) chain.Insert(0, t);
                r = chain.SelectMany(t => t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)).Where(IsSerializedField).ToArray();
                s_Fields[type] = r;
                return r;
            }
        }

        [ThreadStatic] static int t_Budget;
        /// <summary>What the scene JSON of the object being filled says of the field whose component is being made.</summary>
        [ThreadStatic] static Newtonsoft.Json.Linq.JObject t_Given;
        [ThreadStatic] static Type t_GivenFor;

        /// <summary>A new component: fill null serialized fields, then apply Resources/Scene/&lt;Type&gt;.json.</summary>
        internal static void FillNew(Component c, int depth)
        {
            bool top = t_Budget <= 0;
            if (top) t_Budget = 3000;
            Newtonsoft.Json.Linq.JObject given = null;
            if (c.GetType() == t_GivenFor) { given = t_Given; t_Given = null; t_GivenFor = null; }
            try
            {
                FillObject(c, depth, c.m_GameObject, true, 0, given);
                ApplySceneJson(c, c.m_GameObject);
            }
            finally { if (top) t_Budget = 0; }
        }
        internal static void FillAsset(ScriptableObject so, int depth)
        {
            FillObject(so, depth, null, true, 0);
            ApplySceneJson(so, null);
        }
        internal static void ApplySceneJson(Object target, GameObject owner)
        {
            var text = Resources.ReadSceneJson(target.GetType().Name);
            if (text == null) return;
            try { JsonUtility.Overwrite(text, target, owner); }
            catch (Exception e) { Debug.LogError("Scene/" + target.GetType().Name + ".json: " + e.Message); }
        }

        static readonly Dictionary<Type, Newtonsoft.Json.Linq.JObject> s_SceneJson = new Dictionary<Type, Newtonsoft.Json.Linq.JObject>();
        /// <summary>The type a scene holds in a field, as the JSON given for the target by its owner's scene JSON, or the
        /// target's own Scene JSON, names it ("$type": a subclass of the field's type), else the field's type.</summary>
        static Type SceneType(object target, string field, Type ft, Newtonsoft.Json.Linq.JObject given)
        {
            if (given?[field] is Newtonsoft.Json.Linq.JObject named && named["$type"] != null) return NamedType(named, ft);
            Newtonsoft.Json.Linq.JObject json;
            lock (s_SceneJson)
                if (!s_SceneJson.TryGetValue(target.GetType(), out json))
                {
                    var text = Resources.ReadSceneJson(target.GetType().Name);
                    try { json = text == null ? null : Newtonsoft.Json.Linq.JObject.Parse(text); } catch { json = null; }
                    s_SceneJson[target.GetType()] = json;
                }
            return NamedType(json?[field] as Newtonsoft.Json.Linq.JObject, ft);
        }
        /// <summary>The subclass of ft that a scene JSON object names with "$type", else ft.</summary>
        internal static Type NamedType(Newtonsoft.Json.Linq.JObject jo, Type ft)
        {
            var name = jo?["$type"]?.ToString();
            if (name == null) return ft;
            var t = AppDomain.CurrentDomain.GetAssemblies().SelectMany(a => { try { return a.GetTypes(); } catch { return Type.EmptyTypes; } })
                .FirstOrDefault(x => (x.FullName == name || x.Name == name) && ft.IsAssignableFrom(x));
            return t ?? ft;
        }
        /// <summary>What the editor makes for a field of an abstract UI type; other types stay.</summary>
        internal static Type ConcreteFor(Type ft) => ft.IsAbstract && s_Concrete.TryGetValue(ft.FullName, out var c) ? Type.GetType(c) : ft;

        static readonly Dictionary<Type, bool> s_Singleton = new Dictionary<Type, bool>();
        /// <summary>A type that keeps a static reference to an instance of itself stands once in a scene: fields of that type get the existing one.</summary>
        static bool IsSingleton(Type t)
        {
            lock (s_Singleton)
            {
                if (s_Singleton.TryGetValue(t, out var r)) return r;
                const BindingFlags F = BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.FlattenHierarchy;
                r = false;
                for (var b = t; b != null && !IsStandIn(b); b = b.BaseType)
                    if (b.GetFields(F).Any(f => f.FieldType.IsAssignableFrom(t) && f.FieldType != typeof(object) && !IsStandIn(f.FieldType)) || b.GetProperties(F).Any(p => p.PropertyType.IsAssignableFrom(t) && p.PropertyType != typeof(object) && !IsStandIn(p.PropertyType))) { r = true; break; }
                s_Singleton[t] = r;
                return r;
            }
        }

        static bool IsPlaceholderType(Type t) => t == typeof(Sprite) || t == typeof(Texture2D) || t == typeof(Texture) || t == typeof(AudioClip) || t == typeof(Font) || t == typeof(Material) || t == typeof(Audio.AudioMixer) || t == typeof(AnimationClip);
        internal static Object Placeholder(Type t, string name)
        {
            if (t == typeof(Sprite)) { var s = Sprite.Create(new Texture2D(2, 2) { name = name }, new Rect(0, 0, 2, 2), new Vector2(0.5f, 0.5f)); s.name = name; return s; }
            if (t == typeof(Texture2D) || t == typeof(Texture)) return new Texture2D(2, 2) { name = name };
            if (t == typeof(AudioClip)) return AudioClip.Create(name, 1, 1, 44100, false);
            if (t == typeof(Font)) return new Font(name);
            if (t == typeof(Material)) return new Material((Shader)null) { name = name };
            if (t == typeof(Audio.AudioMixer)) return new Audio.AudioMixer { name = name };
            if (t == typeof(AnimationClip)) return new AnimationClip { name = name };
            return null;
        }

        /// <summary>Unity's serializer init (strings, arrays, lists, [Serializable] classes) and, when refs, new objects for null reference fields.</summary>
        internal static void FillObject(object target, int depth, GameObject owner, bool refs, int nest, Newtonsoft.Json.Linq.JObject given = null)
        {
            // Fills nest levels 0 to 8 only, while Unity's serializer stops at a depth of 10.
            if (nest > 8) return;
            foreach (var f in SerializedFields(target.GetType()))
            {
                if (IsStandIn(f.DeclaringType)) continue;
                var ft = f.FieldType; object v;
                try { v = f.GetValue(target); } catch { continue; }
                bool isUnityObj = typeof(Object).IsAssignableFrom(ft);
                if (v != null && !(isUnityObj && !Object.Alive((Object)v)))
                {
                    if (!isUnityObj && !ft.IsValueType && ft != typeof(string) && !ft.IsArray && !(v is IList) && !f.IsDefined(typeof(SerializeReference), false))
                        FillObject(v, depth, owner, refs, nest + 1, given?[f.Name] as Newtonsoft.Json.Linq.JObject);
                    continue;
                }
                if (ft.IsValueType) continue;
                object nv = null;
                if (ft == typeof(string)) nv = "";
                else if (ft.IsArray) nv = Array.CreateInstance(ft.GetElementType(), 0);
                else if (ft.IsGenericType && ft.GetGenericTypeDefinition() == typeof(List<>)) nv = Activator.CreateInstance(ft);
                else if (isUnityObj) { if (refs) nv = MakeRef(SceneType(target, f.Name, ft, given), f.Name, owner, depth, given?[f.Name] as Newtonsoft.Json.Linq.JObject); }
                else if (!ft.IsAbstract && !ft.IsInterface && !f.IsDefined(typeof(SerializeReference), false) && ft.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null) != null)
                {
                    try { nv = Activator.CreateInstance(ft, true); FillObject(nv, depth, owner, refs, nest + 1, given?[f.Name] as Newtonsoft.Json.Linq.JObject); } catch { nv = null; }
                }
                if (nv != null) try { f.SetValue(target, nv); } catch { }
            }
        }

        static Object MakeRef(Type ft, string fieldName, GameObject owner, int depth, Newtonsoft.Json.Linq.JObject given)
        {
            if (IsPlaceholderType(ft)) return Placeholder(ft, fieldName);
            if (depth >= MaxDepth || t_Budget <= 0) return null;
            if (typeof(ScriptableObject).IsAssignableFrom(ft))
            {
                if (ft.IsAbstract) return null;
                t_Budget--;
                var so = (ScriptableObject)Activator.CreateInstance(ft, true);
                so.m_Name = fieldName;
                FillObject(so, depth + 1, null, true, 0, given);
                ApplySceneJson(so, null);
                Lifecycle.CallByName(so, "Awake", null); Lifecycle.CallByName(so, "OnEnable", null);
                return so;
            }
            if (owner == null) return null;
            ft = ConcreteFor(ft);
            bool isGo = ft == typeof(GameObject);
            bool isComp = typeof(Component).IsAssignableFrom(ft) && !ft.IsAbstract && ft != typeof(Component) && ft != typeof(Behaviour) && ft != typeof(MonoBehaviour);
            if (!isGo && !isComp) return null;
            // A field of a project component type that the object or one of its parents carries
            // refers to that one (a view's engine, a screen's panel), as in a scene.
            if (isComp && !IsStandIn(ft))
                for (var t = owner.m_Transform; t != null; t = t.m_Parent)
                    if (t.m_GameObject.GetComponent(ft) is Component up) return up;
            // Unity assigns nothing on its own; here a project component field first takes that
            // component from the owner or a parent, then, for a type holding a static reference to
            // its own type, any existing instance.
            if (isComp && IsSingleton(ft))
            {
                var existing = Object.FindObjectOfType(ft) ?? Engine.AllGameObjects().Select(g => g.GetComponent(ft)).FirstOrDefault(c => c != null);
                if (existing != null) return existing;
            }
            t_Budget--;
            var child = new GameObject(fieldName) { m_FillDepth = depth + 1 };
            bool prefab = fieldName.IndexOf("prefab", StringComparison.OrdinalIgnoreCase) >= 0;
            if (prefab) { child.m_ActiveSelf = false; child.m_PrefabAsset = true; }
            child.m_Transform.SetParent(owner.m_Transform, false);
            if (isGo) return child;
            if (ft == typeof(Transform) || ft == typeof(RectTransform)) return child.m_Transform;
            // A button made in the editor comes with its Image as target graphic.
            if (typeof(UI.Selectable).IsAssignableFrom(ft)) child.AddComponent<UI.Image>();
            var (prevGiven, prevFor) = (t_Given, t_GivenFor);
            t_Given = given; t_GivenFor = ft;
            try { return child.AddComponent(ft); }
            finally { t_Given = prevGiven; t_GivenFor = prevFor; }
        }
        /// <summary>What the editor makes for a field of an abstract UI type.</summary>
        static readonly Dictionary<string, string> s_Concrete = new Dictionary<string, string>
        {
            ["TMPro.TMP_Text"] = "TMPro.TextMeshProUGUI",
            ["UnityEngine.UI.Graphic"] = "UnityEngine.UI.Image",
            ["UnityEngine.UI.MaskableGraphic"] = "UnityEngine.UI.Image",
        };
    }

    public sealed partial class GameObject
    {
        /// <summary>Stands for a prefab asset: kept inactive in the scene; its copies by Instantiate are active.</summary>
        internal bool m_PrefabAsset;
    }

    /// <summary>Instantiate: deep copy of a hierarchy, references inside it pointed at the copies.</summary>
    internal static class Cloner
    {
        internal static Transform TransformOf(Object o) => o is GameObject g ? g.transform : (o as Component)?.transform;

        internal static Object Clone(Object original, Transform parent, bool worldPositionStays)
        {
            if (!Object.Alive(original)) throw new ArgumentException("The Object you want to instantiate is null.");
            if (original is ScriptableObject so)
            {
                var copy = (ScriptableObject)Activator.CreateInstance(so.GetType(), true);
                var map0 = new Dictionary<Object, Object> { [so] = copy };
                CopyFields(so, copy, map0);
                copy.m_Name = so.name + "(Clone)";
                Lifecycle.CallByName(copy, "Awake", null); Lifecycle.CallByName(copy, "OnEnable", null);
                return copy;
            }
            var srcGo = original as GameObject ?? (original as Component)?.gameObject;
            if (srcGo == null)
            {
                // An asset that copies itself (a Material) is copied that way; others field by field.
                var copyCtor = original.GetType().GetConstructor(new[] { original.GetType() });
                var o = copyCtor != null ? (Object)copyCtor.Invoke(new object[] { original }) : (Object)Activator.CreateInstance(original.GetType(), true);
                if (copyCtor == null) CopyFields(original, o, new Dictionary<Object, Object>());
                // A copied asset keeps the original's name here, while Unity's Instantiate appends
                // (Clone) to it as it does for GameObjects and ScriptableObjects.
                o.m_Name = original.name;
                return o;
            }
            var map = new Dictionary<Object, Object>();
            var pairs = new List<(Component src, Component dst)>();
            var root = CloneTree(srcGo, map, pairs);
            root.m_Name = srcGo.name + "(Clone)";
            if (srcGo.m_PrefabAsset) root.m_ActiveSelf = true;
            foreach (var (s, d) in pairs) if (!(s is Transform)) CopyFields(s, d, map);
            var rt = root.m_Transform;
            var wp = srcGo.m_Transform.position; var wr = srcGo.m_Transform.rotation;
            if (parent != null) { rt.m_Parent = parent; parent.m_Children.Add(rt); root.m_Scene = parent.m_GameObject.m_Scene; }
            if (worldPositionStays) { rt.position = wp; rt.rotation = wr; }
            // lifecycle: Awake/OnEnable in hierarchy order, as a loaded object
            foreach (var g in root.SelfAndDescendants(true).ToArray())
                foreach (var c in g.m_Components.ToArray())
                    if (c is MonoBehaviour mb) Lifecycle.Created(mb);
            return map[original];
        }

        static GameObject CloneTree(GameObject src, Dictionary<Object, Object> map, List<(Component, Component)> pairs)
        {
            var go = new GameObject(src.name) { m_ActiveSelf = src.m_ActiveSelf, tag = src.tag, layer = src.layer, m_FillDepth = SceneFill.MaxDepth, m_PrefabAsset = false };
            map[src] = go;
            var st = src.m_Transform; var dt = (RectTransform)go.m_Transform;
            dt.m_LocalPosition = st.m_LocalPosition; dt.m_LocalRotation = st.m_LocalRotation; dt.m_LocalScale = st.m_LocalScale;
            if (st is RectTransform sr) { dt.anchorMin = sr.anchorMin; dt.anchorMax = sr.anchorMax; dt.sizeDelta = sr.sizeDelta; dt.pivot = sr.pivot; }
            map[st] = dt;
            foreach (var c in src.m_Components)
            {
                if (c is Transform || !Object.Alive(c)) continue;
                var nc = (Component)Activator.CreateInstance(c.GetType(), true);
                nc.m_GameObject = go;
                if (c is Behaviour b) ((Behaviour)nc).m_Enabled = b.m_Enabled;
                go.m_Components.Add(nc);
                map[c] = nc; pairs.Add((c, nc));
            }
            foreach (var ch in st.m_Children)
            {
                var cc = CloneTree(ch.m_GameObject, map, pairs);
                cc.m_Transform.m_Parent = dt; dt.m_Children.Add(cc.m_Transform);
            }
            return go;
        }

        internal static void CopyFields(object src, object dst, Dictionary<Object, Object> map)
        {
            foreach (var f in SceneFill.SerializedFields(src.GetType()))
                f.SetValue(dst, CopyValue(f.GetValue(src), map, 0));
        }
        static object CopyValue(object v, Dictionary<Object, Object> map, int nest)
        {
            if (v == null) return null;
            if (v is Object uo) return map.TryGetValue(uo, out var m) ? m : uo;
            var t = v.GetType();
            if (t.IsPrimitive || t.IsEnum || v is string) return v;
            if (nest > 10) return v;
            if (v is Array arr)
            {
                var na = Array.CreateInstance(t.GetElementType(), arr.Length);
                for (int i = 0; i < arr.Length; i++) na.SetValue(CopyValue(arr.GetValue(i), map, nest + 1), i);
                return na;
            }
            if (v is IList list && t.IsGenericType)
            {
                var nl = (IList)Activator.CreateInstance(t);
                foreach (var e in list) nl.Add(CopyValue(e, map, nest + 1));
                return nl;
            }
            if (!SceneFill.IsSerializableType(t)) return v;
            object copy;
            try { copy = t.IsValueType ? v : Activator.CreateInstance(t, true); } catch { return v; }
            foreach (var f in SceneFill.SerializedFields(t)) f.SetValue(copy, CopyValue(f.GetValue(v), map, nest + 1));
            return copy;
        }
    }
}
