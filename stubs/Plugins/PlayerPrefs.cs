// Stand-in for PreviewLabs.PlayerPrefs: typed values kept in memory, read from PlayerPrefs.txt under
// Application.persistentDataPath on first use and written there by Flush, one "key:type:value" a line.
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using UnityEngine;

namespace PreviewLabs
{
	public static class PlayerPrefs
	{
		static Dictionary<string, object> s_values;

		static string getFileName()
		{
			return Path.Combine(Application.persistentDataPath, "PlayerPrefs.txt");
		}

		static Dictionary<string, object> getValues()
		{
			if (s_values != null)
				return s_values;
			s_values = new Dictionary<string, object>();
			if (!File.Exists(getFileName()))
				return s_values;
			foreach (string line in File.ReadAllLines(getFileName()))
			{
				string[] parts = line.Split(':', 3);
				if (parts.Length < 3)
					continue;
				switch (parts[1])
				{
				case "int": s_values[parts[0]] = int.Parse(parts[2], CultureInfo.InvariantCulture); break;
				case "float": s_values[parts[0]] = float.Parse(parts[2], CultureInfo.InvariantCulture); break;
				case "bool": s_values[parts[0]] = bool.Parse(parts[2]); break;
				default: s_values[parts[0]] = parts[2]; break;
				}
			}
			return s_values;
		}

		static T get<T>(string key, T defaultValue)
		{
			object value;
			return getValues().TryGetValue(key, out value) ? (T)value : defaultValue;
		}

		public static int GetInt(string key) { return get(key, 0); }
		public static int GetInt(string key, int defaultValue) { return get(key, defaultValue); }
		public static float GetFloat(string key, float defaultValue) { return get(key, defaultValue); }
		public static bool GetBool(string key, bool defaultValue) { return get(key, defaultValue); }

		public static void SetInt(string key, int value) { getValues()[key] = value; }
		public static void SetFloat(string key, float value) { getValues()[key] = value; }
		public static void SetBool(string key, bool value) { getValues()[key] = value; }
		public static void SetString(string key, string value) { getValues()[key] = value; }

		public static void Flush()
		{
			List<string> lines = new List<string>();
			foreach (KeyValuePair<string, object> pair in getValues())
			{
				string type = pair.Value is int ? "int" : pair.Value is float ? "float" : pair.Value is bool ? "bool" : "string";
				lines.Add(pair.Key + ":" + type + ":" + string.Format(CultureInfo.InvariantCulture, "{0}", pair.Value));
			}
			File.WriteAllLines(getFileName(), lines);
		}
	}
}
