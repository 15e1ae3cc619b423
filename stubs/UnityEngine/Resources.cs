// Stand-in of the Unity engine: Resources, assets, sound and PlayerPrefs.
// Resources.Load reads the game's own files under Resources/ beside the program: a GameObject
// prefab is a JSON file naming its components and their serialized fields; a TextAsset is a text
// file; other art and sound is a blank placeholder named by its path.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Text.Json;

namespace UnityEngine
{
	public static class Resources
	{
		public static Object Load(string path)
		{
			return Load(path, typeof(Object));
		}

		public static Object Load(string path, Type systemTypeInstance)
		{
			string file = Path.Combine(AppContext.BaseDirectory, "Resources", path);
			if(systemTypeInstance == typeof(GameObject))
			{
				// Each call builds a new object from the file in this stub, whereas Unity hands
				// back the same loaded asset every time.
				return File.Exists(file + ".json") ? PrefabLoader.Build(file + ".json", false) : null;
			}
			if(systemTypeInstance == typeof(TextAsset))
			{
				foreach(string ending in new string[] { ".txt", ".tsv", ".json" })
				{
					if(File.Exists(file + ending))
					{
						TextAsset asset = new TextAsset();
						asset.name = Path.GetFileName(path);
						asset._text = File.ReadAllText(file + ending);
						return asset;
					}
				}
				return null;
			}
			// No file is looked for on this path, so a missing asset still gives a placeholder
			// here, where Unity returns null.
			Object placeholder = (Object)Activator.CreateInstance(systemTypeInstance == typeof(Object) ? typeof(TextAsset) : systemTypeInstance, true);
			placeholder.name = path;
			return placeholder;
		}
	}

	public class TextAsset : Object
	{
		internal string _text = string.Empty;

		public string text
		{
			get { return _text; }
		}
	}

	public class AudioClip : Object
	{
	}

	// Plays nothing: keeps what would be playing.
	public sealed class AudioSource : Behaviour
	{
		public AudioClip clip;
		public bool loop;
		public float volume = 1.0f;
		private bool _isPlaying;

		public bool isPlaying
		{
			get { return _isPlaying; }
		}

		public void Play()
		{
			_isPlaying = clip != null;
		}

		public void Stop()
		{
			_isPlaying = false;
		}

		public void PlayOneShot(AudioClip oneShot)
		{
		}
	}

	// Kept in a file in the data folder, so a second start reads what the first saved.
	public static class PlayerPrefs
	{
		private static Dictionary<string, string> _values;

		private static string FilePath
		{
			get { return Path.Combine(Application.persistentDataPath, "PlayerPrefs.json"); }
		}

		internal static void Reload()
		{
			_values = File.Exists(FilePath)
				? JsonSerializer.Deserialize<Dictionary<string, string>>(File.ReadAllText(FilePath))
				: new Dictionary<string, string>();
		}

		public static bool HasKey(string key)
		{
			if(_values == null)
			{
				Reload();
			}
			return _values.ContainsKey(key);
		}

		public static string GetString(string key)
		{
			return GetString(key, string.Empty);
		}

		public static string GetString(string key, string defaultValue)
		{
			string value;
			return HasKey(key) && _values.TryGetValue(key, out value) ? value : defaultValue;
		}

		public static void SetString(string key, string value)
		{
			HasKey(key);
			_values[key] = value;
			// Each change is written to disk at once here, while Unity keeps changes in memory
			// until Save is called or the player quits.
			Save();
		}

		public static void DeleteKey(string key)
		{
			if(HasKey(key))
			{
				_values.Remove(key);
				Save();
			}
		}

		public static void Save()
		{
			HasKey(string.Empty);
			Directory.CreateDirectory(Application.persistentDataPath);
			File.WriteAllText(FilePath, JsonSerializer.Serialize(_values));
		}
	}

	// Builds a GameObject from a prefab file: { "name", "components": { type: { field: value } },
	// "children": [ ... ] }. Fields are set as Unity deserializes them: public and [SerializeField]
	// ones, lists and arrays never null, nested [Serializable] classes made.
	internal static class PrefabLoader
	{
		internal static GameObject Build(string file, bool live)
		{
			using(JsonDocument doc = JsonDocument.Parse(File.ReadAllText(file)))
			{
				GameObject go = Build(doc.RootElement, null, live);
				go._prefabPath = file;
				return go;
			}
		}

