// Stand-in for Unity's UnityEngine.SceneManagement (the engine does not run here): a scene is one blank root carrying the behaviour named by the path's last segment.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine.SceneManagement
{
	public enum LoadSceneMode { Single = 0, Additive = 1 }

	public struct Scene
	{
		internal string pathValue;
		public string path => pathValue;
		public string name => pathValue == null ? null : pathValue.Substring(pathValue.LastIndexOf('/') + 1);
		public bool isLoaded => pathValue != null && SceneManager.loaded.ContainsKey(pathValue);
		public bool IsValid() => isLoaded;

		public GameObject[] GetRootGameObjects()
		{
			if (pathValue == null || !SceneManager.loaded.TryGetValue(pathValue, out var roots)) return new GameObject[0];
			return roots.Where(g => g != null && g.transform.parent == null).ToArray();
		}
	}

	public static class SceneManager
	{
		internal static readonly Dictionary<string, List<GameObject>> loaded = new Dictionary<string, List<GameObject>>();

		public static AsyncOperation LoadSceneAsync(string path, LoadSceneMode mode)
		{
			return new AsyncOperation(() => LoadScene(path, mode));
		}

		/// <summary>
		/// Unity loads the scene on the next frame; this stub loads it at once inside the call, and
		/// in Single mode it first destroys the roots of every loaded scene right away.
		/// </summary>
		public static void LoadScene(string path, LoadSceneMode mode = LoadSceneMode.Single)
		{
			if (mode == LoadSceneMode.Single)
			{
				foreach (var p in loaded.Keys.ToArray()) Unload(p);
			}
			var name = path.Substring(path.LastIndexOf('/') + 1);
			var go = Blank.New(name);
			loaded[path] = new List<GameObject> { go };
			var type = TypeByName(name);
			if (type == null) Debug.LogError("Scene '" + path + "': no behaviour class named " + name);
			else go.AddComponent(type);
		}

		public static AsyncOperation UnloadSceneAsync(string path)
		{
			return new AsyncOperation(() => Unload(path));
		}

		private static void Unload(string path)
		{
			if (!loaded.TryGetValue(path, out var roots)) return;
			loaded.Remove(path);
			foreach (var go in roots) Object.DestroyImmediate(go);
		}

		public static Scene GetSceneByPath(string path) => new Scene { pathValue = loaded.ContainsKey(path) ? path : null };

		internal static void Clear() => loaded.Clear();

		// A MonoBehaviour class with that simple name from the loaded assemblies (loading those beside the program once).
		internal static Type TypeByName(string name)
		{
			var t = Search(name);
			if (t != null || probed) return t;
			probed = true;
			var loadedNames = new HashSet<string>(AppDomain.CurrentDomain.GetAssemblies().Select(a => a.GetName().Name));
			foreach (var file in System.IO.Directory.GetFiles(AppContext.BaseDirectory, "*.dll"))
			{
				try
				{
					var an = System.Reflection.AssemblyName.GetAssemblyName(file);
					if (!loadedNames.Contains(an.Name)) System.Reflection.Assembly.Load(an);
				}
				catch (Exception) { }
			}
			return Search(name);
		}

		private static bool probed;

		private static Type Search(string name)
		{
			var stubs = typeof(MonoBehaviour).Assembly;
			foreach (var asm in AppDomain.CurrentDomain.GetAssemblies())
			{
				if (asm != stubs && !asm.GetReferencedAssemblies().Any(r => r.Name == stubs.GetName().Name)) continue;
				Type[] types;
				try { types = asm.GetTypes(); }
				catch (System.Reflection.ReflectionTypeLoadException ex) { types = ex.Types.Where(t => t != null).ToArray(); }
				foreach (var t in types)
				{
					if (t.Name == name && typeof(MonoBehaviour).IsAssignableFrom(t) && !t.IsAbstract && !t.IsGenericTypeDefinition) return t;
				}
			}
			return null;
		}
	}
}
