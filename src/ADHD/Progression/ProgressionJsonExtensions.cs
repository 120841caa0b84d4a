/*
 * Each key reader first calls Get to reject a missing key, then checks the value's kind, so every
 * failure is a FormatException that names the key; AsJsonObjectOrThrow checks a bare value and
 * names the kind it found instead.
 */
using System;
using LightJson;

namespace ADHD.Progression
{
	/// <summary>
	/// Readers of the progression scheme and saved state JSON that throw when a value is missing
	/// or of another kind, naming the key.
	/// </summary>
	public static class ProgressionJsonExtensions
	{
		public static JsonObject AsJsonObjectOrThrow(this JsonValue value)
		{
			if (!value.IsJsonObject) throw new FormatException($"Expected a JSON object, got {value.Type}");
			return value.AsJsonObject;
		}

		public static string GetStringOrThrow(this JsonObject jsonObject, string key)
		{
			JsonValue value = Get(jsonObject, key);
			if (!value.IsString) throw new FormatException($"\"{key}\" is not a string");
			return value.AsString;
		}

		public static int GetIntOrThrow(this JsonObject jsonObject, string key)
		{
			JsonValue value = Get(jsonObject, key);
			if (!value.IsInteger) throw new FormatException($"\"{key}\" is not an integer");
			return value.AsInteger;
		}

		public static JsonArray GetJsonArrayOrThrow(this JsonObject jsonObject, string key)
		{
			JsonValue value = Get(jsonObject, key);
			if (!value.IsJsonArray) throw new FormatException($"\"{key}\" is not an array");
			return value.AsJsonArray;
		}

		private static JsonValue Get(JsonObject jsonObject, string key)
		{
			// Checking for the key first keeps the message for a missing key apart from the
			// message for a value of the wrong kind.
			if (!jsonObject.ContainsKey(key)) throw new FormatException($"Missing \"{key}\"");
			return jsonObject[key];
		}
	}
}
