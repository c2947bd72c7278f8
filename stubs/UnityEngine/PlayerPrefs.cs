// A stand-in for the Unity engine: player preferences kept in memory.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;

namespace UnityEngine
{
	public static class PlayerPrefs
	{
		static readonly Dictionary<string, int> ints = new Dictionary<string, int>();
		static readonly Dictionary<string, float> floats = new Dictionary<string, float>();
		static readonly Dictionary<string, string> strings = new Dictionary<string, string>();

		public static int GetInt(string key, int defaultValue = 0) => ints.TryGetValue(key, out int v) ? v : defaultValue;
		public static float GetFloat(string key, float defaultValue = 0) => floats.TryGetValue(key, out float v) ? v : defaultValue;
		public static string GetString(string key, string defaultValue = "") => strings.TryGetValue(key, out string v) ? v : defaultValue;
		// A key holds one value, as in Unity: setting it under one type drops it from the others, and
		// reading it as another type gives the default.
		public static void SetInt(string key, int value) { DeleteKey(key); ints[key] = value; }
		public static void SetFloat(string key, float value) { DeleteKey(key); floats[key] = value; }
		public static void SetString(string key, string value) { DeleteKey(key); strings[key] = value; }

		/// <summary>Every pref as "key = value", by key, for a host to show.</summary>
		public static IEnumerable<string> List() =>
			ints.Select(p => p.Key + " = " + p.Value)
				.Concat(floats.Select(p => p.Key + " = " + p.Value.ToString(CultureInfo.InvariantCulture)))
				.Concat(strings.Select(p => p.Key + " = " + p.Value))
				.OrderBy(line => line, StringComparer.Ordinal);

		public static void DeleteKey(string key)
		{
			ints.Remove(key);
			floats.Remove(key);
			strings.Remove(key);
		}

		public static void DeleteAll()
		{
			ints.Clear();
			floats.Clear();
			strings.Clear();
		}
	}
}
