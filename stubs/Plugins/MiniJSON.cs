// Stand-in for Facebook.MiniJSON.Json over System.Text.Json: Serialize writes dictionaries as objects
// and any other value as its string (the services' results are dictionaries of strings).
using System.Collections;
using System.IO;
using System.Text;
using System.Text.Json;

namespace Facebook.MiniJSON
{
	public static class Json
	{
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
			if (value is IDictionary)
			{
				writer.WriteStartObject();
				foreach (DictionaryEntry entry in (IDictionary)value)
				{
					writer.WritePropertyName(entry.Key.ToString());
					write(writer, entry.Value);
				}
				writer.WriteEndObject();
			}
			else
				writer.WriteStringValue(value.ToString());
		}
	}
}
