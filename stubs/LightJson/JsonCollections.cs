// Stand-in for the LightJson package: JSON object (ordered keys) and array.
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using LightJson.Serialization;

namespace LightJson
{
	/// <summary>Key/value pairs in the order they were added; a missing key reads as JsonValue.Null.</summary>
	public class JsonObject : IEnumerable<KeyValuePair<string, JsonValue>>
	{
		private readonly List<string> order = new List<string>();
		private readonly Dictionary<string, JsonValue> properties = new Dictionary<string, JsonValue>();

		public int Count => properties.Count;
		public IEnumerable<string> Keys => order;
		public IEnumerable<JsonValue> Values => order.Select(k => properties[k]);

		public JsonValue this[string key]
		{
			get => key != null && properties.TryGetValue(key, out JsonValue v) ? v : JsonValue.Null;
			set
			{
				if (!properties.ContainsKey(key)) order.Add(key);
				properties[key] = value;
			}
		}

		public JsonObject Add(string key) => Add(key, JsonValue.Null);

		public JsonObject Add(string key, JsonValue value)
		{
			if (properties.ContainsKey(key)) throw new System.ArgumentException($"An item with the same key has already been added: {key}");
			order.Add(key);
			properties.Add(key, value);
			return this;
		}

		public bool Remove(string key)
		{
			order.Remove(key);
			return properties.Remove(key);
		}

		public JsonObject Clear()
		{
			order.Clear();
			properties.Clear();
			return this;
		}

		public JsonObject Rename(string oldKey, string newKey)
		{
			if (oldKey == newKey || !properties.TryGetValue(oldKey, out JsonValue value)) return this;
			Remove(oldKey);
			this[newKey] = value;
			return this;
		}

		public bool ContainsKey(string key) => key != null && properties.ContainsKey(key);
		public bool Contains(JsonValue value) => properties.Values.Contains(value);
		public bool TryGetValue(string key, out JsonValue value) => properties.TryGetValue(key, out value);

		/// <summary>Whether the key is present, handing out its value (Null when absent).</summary>
		public bool ContainsKey(string key, out JsonValue value)
		{
			if (key != null && properties.TryGetValue(key, out value)) return true;
			value = JsonValue.Null;
			return false;
		}

		/// <summary>The value under the key, or defaultValue when the key is missing.</summary>
		public JsonValue Get(string key, JsonValue defaultValue) => ContainsKey(key, out JsonValue value) ? value : defaultValue;

		public IEnumerator<KeyValuePair<string, JsonValue>> GetEnumerator() =>
			order.Select(k => new KeyValuePair<string, JsonValue>(k, properties[k])).ToList().GetEnumerator();
		IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();

		public override string ToString() => ToString(false);
		public string ToString(bool prettyPrint) => JsonWriter.Serialize(this, prettyPrint);
	}

	/// <summary>An ordered list of values; an index out of range reads as JsonValue.Null.</summary>
	public class JsonArray : IEnumerable<JsonValue>
	{
		private readonly List<JsonValue> items = new List<JsonValue>();

		public JsonArray() { }
		public JsonArray(params JsonValue[] values) { items.AddRange(values); }
		public JsonArray(IEnumerable<JsonValue> values) { items.AddRange(values); }

		public int Count => items.Count;

		public JsonValue this[int index]
		{
			get => index >= 0 && index < items.Count ? items[index] : JsonValue.Null;
			set => items[index] = value;
		}

		public JsonArray Add(JsonValue value) { items.Add(value); return this; }
		public JsonArray Insert(int index, JsonValue value) { items.Insert(index, value); return this; }
		public JsonArray Remove(int index) { items.RemoveAt(index); return this; }
		public JsonArray Clear() { items.Clear(); return this; }
		public bool Contains(JsonValue value) => items.Contains(value);
		public int IndexOf(JsonValue value) => items.IndexOf(value);

		public IEnumerator<JsonValue> GetEnumerator() => items.GetEnumerator();
		IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();

		public override string ToString() => ToString(false);
		public string ToString(bool pretty) => JsonWriter.Serialize(this, pretty);
	}

	/// <summary>
	/// The package's other spelling of the formatting switch, ToString(buildFormatted: ...), which
	/// the instance method's parameter name cannot also take.
	/// </summary>
	public static class JsonObjectFormatting
	{
		public static string ToString(this JsonObject json, bool buildFormatted) => json.ToString(prettyPrint: buildFormatted);
	}
}
