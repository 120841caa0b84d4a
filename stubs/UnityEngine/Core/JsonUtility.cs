// Stand-in for UnityEngine.JsonUtility: hands on to Newtonsoft.Json with Unity's field rules (public and [SerializeField] fields, no properties, no dictionaries).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using Newtonsoft.Json.Serialization;

namespace UnityEngine
{
    public static partial class JsonUtility
    {
        sealed class FieldResolver : DefaultContractResolver
        {
            protected override List<MemberInfo> GetSerializableMembers(Type objectType) => SceneFill.SerializedFields(objectType).Cast<MemberInfo>().ToList();
            protected override JsonProperty CreateProperty(MemberInfo member, MemberSerialization memberSerialization)
            {
                var p = base.CreateProperty(member, memberSerialization);
                p.Readable = true; p.Writable = true; p.Ignored = false;
                var t = ((FieldInfo)member).FieldType;
                p.ObjectCreationHandling = t.IsArray || typeof(IList).IsAssignableFrom(t) ? ObjectCreationHandling.Replace : ObjectCreationHandling.Reuse;
                return p;
            }
            /// <summary>A field's [FormerlySerializedAs] names are read too, as Unity does.</summary>
            protected override IList<JsonProperty> CreateProperties(Type type, MemberSerialization memberSerialization)
            {
                var props = base.CreateProperties(type, memberSerialization);
                foreach (var p in props.ToList())
                {
                    var f = type.GetField(p.UnderlyingName, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic) ?? SceneFill.SerializedFields(type).FirstOrDefault(x => x.Name == p.UnderlyingName);
                    if (f == null) continue;
                    foreach (UnityEngine.Serialization.FormerlySerializedAsAttribute a in f.GetCustomAttributes(typeof(UnityEngine.Serialization.FormerlySerializedAsAttribute), false))
                        if (!props.Any(x => x.PropertyName == a.oldName))
                        {
                            var alias = base.CreateProperty(f, memberSerialization);
                            alias.PropertyName = a.oldName; alias.Readable = false; alias.Writable = true; alias.Ignored = false;
                            alias.ObjectCreationHandling = p.ObjectCreationHandling;
                            props.Add(alias);
                        }
                }
                return props;
            }
            protected override JsonObjectContract CreateObjectContract(Type objectType)
            {
                var c = base.CreateObjectContract(objectType);
                c.MemberSerialization = MemberSerialization.Fields;
                if (!objectType.IsValueType && !objectType.IsAbstract && c.DefaultCreator == null)
                    c.DefaultCreator = () => { try { return Activator.CreateInstance(objectType, true); } catch { return System.Runtime.CompilerServices.RuntimeHelpers.GetUninitializedObject(objectType); } };
                c.DefaultCreatorNonPublic = false;
                return c;
            }
            protected override JsonContract CreateContract(Type objectType)
            {
                if (typeof(Object).IsAssignableFrom(objectType) || (SceneFill.IsSerializableType(objectType) && !objectType.IsPrimitive && !objectType.IsEnum && objectType != typeof(string) && !objectType.IsArray && !(objectType.IsGenericType && objectType.GetGenericTypeDefinition() == typeof(List<>))))
                    return CreateObjectContract(objectType);
                return base.CreateContract(objectType);
            }
        }

        static readonly FieldResolver s_Resolver = new FieldResolver();
        [ThreadStatic] static GameObject t_Owner;

        static JsonSerializer Serializer(bool pretty) => JsonSerializer.Create(new JsonSerializerSettings
        {
            ContractResolver = s_Resolver,
            Converters = { new UnityObjectConverter() },
            Formatting = pretty ? Formatting.Indented : Formatting.None,
            ReferenceLoopHandling = ReferenceLoopHandling.Ignore,
            FloatParseHandling = FloatParseHandling.Double,
            Error = (s, e) => { Debug.LogWarning("JsonUtility: " + e.ErrorContext.Error.Message); e.ErrorContext.Handled = true; },
        });

        public static string ToJson(object obj) => ToJson(obj, false);
        public static string ToJson(object obj, bool prettyPrint)
        {
            if (obj == null) return "";
            var sw = new System.IO.StringWriter(System.Globalization.CultureInfo.InvariantCulture);
            using (var w = new JsonTextWriter(sw))
            {
                var ser = Serializer(prettyPrint);
                w.Formatting = ser.Formatting;
                WriteFields(w, obj, ser);
            }
            return sw.ToString();
        }
        static void WriteFields(JsonWriter w, object obj, JsonSerializer ser)
        {
            w.WriteStartObject();
            foreach (var f in SceneFill.SerializedFields(obj.GetType()))
            {
                w.WritePropertyName(f.Name);
                var v = f.GetValue(obj);
                if (v == null && f.FieldType == typeof(string)) v = "";
                ser.Serialize(w, v);
            }
            w.WriteEndObject();
        }

