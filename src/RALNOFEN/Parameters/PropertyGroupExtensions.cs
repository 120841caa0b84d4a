using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;
using LightJson;

namespace RALNOFEN.Parameters
{
    /// <summary>
    /// Reads and writes property groups as JSON, as their attributes describe:
    /// - a [DisplayInputField("K")] property is stored under K; when K is missing, the default of
    ///   the class's display attribute for K is used (a FieldMirrorDisplay takes the display of its
    ///   parents);
    /// - [DisplayInputFieldKey]/[DisplayOutputFieldKey] properties (script-context keys) are stored
    ///   under their property name;
    /// - an [AppendSelection] property is stored under its PropertyGroupTitle's property name (or
    ///   its own name) as an object whose "Type" names the chosen class by its PropertyChoiceTitle
    ///   key; a missing or unknown choice takes the first listed class;
    /// - a [PropertyGroupList("K")] property is an array under K of such objects (the classes of
    ///   its [AppendAddition]); a [DisplayPropertyGroupInline("K")] property is an object under K.
    /// A group whose class (or a base class) has a PropertyChoiceTitle writes its key under "Type".
    /// </summary>
    public static class PropertyGroupExtensions
    {
        public const string TypeKey = "Type";

        #region Keys and choices

        /// <summary>The key a JSON "Type" names this class by: its PropertyChoiceTitle key, else its class name.</summary>
        public static string GetSerializationKey(Type type)
        {
            string key = type.GetCustomAttribute<PropertyChoiceTitleAttribute>(false)?.SerializationString;
            return string.IsNullOrEmpty(key) ? type.Name : key;
        }

        /// <summary>The key this group's "Type" is written under (its PropertyChoiceTitle key).</summary>
        public static string GetSelectionSerializationName(this IPropertyGroup group) => GetSerializationKey(group.GetType());

        public static string GetChoiceTitle(Type type) =>
            type.GetCustomAttribute<PropertyChoiceTitleAttribute>(false)?.Title ?? type.Name;

        /// <summary>
        /// The class among the choices that a "Type" value names, by key, class name or title;
        /// null when none matches.
        /// </summary>
        public static Type FindChoice(IEnumerable<Type> choices, string key)
        {
            if (string.IsNullOrEmpty(key))
            {
                return null;
            }

            List<Type> list = choices.ToList();
            return list.FirstOrDefault(t => GetSerializationKey(t) == key) ??
                list.FirstOrDefault(t => t.Name == key) ??
                list.FirstOrDefault(t => GetChoiceTitle(t) == key);
        }

        /// <summary>
        /// Builds the group the object's "Type" names among the choices (the first choice when it
        /// names none) and fills it from the object.
        /// </summary>
        public static IPropertyGroup DeserializeChoice(IEnumerable<Type> choices, JsonObject data, IPropertyGroup parent = null)
        {
            List<Type> list = choices.ToList();
            Type type = FindChoice(list, data?[TypeKey].AsString) ?? list.FirstOrDefault();
            if (type == null)
            {
                return null;
            }

            IPropertyGroup group = (IPropertyGroup)Activator.CreateInstance(type, true);
            group.SetParent(parent);
            group.Deserialize(data ?? new JsonObject());
            return group;
        }

        private static string GetSelectionKey(PropertyInfo property)
        {
            string name = property.GetCustomAttribute<PropertyGroupTitleAttribute>(true)?.PropertyName;
            return string.IsNullOrEmpty(name) ? property.Name : name;
        }

        #endregion

        #region Reading

        /// <summary>Fills the group from JSON through its own Deserialize (so overrides apply).</summary>
        public static void Deserialize(this IPropertyGroup group, JsonObject data)
        {
            if (group is CommonPropertyGroup common)
            {
                common.Deserialize(data);
            }
            else
            {
                group.DeserializeContents(data);
            }
        }