		private static GameObject Build(JsonElement data, Transform parent, bool live)
		{
			JsonElement value;
			GameObject go = new GameObject(data.TryGetProperty("name", out value) ? value.GetString() : "GameObject", !live);
			go.transform.parent = parent;
			List<Component> added = new List<Component>();
			if(data.TryGetProperty("components", out value))
			{
				foreach(JsonProperty component in value.EnumerateObject())
				{
					Type type = FindType(component.Name);
					Component c = (Component)Activator.CreateInstance(type, true);
					c._gameObject = go;
					Fill(c, component.Value);
					go._components.Add(c);
					added.Add(c);
				}
			}
			if(data.TryGetProperty("children", out value))
			{
				foreach(JsonElement child in value.EnumerateArray())
				{
					Build(child, go.transform, live);
				}
			}
			if(live)
			{
				foreach(Component c in added)
				{
					EngineHost.Awake(c);
				}
			}
			return go;
		}

		internal static Type FindType(string name)
		{
			foreach(Assembly assembly in AppDomain.CurrentDomain.GetAssemblies())
			{
				Type type = assembly.GetType(name);
				if(type != null)
				{
					return type;
				}
			}
			throw new TypeLoadException(name);
		}

		private static void Fill(object target, JsonElement data)
		{
			for(Type t = target.GetType(); t != null && t != typeof(object); t = t.BaseType)
			{
				foreach(FieldInfo field in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				{
					if(!field.IsPublic && field.GetCustomAttribute<SerializeField>() == null)
					{
						continue;
					}
					JsonElement value;
					if(data.ValueKind == JsonValueKind.Object && data.TryGetProperty(field.Name, out value))
					{
						field.SetValue(target, Convert(value, field.FieldType));
					}
					else if(field.GetValue(target) == null && IsSerializable(field.FieldType))
					{
						field.SetValue(target, Convert(default(JsonElement), field.FieldType));
					}
				}
			}
		}

		private static bool IsSerializable(Type type)
		{
			return type.IsArray || (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>))
				|| (type.IsClass && type != typeof(string) && !typeof(Object).IsAssignableFrom(type) && type.IsSerializable);
		}

		private static object Convert(JsonElement value, Type type)
		{
			bool empty = value.ValueKind == JsonValueKind.Undefined || value.ValueKind == JsonValueKind.Null;
			if(type.IsArray || (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>)))
			{
				Type element = type.IsArray ? type.GetElementType() : type.GetGenericArguments()[0];
				IList list = (IList)Activator.CreateInstance(typeof(List<>).MakeGenericType(element));
				if(!empty)
				{
					foreach(JsonElement item in value.EnumerateArray())
					{
						list.Add(Convert(item, element));
					}
				}
				if(!type.IsArray)
				{
					return list;
				}
				Array array = Array.CreateInstance(element, list.Count);
				list.CopyTo(array, 0);
				return array;
			}
			if(empty)
			{
				return type.IsValueType ? Activator.CreateInstance(type) : (type == typeof(string) ? null : CreateSerializable(type, value));
			}
			if(type.IsEnum)
			{
				return value.ValueKind == JsonValueKind.String ? Enum.Parse(type, value.GetString()) : Enum.ToObject(type, value.GetInt32());
			}
			if(type == typeof(string))
			{
				return value.GetString();
			}
			if(type == typeof(bool))
			{
				return value.GetBoolean();
			}
			if(typeof(Object).IsAssignableFrom(type))
			{
				return Resources.Load(value.GetString(), type);
			}
			if(type.IsPrimitive)
			{
				return System.Convert.ChangeType(value.GetDouble(), type);
			}
			return CreateSerializable(type, value);
		}

		private static object CreateSerializable(Type type, JsonElement value)
		{
			if(typeof(Object).IsAssignableFrom(type))
			{
				return null;
			}
			object instance = type.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null) != null
				? Activator.CreateInstance(type, true)
				: System.Runtime.CompilerServices.RuntimeHelpers.GetUninitializedObject(type);
			Fill(instance, value);
			return instance;
		}
	}
}
