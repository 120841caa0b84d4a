// Stand-in for the LightJson package: the JSON value type, its kinds and parse error.
using System;
using System.Globalization;
using LightJson.Serialization;

namespace LightJson
{
	public enum JsonValueType { Null = 0, Boolean, Number, String, Object, Array }

	/// <summary>One JSON value: null, boolean, number (held as double), string, object or array.</summary>
	public struct JsonValue : IEquatable<JsonValue>
	{
		private readonly JsonValueType type;
		private readonly object reference;
		private readonly double value;

		public static readonly JsonValue Null = new JsonValue(JsonValueType.Null, 0, null);

		private JsonValue(JsonValueType type, double value, object reference)
		{
			this.type = type; this.value = value; this.reference = reference;
		}

		public JsonValue(bool? value) : this(value.HasValue ? JsonValueType.Boolean : JsonValueType.Null, value == true ? 1 : 0, null) { }
		public JsonValue(double? value) : this(value.HasValue ? JsonValueType.Number : JsonValueType.Null, value ?? 0, null) { }
		public JsonValue(string value) : this(value != null ? JsonValueType.String : JsonValueType.Null, 0, value) { }
		public JsonValue(JsonObject value) : this(value != null ? JsonValueType.Object : JsonValueType.Null, 0, value) { }
		public JsonValue(JsonArray value) : this(value != null ? JsonValueType.Array : JsonValueType.Null, 0, value) { }
		public JsonValue(DateTime? value) : this(value.HasValue ? value.Value.ToString("o", CultureInfo.InvariantCulture) : null) { }

		public JsonValueType Type => type;
		public bool IsNull => type == JsonValueType.Null;
		public bool IsBoolean => type == JsonValueType.Boolean;
		public bool IsNumber => type == JsonValueType.Number;
		public bool IsInteger => type == JsonValueType.Number && value == Math.Floor(value) && value >= int.MinValue && value <= int.MaxValue;
		public bool IsString => type == JsonValueType.String;
		public bool IsJsonObject => type == JsonValueType.Object;
		public bool IsJsonArray => type == JsonValueType.Array;
		public bool IsDateTime => AsDateTime != null;

		public bool AsBoolean => type switch
		{
			JsonValueType.Boolean => value == 1,
			JsonValueType.Number => value != 0,
			JsonValueType.String => (string)reference != "",
			JsonValueType.Object or JsonValueType.Array => true,
			_ => false
		};

		public double AsNumber => type switch
		{
			JsonValueType.Boolean or JsonValueType.Number => value,
			JsonValueType.String => double.TryParse((string)reference, NumberStyles.Float, CultureInfo.InvariantCulture, out double d) ? d : 0,
			_ => 0
		};

		public int AsInteger
		{
			get
			{
				double d = AsNumber;
				if (d >= int.MaxValue) return int.MaxValue;
				if (d <= int.MinValue) return int.MinValue;
				return (int)d;
			}
		}

		public long AsLong => (long)AsNumber;

		public string AsString => type switch
		{
			JsonValueType.Boolean => value == 1 ? "true" : "false",
			JsonValueType.Number => value.ToString("R", CultureInfo.InvariantCulture),
			JsonValueType.String => (string)reference,
			_ => null
		};

		public JsonObject AsJsonObject => reference as JsonObject;
		public JsonArray AsJsonArray => reference as JsonArray;

		public DateTime? AsDateTime => IsString && DateTime.TryParse((string)reference, CultureInfo.InvariantCulture, DateTimeStyles.RoundtripKind, out DateTime t) ? t : (DateTime?)null;

		public object AsObject => type switch
		{
			JsonValueType.Boolean => value == 1,
			JsonValueType.Number => value,
			_ => reference
		};

		/// <summary>Reading a missing key (or from a non-object) gives Null; writing needs an object.</summary>
		public JsonValue this[string key]
		{
			get => reference is JsonObject o ? o[key] : Null;
			set
			{
				if (!(reference is JsonObject o)) throw new InvalidOperationException("This value does not represent a JsonObject.");
				o[key] = value;
			}
		}