        /// <summary>Fills every attributed property from the JSON, with defaults for missing keys.</summary>
        public static void DeserializeContents(this IPropertyGroup group, JsonObject data)
        {
            data ??= new JsonObject();
            foreach (PropertyInfo property in GetProperties(group.GetType()))
            {
                ReadProperty(group, property, data);
            }
        }

        private static void ReadProperty(IPropertyGroup group, PropertyInfo property, JsonObject data)
        {
            if (property.GetCustomAttribute<DisplayInputFieldAttribute>(true) is { } input)
            {
                if (data.ContainsKey(input.FieldName) && !data[input.FieldName].IsNull)
                {
                    property.SetValue(group, FromJson(data[input.FieldName], property.PropertyType));
                }
                else if (FindDisplay(group, input.FieldName) is { } display)
                {
                    property.SetValue(group, ConvertValue(display.GetDefaultValue(), property.PropertyType));
                }
            }
            else if (property.IsDefined(typeof(DisplayInputFieldKeyAttribute), true) ||
                     property.IsDefined(typeof(DisplayOutputFieldKeyAttribute), true))
            {
                property.SetValue(group, data[property.Name].IsString ? data[property.Name].AsString : DefaultOutputKey(group, property));
            }
            else if (property.GetCustomAttribute<AppendSelectionAttribute>(true) is { } selection)
            {
                JsonObject choiceData = data[GetSelectionKey(property)].AsJsonObject;
                property.SetValue(group, DeserializeChoice(selection.ChoiceTypes, choiceData, group));
            }
            else if (property.GetCustomAttribute<PropertyGroupListAttribute>(true) is { } listAttribute)
            {
                Type listType = property.PropertyType.IsInterface || property.PropertyType.IsAbstract
                    ? typeof(List<>).MakeGenericType(ListItemType(property.PropertyType))
                    : property.PropertyType;
                IList list = (IList)Activator.CreateInstance(listType);
                Type[] choices = property.GetCustomAttribute<AppendAdditionAttribute>(true)?.ChoiceTypes.ToArray() ??
                    new[] { ListItemType(property.PropertyType) };
                JsonArray items = data[listAttribute.FieldName].AsJsonArray;
                if (items != null)
                {
                    foreach (JsonValue item in items)
                    {
                        list.Add(DeserializeChoice(choices, item.AsJsonObject, group));
                    }
                }

                property.SetValue(group, list);
            }
            else if (property.GetCustomAttribute<DisplayPropertyGroupInlineAttribute>(true) is { } inline)
            {
                JsonObject inlineData = data[inline.PropertyName].AsJsonObject;
                Type type = property.PropertyType;
                if (type.IsAbstract || type.IsInterface)
                {
                    Type baseType = type;
                    Type[] assemblyTypes;
                    try { assemblyTypes = baseType.Assembly.GetTypes(); }
                    catch (ReflectionTypeLoadException e) { assemblyTypes = e.Types.Where(t => t != null).ToArray(); }

                    type = FindChoice(assemblyTypes.Where(t => !t.IsAbstract && baseType.IsAssignableFrom(t)),
                        inlineData?[TypeKey].AsString);
                }

                property.SetValue(group, type == null ? null : DeserializeChoice(new[] { type }, inlineData, group));
            }
        }

        private static Type ListItemType(Type listType) =>
            listType.IsGenericType ? listType.GetGenericArguments()[0] : typeof(object);

        /// <summary>
        /// The display attribute that declares a field of this group. A FieldMirrorDisplay is
        /// answered by the display its parents declare for the mirrored name.
        /// </summary>
        /// <summary>
        /// An output's key defaults to the value its field's string display gives (the variable
        /// name the output is stored under); other keys default to none.
        /// </summary>
        private static string DefaultOutputKey(IPropertyGroup group, PropertyInfo property) =>
            property.GetCustomAttribute<DisplayOutputFieldKeyAttribute>(true) is { } output &&
            FindDisplay(group, output.FieldName) is StringFieldDisplayAttribute display
                ? display.GetDefaultValue() as string ?? ""
                : "";

