// Stand-in for Unity's Resources and JsonUtility (the engine does not run here): assets are JSON files under <output>/Resources at their Resources path.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text.Json;

namespace UnityEngine
{
	public static class Resources
	{
		/// <summary>
		/// The cached instance is kept in a map, so repeated loads and UnloadAsset work with one
		/// and the same object.
		/// </summary>
		private static readonly Dictionary<string, Object> assets = new Dictionary<string, Object>();
		private static readonly Dictionary<string, GameObject> prefabs = new Dictionary<string, GameObject>();

		private static string Root => Path.Combine(AppContext.BaseDirectory, "Resources");

		public static T Load<T>(string path) where T : Object => Load(path, typeof(T)) as T;

		public static Object Load(string path, Type type)
		{
			var key = path.Trim('/');
			if (assets.TryGetValue(key, out var cached)) return type.IsInstanceOfType(cached) ? cached : null;
			var file = Path.Combine(Root, key + ".json");
			if (!File.Exists(file)) return null;
			var asset = AssetJson.Read(File.ReadAllText(file), type, Path.GetFileName(key)) as Object;
			if (asset != null) assets[key] = asset;
			if (asset is ScriptableObject so) so.Enable();
			return asset;
		}

		public static Object[] LoadAll(string path, Type type)
		{
			var dir = Path.Combine(Root, path.Trim('/'));
			if (!Directory.Exists(dir)) return new Object[0];
			return Directory.GetFiles(dir, "*.json", SearchOption.AllDirectories)
				.Select(f => Path.GetRelativePath(Root, f).Replace('\\', '/'))
				.OrderBy(f => f, StringComparer.Ordinal)
				.Select(f => Load(f.Substring(0, f.Length - ".json".Length), type))
				.Where(o => o != null).ToArray();
		}

		public static ResourceRequest LoadAsync(string path, Type type) => new ResourceRequest(() => Load(path, type));

		public static void UnloadAsset(Object asset)
		{
			foreach (var key in assets.Where(p => ReferenceEquals(p.Value, asset)).Select(p => p.Key).ToArray()) assets.Remove(key);
		}

		// A blank prefab carrying the behaviour of that class name; its behaviours never wake.
		internal static GameObject Prefab(string behaviourName)
		{
			if (prefabs.TryGetValue(behaviourName, out var go) && Object.Alive(go)) return go;
			go = Blank.New(behaviourName);
			go.prefab = true;
			var type = SceneManagement.SceneManager.TypeByName(behaviourName);
			if (type != null) go.AddComponent(type);
			return prefabs[behaviourName] = go;
		}

		internal static void Clear()
		{
			foreach (var asset in assets.Values.ToArray())
			{
				if (Object.Alive(asset)) asset.DestroyNow();
			}
			assets.Clear();
			prefabs.Clear();
		}
	}

	public static class JsonUtility
	{
		/// <summary>
		/// Unity's JsonUtility.FromJson does not support types derived from UnityEngine.Object,
		/// while this stub builds them like any other type.
		/// </summary>
		public static T FromJson<T>(string json) => (T)AssetJson.Read(json, typeof(T), null);
	}

	// Reads an asset's JSON into the serialized fields of a new object, by field name.
	internal static class AssetJson
	{
		public static object Read(string json, Type type, string name)
		{
			using var doc = JsonDocument.Parse(json);
			var o = Value(doc.RootElement, type);
			if (o is Object uo && name != null) uo.name = name;
			return o;
		}

		private static void Into(object target, JsonElement el)
		{
			foreach (var f in Serialization.Fields(target.GetType()))
			{
				if (el.TryGetProperty(f.Name, out var v)) f.SetValue(target, Value(v, f.FieldType));
			}
		}

		private static object Value(JsonElement el, Type type)
		{
			if (el.ValueKind == JsonValueKind.Null) return type.IsValueType ? Activator.CreateInstance(type) : null;
			if (type == typeof(string)) return el.ValueKind == JsonValueKind.String ? el.GetString() : el.GetRawText();
			if (type == typeof(bool)) return el.ValueKind == JsonValueKind.Number ? el.GetDouble() != 0 : el.GetBoolean();
			// Unity's JsonUtility reads an enum only as its integer value, while this stub also
			// accepts the member's name as a string.
			if (type.IsEnum) return el.ValueKind == JsonValueKind.String ? Enum.Parse(type, el.GetString()) : Enum.ToObject(type, el.GetInt64());
			if (type.IsPrimitive) return Convert.ChangeType(type == typeof(float) || type == typeof(double) ? el.GetDouble() : (object)el.GetInt64(), type);
			if (type == typeof(byte[])) return el.GetBytesFromBase64();
			if (type.IsArray)
			{
				var et = type.GetElementType();
				var items = el.EnumerateArray().Select(e => Value(e, et)).ToArray();
				var a = Array.CreateInstance(et, items.Length);
				for (int i = 0; i < items.Length; i++) a.SetValue(items[i], i);
				return a;
			}
			if (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>))
			{
				var list = (IList)Activator.CreateInstance(type);
				foreach (var e in el.EnumerateArray()) list.Add(Value(e, type.GetGenericArguments()[0]));
				return list;
			}
			if (type == typeof(GameObject)) return Resources.Prefab(el.GetString());
			if (typeof(Component).IsAssignableFrom(type)) return Resources.Prefab(el.GetString()).GetComponent(type);
			if (typeof(ScriptableObject).IsAssignableFrom(type) && el.ValueKind == JsonValueKind.String) return Resources.Load(el.GetString(), type);
			if (typeof(Object).IsAssignableFrom(type) && el.ValueKind == JsonValueKind.String)
			{
				var art = (Object)Serialization.NewInstance(type);
				art.name = el.GetString();
				return art;
			}
			if (el.ValueKind != JsonValueKind.Object) return null;
			var o = Serialization.NewInstance(type);
			if (type.IsValueType)
			{
				foreach (var p in el.EnumerateObject())
				{
					var f = Serialization.Fields(type).FirstOrDefault(x => x.Name == p.Name);
					if (f != null) { f.SetValue(o, Value(p.Value, f.FieldType)); continue; }
					var pr = type.GetProperty(p.Name, BindingFlags.Instance | BindingFlags.Public);
					if (pr != null && pr.CanWrite) pr.SetValue(o, Value(p.Value, pr.PropertyType));
				}
				return o;
			}
			Into(o, el);
			return o;
		}
	}
}