        public static T FromJson<T>(string json) => (T)FromJson(json, typeof(T));
        public static object FromJson(string json, Type type)
        {
            if (string.IsNullOrEmpty(json)) return null;
            if (typeof(MonoBehaviour).IsAssignableFrom(type)) throw new ArgumentException("Cannot deserialize JSON to new instances of type '" + type.Name + ".'");
            object obj = typeof(ScriptableObject).IsAssignableFrom(type) ? ScriptableObject.CreateInstance(type)
                : type.IsValueType ? Activator.CreateInstance(type)
                : CreateInstance(type);
            obj = Populate(json, obj);
            return obj;
        }
        static object CreateInstance(Type type) { try { return Activator.CreateInstance(type, true); } catch { return System.Runtime.CompilerServices.RuntimeHelpers.GetUninitializedObject(type); } }

        public static void FromJsonOverwrite(string json, object objectToOverwrite)
        {
            if (objectToOverwrite == null) throw new ArgumentNullException(nameof(objectToOverwrite));
            Overwrite(json, objectToOverwrite, (objectToOverwrite as Component)?.gameObject ?? t_Owner);
        }

        /// <summary>Overwrites fields from JSON; new scene objects the JSON asks for are made under owner.</summary>
        internal static void Overwrite(string json, object target, GameObject owner)
        {
            if (string.IsNullOrEmpty(json)) return;
            var prev = t_Owner; t_Owner = owner;
            try
            {
                if (target.GetType().IsValueType) throw new ArgumentException("FromJsonOverwrite needs a reference type");
                Populate(json, target);
            }
            finally { t_Owner = prev; }
        }
        static object Populate(string json, object target)
        {
            var ser = Serializer(false);
            var tok = JToken.Parse(json);
            if (!(tok is JObject jo)) throw new ArgumentException("JSON must represent an object type.");
            if (target.GetType().IsValueType) { var boxed = target; ser.Populate(jo.CreateReader(), boxed); return boxed; }
            ApplySpecial(jo, target, ser);
            ser.Populate(jo.CreateReader(), target);
            return target;
        }
        /// <summary>Scene JSON may name or (de)activate a GameObject/Component with "name" / "active" keys, add components
        /// with "addComponents", mark a prefab asset with "prefab", and give it "children": objects made under it in order
        /// (a component of the "$type" named, else a plain GameObject).</summary>
        static void ApplySpecial(JObject jo, object target, JsonSerializer ser)
        {
            // The name, active, prefab, addComponents and children keys are handled only by this
            // stub, and only when the type has no field of that name. Unity's JsonUtility ignores
            // JSON keys that match no field.
            var go = target as GameObject ?? (target as Component)?.gameObject;
            if (go == null) return;
            var fields = SceneFill.SerializedFields(target.GetType());
            if (jo.TryGetValue("name", out var n) && n.Type == JTokenType.String && !fields.Any(f => f.Name == "name")) go.name = (string)n;
            if (jo.TryGetValue("active", out var a) && a.Type == JTokenType.Boolean && !fields.Any(f => f.Name == "active")) go.SetActive((bool)a);
            // "prefab": the object stands for a prefab asset (kept inactive; its copies are active).
            if (jo.TryGetValue("prefab", out var pf) && pf.Type == JTokenType.Boolean && (bool)pf && !fields.Any(f => f.Name == "prefab")) { go.m_PrefabAsset = true; go.SetActive(false); }
            // "addComponents": the other components the scene's object carries: type names, or objects of a "$type" with
            // their fields.
            if (jo.TryGetValue("addComponents", out var add) && add is JArray entries && !fields.Any(f => f.Name == "addComponents"))
                foreach (var entry in entries)
                {
                    var given = entry as JObject ?? new JObject { ["$type"] = entry };
                    var t = SceneFill.NamedType(given, typeof(Component));
                    if (t == typeof(Component) || t.IsAbstract) continue;
                    var c = go.GetComponent(t) ?? go.AddComponent(t);
                    if (entry is JObject) ser.Populate(given.CreateReader(), c);
                }
            if (!(jo.TryGetValue("children", out var ch) && ch is JArray kids) || fields.Any(f => f.Name == "children")) return;
            var prev = t_Owner; t_Owner = go;
            try { foreach (var kid in kids.OfType<JObject>()) ser.Deserialize(kid.CreateReader(), kid.ContainsKey("$type") ? typeof(Component) : typeof(GameObject)); }
            finally { t_Owner = prev; }
        }