        public static FieldDisplayAttribute FindDisplay(IPropertyGroup group, string fieldName)
        {
            FieldDisplayAttribute display = GetDisplays(group.GetType()).FirstOrDefault(d => d.FieldName == fieldName);
            if (display is FieldMirrorDisplayAttribute mirror)
            {
                for (IPropertyGroup parent = group.GetParent(); parent != null; parent = parent.GetParent())
                {
                    FieldDisplayAttribute mirrored = GetDisplays(parent.GetType())
                        .FirstOrDefault(d => d.FieldName == mirror.MirroredFieldName && !(d is FieldMirrorDisplayAttribute));
                    if (mirrored != null)
                    {
                        return mirrored;
                    }
                }

                return null;
            }

            return display;
        }

        private static IEnumerable<FieldDisplayAttribute> GetDisplays(Type type) =>
            type.GetCustomAttributes<FieldDisplayAttribute>(true)
                .Concat(type.GetInterfaces().SelectMany(i => i.GetCustomAttributes<FieldDisplayAttribute>(false)));

        #endregion

        #region Writing

        /// <summary>The group's JSON: its "Type" key (for a titled choice) and every attributed property.</summary>
        public static JsonObject Serialize(this IPropertyGroup group)
        {
            JsonObject data = new JsonObject();
            if (IsChoice(group.GetType()))
            {
                data[TypeKey] = GetSerializationKey(group.GetType());
            }

            group.SerializeContents(data);
            return data;
        }

        /// <summary>
        /// A nested group's JSON: through the group's own public Serialize() when its class has
        /// one (which adds what the attributes do not describe), else as above.
        /// </summary>
        private static JsonObject SerializeChild(IPropertyGroup group)
        {
            MethodInfo own = group.GetType().GetMethod("Serialize", BindingFlags.Public | BindingFlags.Instance, null, Type.EmptyTypes, null);
            return own != null && own.ReturnType == typeof(JsonObject)
                ? (JsonObject)own.Invoke(group, null)
                : group.Serialize();
        }

        /// <summary>A class that is (or derives from) a titled choice.</summary>
        private static bool IsChoice(Type type)
        {
            for (Type t = type; t != null; t = t.BaseType)
            {
                if (t.IsDefined(typeof(PropertyChoiceTitleAttribute), false))
                {
                    return true;
                }
            }

            return false;
        }

        public static void SerializeContents(this IPropertyGroup group, JsonObject data)
        {
            foreach (PropertyInfo property in GetProperties(group.GetType()))
            {
                object value = property.GetValue(group);
                if (property.GetCustomAttribute<DisplayInputFieldAttribute>(true) is { } input)
                {
                    data[input.FieldName] = ToJson(value);
                }
                else if (property.IsDefined(typeof(DisplayInputFieldKeyAttribute), true) ||
                         property.IsDefined(typeof(DisplayOutputFieldKeyAttribute), true))
                {
                    if (!string.IsNullOrEmpty(value as string))
                    {
                        data[property.Name] = (string)value;
                    }
                }
                else if (property.IsDefined(typeof(AppendSelectionAttribute), true))
                {
                    if (value is IPropertyGroup choice)
                    {
                        data[GetSelectionKey(property)] = SerializeChild(choice);
                    }
                }
                else if (property.GetCustomAttribute<PropertyGroupListAttribute>(true) is { } listAttribute)
                {
                    if (value is IEnumerable items)
                    {
                        data[listAttribute.FieldName] = new JsonArray(items.OfType<IPropertyGroup>().Select(x => (JsonValue)SerializeChild(x)));
                    }
                }
                else if (property.GetCustomAttribute<DisplayPropertyGroupInlineAttribute>(true) is { } inline)
                {
                    if (value is IPropertyGroup inlineGroup)
                    {
                        data[inline.PropertyName] = SerializeChild(inlineGroup);
                    }
                }
            }
        }

