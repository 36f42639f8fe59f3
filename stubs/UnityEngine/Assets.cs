// Stand-in for Unity's assets and stores (Material, Texture2D, TextAsset, AudioClip, AnimationClip,
// Resources, PlayerPrefs, LayerMask, Debug). Art is blank; text assets are read from the
// Resources folder beside the program; PlayerPrefs live in a text file.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace UnityEngine
{
	public class Material : Object
	{
		public Color color = new Color(1f, 1f, 1f);
	}

	public class Texture2D : Object
	{
		public Texture2D(int width, int height) { }
	}

	public class TextAsset : Object
	{
		public string text { get; private set; }

		public TextAsset(string text)
		{
			this.text = text;
		}
	}

	public class AudioClip : Object { }

	public class AnimationClip : Object
	{
		public float length;
	}

	public static class Resources
	{
		static readonly Dictionary<string, List<Object>> registered = new Dictionary<string, List<Object>>();

		// Prefabs that the scene places under a resource path.
		public static void Register(string path, Object asset)
		{
			if (!registered.ContainsKey(path)) registered[path] = new List<Object>();
			registered[path].Add(asset);
		}

		public static T[] LoadAll<T>(string path) where T : Object
		{
			List<Object> assets;
			return registered.TryGetValue(path, out assets) ? assets.OfType<T>().ToArray() : new T[0];
		}

		// Text assets: the file Resources/path.* beside the program.
		public static T Load<T>(string path) where T : Object
		{
			string folder = Path.Combine(AppContext.BaseDirectory, "Resources", Path.GetDirectoryName(path));
			string file = Directory.Exists(folder) ? Directory.GetFiles(folder, Path.GetFileName(path) + ".*").FirstOrDefault() : null;
			return file == null ? null : new TextAsset(File.ReadAllText(file)) as T;
		}

		internal static void Clear()
		{
			registered.Clear();
		}
	}

	// Kept in PlayerPrefs.txt in the working folder, or the file that PLAYERPREFS names.
	public static class PlayerPrefs
	{
		static Dictionary<string, string> values;

		static string FilePath
		{
			get { return Environment.GetEnvironmentVariable("PLAYERPREFS") ?? "PlayerPrefs.txt"; }
		}

		static Dictionary<string, string> Values
		{
			get
			{
				if (values == null)
				{
					values = new Dictionary<string, string>();
					if (File.Exists(FilePath))
					{
						foreach (string line in File.ReadAllLines(FilePath))
						{
							string[] pair = line.Split('\t');
							if (pair.Length == 2) values[pair[0]] = pair[1];
						}
					}
				}
				return values;
			}
		}

		public static int GetInt(string key, int defaultValue)
		{
			int value;
			return Values.ContainsKey(key) && int.TryParse(Values[key], out value) ? value : defaultValue;
		}

		public static void SetInt(string key, int value) { Set(key, value.ToString()); }

		public static string GetString(string key)
		{
			return Values.ContainsKey(key) ? Values[key] : string.Empty;
		}

		public static void SetString(string key, string value) { Set(key, value); }

		public static void DeleteAll()
		{
			values = new Dictionary<string, string>();
			Save();
		}

		static void Set(string key, string value)
		{
			Values[key] = value;
			Save();
		}

		static void Save()
		{
			File.WriteAllLines(FilePath, values.Select(pair => pair.Key + "\t" + pair.Value));
		}

		// The next read loads the file again, as a new start does.
		internal static void Unload()
		{
			values = null;
		}
	}

	public static class LayerMask
	{
		static readonly string[] layers = { "Default", "TransparentFX", "Ignore Raycast", "", "Water", "UI", "", "", "RNDBox" };

		public static int NameToLayer(string layerName)
		{
			return Array.IndexOf(layers, layerName);
		}
	}

	public static class Debug
	{
		public static void Log(object message)
		{
			Console.WriteLine(message);
		}

		public static void LogError(object message)
		{
			Console.WriteLine("Error: " + message);
		}
	}
}