        sealed class UnityObjectConverter : JsonConverter
        {
            public override bool CanConvert(Type objectType) => typeof(Object).IsAssignableFrom(objectType);
            public override void WriteJson(JsonWriter writer, object value, JsonSerializer serializer)
            {
                if (!Object.Alive((Object)value)) { writer.WriteNull(); return; }
                writer.WriteStartObject(); writer.WritePropertyName("instanceID"); writer.WriteValue(((Object)value).GetInstanceID()); writer.WriteEndObject();
            }
            public override object ReadJson(JsonReader reader, Type objectType, object existingValue, JsonSerializer serializer)
            {
                var tok = JToken.Load(reader);
                var existing = existingValue as Object;
                if (tok.Type == JTokenType.Null) return null;
                // A string is taken as a name. Components and GameObjects are looked up in the
                // scene, then in Resources, and other assets are loaded from Resources or given a
                // placeholder. Unity's JsonUtility does no such lookup.
                if (tok.Type == JTokenType.String)
                {
                    var s = (string)tok;
                    if (typeof(Component).IsAssignableFrom(objectType) || objectType == typeof(GameObject))
                    {
                        // A name not in the scene is a prefab in Resources; else (its object is renamed later) the field keeps what it holds.
                        var g = Engine.FindGameObject(s, true) ?? Resources.Load(s, typeof(GameObject)) as GameObject;
                        return g == null ? existingValue : objectType == typeof(GameObject) ? (object)g : g.GetComponent(objectType);
                    }
                    return Resources.Load(s, objectType) ?? SceneFill.Placeholder(objectType, s);
                }
                if (!(tok is JObject jo)) return existingValue;
                if (jo.TryGetValue("instanceID", out var id) && jo.Count == 1)
                {
                    int iid = (int)id;
                    foreach (var g in Engine.AllGameObjects())
                    {
                        if (g.GetInstanceID() == iid) return g;
                        foreach (var c in g.m_Components) if (c.GetInstanceID() == iid) return c;
                    }
                    return existingValue;
                }
                // Any other object makes a new GameObject, component, ScriptableObject or
                // placeholder of the named or declared type, unless the field already holds a live
                // object of that type. Unity's JsonUtility never creates UnityEngine.Object
                // instances from JSON.
                var wanted = SceneFill.ConcreteFor(SceneFill.NamedType(jo, objectType));
                Object target = Object.Alive(existing) && wanted.IsInstanceOfType(existing) ? existing : Create(wanted, jo, reader.Path);
                if (target == null) return existingValue;
                var prev = t_Owner;
                t_Owner = (target as GameObject) ?? (target as Component)?.gameObject ?? t_Owner;
                try
                {
                    ApplySpecial(jo, target, serializer);
                    if (!(target is GameObject)) serializer.Populate(jo.CreateReader(), target);
                    // A GameObject whose "$type" names a component (a prefab's root) carries it, filled from the JSON.
                    else if (SceneFill.NamedType(jo, typeof(Component)) is Type component && component != typeof(Component))
                        serializer.Populate(jo.CreateReader(), ((GameObject)target).GetComponent(component) ?? AddComponent((GameObject)target, component));
                }
                finally { t_Owner = prev; }
                return target;
            }
            static Component AddComponent(GameObject g, Type t)
            {
                if (typeof(UI.Selectable).IsAssignableFrom(t)) g.AddComponent<UI.Image>();
                return g.AddComponent(t);
            }
            static Object Create(Type t, JObject jo, string path)
            {
                string name = jo.TryGetValue("name", out var n) && n.Type == JTokenType.String ? (string)n : path.Split('.').Last();
                if (t == typeof(GameObject)) { var g = new GameObject(name) { m_FillDepth = t_Owner != null ? t_Owner.m_FillDepth + 1 : 0 }; if (t_Owner != null) g.transform.SetParent(t_Owner.transform, false); return g; }
                if (typeof(Component).IsAssignableFrom(t))
                {
                    if (t.IsAbstract) return null;
                    var g = new GameObject(name) { m_FillDepth = t_Owner != null ? t_Owner.m_FillDepth + 1 : 0 };
                    if (t_Owner != null) g.transform.SetParent(t_Owner.transform, false);
                    if (typeof(UI.Selectable).IsAssignableFrom(t)) g.AddComponent<UI.Image>();
                    return t == typeof(Transform) || t == typeof(RectTransform) ? (Object)g.transform : g.AddComponent(t);
                }
                if (typeof(ScriptableObject).IsAssignableFrom(t)) return t.IsAbstract ? null : ScriptableObject.CreateInstance(t);
                return SceneFill.Placeholder(t, name);
            }
        }
    }
}