        /// <summary>A new group of the same class with the same settings, under the same parent.</summary>
        public static T CloneGroup<T>(T group) where T : IPropertyGroup
        {
            T clone = (T)Activator.CreateInstance(group.GetType(), true);
            clone.SetParent(group.GetParent());
            clone.Deserialize(group.Serialize());
            return clone;
        }

        #endregion

        #region Building

        /// <summary>
        /// Sets every field to the default of its display, and every selection, list and inline
        /// group to a new default one.
        /// </summary>
        public static void InitializeProperties(this IPropertyGroup group)
        {
            group.DeserializeContents(new JsonObject());
        }

        /// <summary>
        /// Fills in what is missing: unset (null) fields get their display's default, unset
        /// selections and inline groups their default group, unset lists an empty list; groups
        /// already present are completed the same way.
        /// </summary>
        public static void BuildPartialPropertyGroup(this IPropertyGroup group)
        {
            foreach (PropertyInfo property in GetProperties(group.GetType()))
            {
                if (property.GetCustomAttribute<DisplayInputFieldAttribute>(true) is { } input &&
                    property.GetValue(group) == null && FindDisplay(group, input.FieldName) is { } display)
                {
                    property.SetValue(group, ConvertValue(display.GetDefaultValue(), property.PropertyType));
                    continue;
                }

                bool isGroup = property.IsDefined(typeof(AppendSelectionAttribute), true) ||
                    property.IsDefined(typeof(DisplayPropertyGroupInlineAttribute), true);
                bool isList = property.IsDefined(typeof(PropertyGroupListAttribute), true);
                if (!isGroup && !isList)
                {
                    continue;
                }

                object value = property.GetValue(group);
                if (value == null)
                {
                    ReadProperty(group, property, new JsonObject());
                }
                else if (value is IPropertyGroup child)
                {
                    child.SetParent(group);
                    child.BuildPartialPropertyGroup();
                }
                else if (value is IEnumerable items)
                {
                    foreach (IPropertyGroup item in items.OfType<IPropertyGroup>())
                    {
                        item.SetParent(group);
                        item.BuildPartialPropertyGroup();
                    }
                }
            }
        }

        /// <summary>The titles from the outermost parent down to this group, as "A/B/C".</summary>
        public static string GetGroupPath(this IPropertyGroup group)
        {
            List<string> titles = new List<string>();
            for (IPropertyGroup current = group; current != null; current = current.GetParent())
            {
                titles.Insert(0, GetChoiceTitle(current.GetType()));
            }

            return string.Join("/", titles);
        }

        /// <summary>The nested property groups of this group (selections, inline groups and list items).</summary>
        public static IEnumerable<IPropertyGroup> GetAllPropertyGroups(this IPropertyGroup group, bool stopAtTerminators = false)
        {
            foreach (PropertyInfo property in GetProperties(group.GetType()))
            {
                if (stopAtTerminators && property.IsDefined(typeof(KeySearchTerminatorAttribute), true))
                {
                    continue;
                }

                if (!property.IsDefined(typeof(AppendSelectionAttribute), true) &&
                    !property.IsDefined(typeof(DisplayPropertyGroupInlineAttribute), true) &&
                    !property.IsDefined(typeof(PropertyGroupListAttribute), true))
                {
                    continue;
                }

                object value = property.GetValue(group);
                if (value is IPropertyGroup child)
                {
                    yield return child;
                }
                else if (value is IEnumerable items)
                {
                    foreach (IPropertyGroup item in items.OfType<IPropertyGroup>())
                    {
                        yield return item;
                    }
                }
            }
        }

        #endregion

        #region Reflection and values

