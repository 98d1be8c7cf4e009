// Stand-in for Facebook.MiniJSON.Json over System.Text.Json: Deserialize gives Dictionary<string, object>,
// List<object>, string, long, double, bool or null; Serialize writes dictionaries, lists, strings,
// numbers, booleans and null, and any other value as its string.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Text;
using System.Text.Json;

namespace Facebook.MiniJSON
{
	public static class Json
	{
		public static object Deserialize(string json)
		{
			if (json == null)
				return null;
			using (JsonDocument doc = JsonDocument.Parse(json))
				return toObject(doc.RootElement);
		}

		static object toObject(JsonElement e)
		{
			switch (e.ValueKind)
			{
			case JsonValueKind.Object:
				Dictionary<string, object> dict = new Dictionary<string, object>();
				foreach (JsonProperty p in e.EnumerateObject())
					dict[p.Name] = toObject(p.Value);
				return dict;
			case JsonValueKind.Array:
				List<object> list = new List<object>();
				foreach (JsonElement item in e.EnumerateArray())
					list.Add(toObject(item));
				return list;
			case JsonValueKind.String: return e.GetString();
			case JsonValueKind.Number:
				long l;
				return e.TryGetInt64(out l) ? (object)l : e.GetDouble();
			case JsonValueKind.True: return true;
			case JsonValueKind.False: return false;
			default: return null;
			}
		}

		public static string Serialize(object obj)
		{
			using (MemoryStream stream = new MemoryStream())
			{
				using (Utf8JsonWriter writer = new Utf8JsonWriter(stream))
					write(writer, obj);
				return Encoding.UTF8.GetString(stream.ToArray());
			}
		}

		static void write(Utf8JsonWriter writer, object value)
		{
			if (value == null)
				writer.WriteNullValue();
			else if (value is string || value is char)
				writer.WriteStringValue(value.ToString());
			else if (value is bool)
				writer.WriteBooleanValue((bool)value);
			else if (value is IDictionary)
			{
				writer.WriteStartObject();
				foreach (DictionaryEntry entry in (IDictionary)value)
				{
					writer.WritePropertyName(entry.Key.ToString());
					write(writer, entry.Value);
				}
				writer.WriteEndObject();
			}
			else if (value is IList)
			{
				writer.WriteStartArray();
				foreach (object item in (IList)value)
					write(writer, item);
				writer.WriteEndArray();
			}
			else if (value is float)
				writer.WriteNumberValue((float)value);
			else if (value is double || value is decimal)
				writer.WriteNumberValue(Convert.ToDouble(value));
			else if (value is sbyte || value is byte || value is short || value is ushort || value is int || value is uint || value is long)
				writer.WriteNumberValue(Convert.ToInt64(value));
			else if (value is ulong)
				writer.WriteNumberValue((ulong)value);
			else
				writer.WriteStringValue(value.ToString());
		}
	}
}
