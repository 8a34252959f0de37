// Stand-in for Unity's PlayerPrefs (the engine does not run here): typed values in memory; PlayerPrefs.UseFile (host-only) names the JSON file that Save writes.
using System.Collections.Generic;
using System.IO;
using System.Text.Json;

namespace UnityEngine
{
	public static class PlayerPrefs
	{
		private static readonly Dictionary<string, object> values = new Dictionary<string, object>();
		private static string file;
		static PlayerPrefs() => PlayerLoop.OnReset += () => { values.Clear(); file = null; };

		// Host-only: loads the file when it exists; Save writes every value to it from now on.
		public static void UseFile(string path)
		{
			file = path;
			if (!File.Exists(path)) return;
			var saved = JsonSerializer.Deserialize<Saved>(File.ReadAllText(path));
			foreach (var p in saved.ints ?? new Dictionary<string, int>()) values[p.Key] = p.Value;
			foreach (var p in saved.floats ?? new Dictionary<string, float>()) values[p.Key] = p.Value;
			foreach (var p in saved.strings ?? new Dictionary<string, string>()) values[p.Key] = p.Value;
		}

		public static void Save()
		{
			if (file == null) return;
			var saved = new Saved { ints = new Dictionary<string, int>(), floats = new Dictionary<string, float>(), strings = new Dictionary<string, string>() };
			foreach (var p in values)
			{
				switch (p.Value)
				{
					case int i: saved.ints[p.Key] = i; break;
					case float f: saved.floats[p.Key] = f; break;
					case string s: saved.strings[p.Key] = s; break;
				}
			}
			var dir = Path.GetDirectoryName(Path.GetFullPath(file));
			Directory.CreateDirectory(dir);
			File.WriteAllText(file, JsonSerializer.Serialize(saved, new JsonSerializerOptions { WriteIndented = true }));
		}

		private sealed class Saved
		{
			public Dictionary<string, int> ints { get; set; }
			public Dictionary<string, float> floats { get; set; }
			public Dictionary<string, string> strings { get; set; }
		}

		// A key of another type reads as absent, as in Unity.
		public static int GetInt(string key) => values.TryGetValue(key, out var v) && v is int i ? i : 0;
		public static float GetFloat(string key) => values.TryGetValue(key, out var v) && v is float f ? f : 0f;
		public static string GetString(string key) => values.TryGetValue(key, out var v) && v is string s ? s : "";
		public static void SetInt(string key, int value) => values[key] = value;
		public static void SetFloat(string key, float value) => values[key] = value;
		public static void SetString(string key, string value) => values[key] = value ?? "";
		public static bool HasKey(string key) => values.ContainsKey(key);
		public static void DeleteKey(string key) => values.Remove(key);
		public static void DeleteAll() => values.Clear();
	}
}