        /// <summary>
        /// The attributed properties of a class, base classes' first in declaration order, then
        /// by OverrideDefaultOrdering.
        /// </summary>
        public static IEnumerable<PropertyInfo> GetProperties(Type type)
        {
            List<Type> chain = new List<Type>();
            for (Type t = type; t != null && t != typeof(object); t = t.BaseType)
            {
                chain.Insert(0, t);
            }

            List<PropertyInfo> properties = new List<PropertyInfo>();
            HashSet<string> seen = new HashSet<string>();
            foreach (Type t in chain)
            {
                foreach (PropertyInfo property in t.GetProperties(BindingFlags.Public | BindingFlags.Instance | BindingFlags.DeclaredOnly)
                             .OrderBy(p => p.MetadataToken))
                {
                    if (property.GetIndexParameters().Length == 0 && property.CanRead && property.CanWrite &&
                        IsAttributed(property) && seen.Add(property.Name))
                    {
                        properties.Add(property);
                    }
                }
            }

            return properties
                .Select((p, i) => (p, i))
                .OrderBy(x => x.p.GetCustomAttribute<OverrideDefaultOrderingAttribute>(true)?.Order ?? 0)
                .ThenBy(x => x.i)
                .Select(x => x.p)
                .ToList();
        }

        private static bool IsAttributed(PropertyInfo property) =>
            property.IsDefined(typeof(DisplayInputFieldAttribute), true) ||
            property.IsDefined(typeof(DisplayInputFieldKeyAttribute), true) ||
            property.IsDefined(typeof(DisplayOutputFieldKeyAttribute), true) ||
            property.IsDefined(typeof(AppendSelectionAttribute), true) ||
            property.IsDefined(typeof(PropertyGroupListAttribute), true) ||
            property.IsDefined(typeof(DisplayPropertyGroupInlineAttribute), true);

        public static JsonValue ToJson(object value)
        {
            switch (value)
            {
                case null: return JsonValue.Null;
                case bool b: return b;
                case string s: return s;
                case Enum e: return Convert.ToInt32(e, CultureInfo.InvariantCulture);
                case int i: return i;
                case long l: return l;
                case float f: return f;
                case double d: return d;
                case JsonValue j: return j;
                case JsonObject o: return o;
                case JsonArray a: return a;
                case IPropertyGroup g: return g.Serialize();
                case IEnumerable items: return new JsonArray(items.Cast<object>().Select(ToJson));
                case IConvertible c: return c.ToDouble(CultureInfo.InvariantCulture);
                default: return value.ToString();
            }
        }

        public static object FromJson(JsonValue json, Type type)
        {
            if (type == typeof(JsonValue)) return json;
            if (type == typeof(JsonObject)) return json.AsJsonObject;
            if (type == typeof(JsonArray)) return json.AsJsonArray;
            if (json.IsJsonArray && type != typeof(string))
            {
                Type itemType = type.IsArray ? type.GetElementType() : ListItemType(type);
                IList list = (IList)Activator.CreateInstance(typeof(List<>).MakeGenericType(itemType));
                foreach (JsonValue item in json.AsJsonArray)
                {
                    list.Add(FromJson(item, itemType));
                }

                if (!type.IsArray)
                {
                    return list;
                }

                Array array = Array.CreateInstance(itemType, list.Count);
                list.CopyTo(array, 0);
                return array;
            }

            return ConvertValue(json.AsObject, type);
        }

        /// <summary>Converts a stored or default value to the property's type (numbers, bools, enums, strings).</summary>
        public static object ConvertValue(object value, Type type)
        {
            Type target = Nullable.GetUnderlyingType(type) ?? type;
            if (value == null)
            {
                return type.IsValueType && Nullable.GetUnderlyingType(type) == null ? Activator.CreateInstance(type) : null;
            }

            if (target.IsInstanceOfType(value))
            {
                return value;
            }

            if (target.IsEnum)
            {
                return value is string name
                    ? Enum.Parse(target, name, true)
                    : Enum.ToObject(target, Convert.ToInt64(value, CultureInfo.InvariantCulture));
            }

            if (target == typeof(string))
            {
                return Convert.ToString(value, CultureInfo.InvariantCulture);
            }

            if (value is double d && (target == typeof(int) || target == typeof(long) || target == typeof(short)))
            {
                value = Math.Round(d);
            }

            return Convert.ChangeType(value, target, CultureInfo.InvariantCulture);
        }

        #endregion
    }
}