		public JsonValue this[int index]
		{
			get => reference is JsonArray a ? a[index] : Null;
			set
			{
				if (!(reference is JsonArray a)) throw new InvalidOperationException("This value does not represent a JsonArray.");
				a[index] = value;
			}
		}

		public static implicit operator JsonValue(bool value) => new JsonValue((bool?)value);
		public static implicit operator JsonValue(bool? value) => new JsonValue(value);
		public static implicit operator JsonValue(int value) => new JsonValue((double?)value);
		public static implicit operator JsonValue(int? value) => new JsonValue((double?)value);
		public static implicit operator JsonValue(long value) => new JsonValue((double?)value);
		public static implicit operator JsonValue(long? value) => new JsonValue((double?)value);
		public static implicit operator JsonValue(float value) => new JsonValue((double?)value);
		public static implicit operator JsonValue(float? value) => new JsonValue((double?)value);
		public static implicit operator JsonValue(double value) => new JsonValue((double?)value);
		public static implicit operator JsonValue(double? value) => new JsonValue(value);
		public static implicit operator JsonValue(string value) => new JsonValue(value);
		public static implicit operator JsonValue(JsonObject value) => new JsonValue(value);
		public static implicit operator JsonValue(JsonArray value) => new JsonValue(value);
		public static implicit operator JsonValue(DateTime? value) => new JsonValue(value);

		public static implicit operator int(JsonValue v) => v.AsInteger;
		public static explicit operator int?(JsonValue v) => v.IsNull ? (int?)null : v.AsInteger;
		public static explicit operator long(JsonValue v) => v.AsLong;
		public static explicit operator float(JsonValue v) => (float)v.AsNumber;
		public static explicit operator bool(JsonValue v) => v.AsBoolean;
		public static explicit operator bool?(JsonValue v) => v.IsNull ? (bool?)null : v.AsBoolean;
		public static implicit operator double(JsonValue v) => v.AsNumber;
		public static explicit operator double?(JsonValue v) => v.IsNull ? (double?)null : v.AsNumber;
		public static implicit operator string(JsonValue v) => v.AsString;
		public static implicit operator JsonObject(JsonValue v) => v.AsJsonObject;
		public static implicit operator JsonArray(JsonValue v) => v.AsJsonArray;
		public static explicit operator DateTime(JsonValue v) => v.AsDateTime ?? DateTime.MinValue;
		public static explicit operator DateTime?(JsonValue v) => v.AsDateTime;

		public static bool operator ==(JsonValue a, JsonValue b) => a.Equals(b);
		public static bool operator !=(JsonValue a, JsonValue b) => !a.Equals(b);

		/// <summary>Strings and numbers compare by value, objects and arrays by reference.</summary>
		public bool Equals(JsonValue other)
		{
			if (type != other.type) return false;
			return type switch
			{
				JsonValueType.Null => true,
				JsonValueType.Boolean or JsonValueType.Number => value == other.value,
				JsonValueType.String => (string)reference == (string)other.reference,
				_ => ReferenceEquals(reference, other.reference)
			};
		}

		public override bool Equals(object obj) => obj is JsonValue v ? Equals(v) : obj == null && IsNull;
		public override int GetHashCode() => IsNull ? 0 : (reference?.GetHashCode() ?? value.GetHashCode());

		public override string ToString() => ToString(false);
		public string ToString(bool pretty) => JsonWriter.Serialize(this, pretty);

		public static JsonValue Parse(string text) => JsonReader.Parse(text);
	}

	public class JsonParseException : Exception
	{
		public enum ErrorType { InvalidOrUnexpectedCharacter, IncompleteMessage, DuplicateObjectKeys }

		public ErrorType Type { get; }
		public int Position { get; }

		public JsonParseException(string message, ErrorType type = ErrorType.InvalidOrUnexpectedCharacter, int position = 0)
			: base(message)
		{
			Type = type; Position = position;
		}
	}
}
