using System;
using System.Collections.Generic;
using System.Linq;
using LightJson;

namespace RALNOFEN.Scripting
{
    /// <summary>
    /// The values that stages, scripts and tasks share while a battery runs. Each value is kept
    /// under its key with the type it was declared with; a later write under the same key must
    /// keep that type.
    /// </summary>
    public class GlobalRuntimeContext
    {
        private readonly Dictionary<string, KeyValuePair<Type, object>> values =
            new Dictionary<string, KeyValuePair<Type, object>>();

        public IEnumerable<string> Keys => values.Keys;

        public int Count => values.Count;

        public bool VariableExists(string key) => key != null && values.ContainsKey(key);

        public bool VariableExists(string key, Type valueType) =>
            VariableExists(key) && values[key].Key == valueType;

        /// <summary>
        /// Adds the value, or replaces the value already held under the key. The type fixed by
        /// the first declaration stays; a value of another type throws.
        /// </summary>
        public void DeclareVariable(string key, Type valueType, object value)
        {
            if (string.IsNullOrEmpty(key))
            {
                throw new ArgumentException("A runtime value needs a key.", nameof(key));
            }

            if (values.TryGetValue(key, out var existing) && existing.Key != valueType)
            {
                throw new ScriptRuntimeException(
                    $"Value \"{key}\" of type {existing.Key.Name} cannot be set to a {valueType.Name}.");
            }

            values[key] = new KeyValuePair<Type, object>(valueType, ConvertValue(value, valueType));
        }

        public void DeclareVariable<T>(string key, T value) => DeclareVariable(key, typeof(T), value);

        public void SetValue<T>(string key, T value) => DeclareVariable(key, typeof(T), value);

        public void SetValue(string key, Type valueType, object value) => DeclareVariable(key, valueType, value);

        /// <summary>
        /// The value held under the key. A key never set throws.
        /// </summary>
        public T GetExistingValue<T>(string key)
        {
            if (!values.TryGetValue(key, out var entry))
            {
                throw new ScriptRuntimeException($"Value \"{key}\" was never set.");
            }

            return (T)ConvertValue(entry.Value, typeof(T));
        }

        public object GetExistingValue(string key, Type valueType)
        {
            if (!values.TryGetValue(key, out var entry))
            {
                throw new ScriptRuntimeException($"Value \"{key}\" was never set.");
            }

            return ConvertValue(entry.Value, valueType);
        }

        public bool TryGetValue<T>(string key, out T value)
        {
            if (key != null && values.TryGetValue(key, out var entry))
            {
                value = (T)ConvertValue(entry.Value, typeof(T));
                return true;
            }

            value = default;
            return false;
        }

        public T GetValueOrDefault<T>(string key, T defaultValue = default) =>
            TryGetValue(key, out T value) ? value : defaultValue;

        public void Clear() => values.Clear();

        /// <summary>
        /// Every value under its key, as logs record the settings a part ran under.
        /// </summary>
        public JsonObject Serialize()
        {
            JsonObject data = new JsonObject();
            foreach (string key in values.Keys.OrderBy(x => x, StringComparer.Ordinal))
            {
                data.Add(key, ToJson(values[key].Value));
            }

            return data;
        }

        private static JsonValue ToJson(object value)
        {
            switch (value)
            {
                case null: return JsonValue.Null;
                case bool b: return b;
                case int i: return i;
                case long l: return l;
                case float f: return f;
                case double d: return d;
                case string s: return s;
                case JsonValue v: return v;
                case JsonObject o: return o;
                case JsonArray a: return a;
                case Enum e: return e.ToString();
                case System.Collections.IEnumerable list:
                    JsonArray array = new JsonArray();
                    foreach (object item in list)
                    {
                        array.Add(ToJson(item));
                    }
                    return array;
                default:
                    return Convert.ToString(value, System.Globalization.CultureInfo.InvariantCulture);
            }
        }

        internal static object ConvertValue(object value, Type valueType)
        {
            if (value == null || valueType == null || valueType.IsInstanceOfType(value))
            {
                return value;
            }

            if (valueType.IsEnum)
            {
                return value is string text ? Enum.Parse(valueType, text) : Enum.ToObject(valueType, value);
            }

            if (value is IConvertible && typeof(IConvertible).IsAssignableFrom(valueType))
            {
                return Convert.ChangeType(value, valueType, System.Globalization.CultureInfo.InvariantCulture);
            }

            throw new ScriptRuntimeException($"A {value.GetType().Name} cannot be read as a {valueType.Name}.");
        }
    }

    /// <summary>
    /// A key a script or stage declares or needs, with the type its value has.
    /// </summary>
    public class KeyInfo
    {
        public readonly string key;
        public readonly Type valueType;

        public KeyInfo(string key, Type valueType)
        {
            this.key = key;
            this.valueType = valueType;
        }

        public override string ToString() => $"{valueType?.Name} {key}";
    }

    public class ScriptRuntimeException : Exception
    {
        public ScriptRuntimeException(string message) : base(message) { }
    }
}
