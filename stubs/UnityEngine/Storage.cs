// Stand-in for UnityEngine.PlayerPrefs (a JSON file chosen by the host or test) and Resources (prefabs made on the spot, data files as text,
// and assets a test puts there).
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.Json;

namespace UnityEngine
{
	public static class PlayerPrefs
	{
		static string file;
		static Dictionary<string, JsonElement> values = new Dictionary<string, JsonElement>();

		/// <summary>Where the preferences live; setting it loads that file (or starts empty).</summary>
		public static string FilePath
		{
			get { return file; }
			set
			{
				file = value;
				values = file != null && File.Exists(file)
					? JsonSerializer.Deserialize<Dictionary<string, JsonElement>>(File.ReadAllText(file))
					: new Dictionary<string, JsonElement>();
			}
		}

		static void Set(string key, object value)
		{
			values[key] = JsonSerializer.SerializeToElement(value);
			Save();
		}

		public static void Save()
		{
			if (file != null)
				File.WriteAllText(file, JsonSerializer.Serialize(values));
		}

		public static bool HasKey(string key)
		{
			return values.ContainsKey(key);
		}

		public static void DeleteKey(string key)
		{
			if (values.Remove(key))
				Save();
		}

		public static void DeleteAll()
		{
			values.Clear();
			Save();
		}

		public static void SetInt(string key, int value)
		{
			Set(key, value);
		}

		public static void SetFloat(string key, float value)
		{
			Set(key, value);
		}

		public static void SetString(string key, string value)
		{
			Set(key, value);
		}

		public static int GetInt(string key)
		{
			return GetInt(key, 0);
		}

		public static int GetInt(string key, int defaultValue)
		{
			JsonElement e;
			return values.TryGetValue(key, out e) && e.ValueKind == JsonValueKind.Number && e.TryGetInt32(out int v) ? v : defaultValue;
		}

		public static float GetFloat(string key)
		{
			JsonElement e;
			return values.TryGetValue(key, out e) && e.ValueKind == JsonValueKind.Number ? e.GetSingle() : 0f;
		}

		public static string GetString(string key, string defaultValue = "")
		{
			JsonElement e;
			return values.TryGetValue(key, out e) && e.ValueKind == JsonValueKind.String ? e.GetString() : defaultValue;
		}
	}

	public class TextAsset : Object
	{
		public string text { get; internal set; }
	}

	public static class Resources
	{
		static readonly Dictionary<string, Object> loaded = new Dictionary<string, Object>();

		/// <summary>The folder that holds the game's data files.</summary>
		public static string Folder = Path.Combine(AppContext.BaseDirectory, "Resources");

		internal static void Unload()
		{
			loaded.Clear();
		}

		public static T Load<T>(string path) where T : Object
		{
			return Load(path, typeof(T)) as T;
		}

		public static Object Load(string path)
		{
			return Load(path, typeof(Object));
		}

		public static Object Load(string path, Type systemTypeInstance)
		{
			Object found;
			if (!loaded.TryGetValue(path, out found))
			{
				found = Text(path) ?? Prefab(path);
				loaded[path] = found;
			}
			if (found is GameObject && typeof(Component).IsAssignableFrom(systemTypeInstance))
				return ((GameObject)found).GetComponent(systemTypeInstance);
			return systemTypeInstance.IsInstanceOfType(found) ? found : null;
		}

		/// <summary>Puts an asset (a prefab's object) at the path, as the project's Resources folder holds it, until the engine is reset.</summary>
		public static void Add(string path, Object asset)
		{
			loaded[path] = asset;
		}

		static Object Text(string path)
		{
			string baseName = Path.Combine(Folder, path.Replace('/', Path.DirectorySeparatorChar));
			foreach (string ext in new[] { ".json", ".txt", "" })
			{
				if (File.Exists(baseName + ext))
					return new TextAsset { name = Path.GetFileName(path), text = File.ReadAllText(baseName + ext) };
			}
			return null;
		}

		/// <summary>A prefab named after a component type, or after one and a variant ("Type_VARIANT"), holding that component.</summary>
		static Object Prefab(string path)
		{
			string name = path.Split('/').Last();
			Type type = new[] { name, name.Split('_')[0] }
				.SelectMany(n => AppDomain.CurrentDomain.GetAssemblies().Select(a => a.GetType(n, false)))
				.FirstOrDefault(t => t != null && typeof(Component).IsAssignableFrom(t) && !t.IsAbstract);
			if (type == null)
				return null;
			Engine.MakingAssets = true;
			try
			{
				GameObject go = new GameObject(name);
				go.SetActive(false);
				go.AddComponent(type);
				Cloner.FillPlaceholders(go);
				return go;
			}
			finally
			{
				Engine.MakingAssets = false;
			}
		}
	}
}
