// Stand-in for the Unity engine's services: Time, Application (scene loading, URLs), Resources,
// PlayerPrefs (kept in one file under persistentDataPath) and Debug (the console).
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;

namespace UnityEngine
{
	public static class Time
	{
		public static float time { get; internal set; }
		/// <summary>
		/// Fixed at 0.02 s in this stub, while Unity's deltaTime is the measured length of each
		/// frame.
		/// </summary>
		public static float deltaTime => 0.02f;
		public static float fixedDeltaTime => 0.02f;
		/// <summary>
		/// This stub gives game time here, while Unity gives real time since startup.
		/// </summary>
		public static float realtimeSinceStartup => time;
	}

	public static class Application
	{
		public static string loadedLevelName { get; internal set; } = "";

		public static string persistentDataPath => Environment.GetEnvironmentVariable("PERSISTENT_DATA_PATH") ?? Path.Combine(Path.GetTempPath(), "UnityStandIn");

		// The scene changes at the end of the frame.
		public static void LoadLevel(string name) => EngineHost.pendingScene = name;

		public static void LoadLevelAsync(string name) => LoadLevel(name);

		// Nothing is opened: the address is logged and kept for the host.
		public static void OpenURL(string url)
		{
			Debug.Log("OpenURL " + url);
			EngineHost.OpenedUrls.Add(url);
		}
	}

	public static class Resources
	{
		public static Object Load(string path) => EngineHost.resources.TryGetValue(path, out Object asset) ? asset : null;

		public static T Load<T>(string path) where T : Object => Load(path) as T;

		/// <summary>
		/// Does nothing in this stub, while Unity frees unreferenced assets and returns an
		/// operation to wait on.
		/// </summary>
		public static void UnloadUnusedAssets() { }
	}

	public static class PlayerPrefs
	{
		static Dictionary<string, object> values;

		static string FilePath => Path.Combine(Application.persistentDataPath, "PlayerPrefs.txt");

		static Dictionary<string, object> Values
		{
			get
			{
				if (values == null)
					Reload();
				return values;
			}
		}

		// Reads the saved file again, as a fresh start of the game would.
		internal static void Reload()
		{
			values = new Dictionary<string, object>();
			if (!File.Exists(FilePath))
				return;
			foreach (string[] entry in File.ReadAllLines(FilePath).Select(line => line.Split('\t')))
			{
				string text = Uri.UnescapeDataString(entry[2]);
				values[Uri.UnescapeDataString(entry[1])] = entry[0] == "i" ? int.Parse(text, CultureInfo.InvariantCulture)
					: entry[0] == "f" ? float.Parse(text, CultureInfo.InvariantCulture) : (object)text;
			}
		}

		public static void Save()
		{
			Directory.CreateDirectory(Application.persistentDataPath);
			File.WriteAllLines(FilePath, Values.Select(kv => (kv.Value is int ? "i" : kv.Value is float ? "f" : "s") + "\t"
				+ Uri.EscapeDataString(kv.Key) + "\t" + Uri.EscapeDataString(Convert.ToString(kv.Value, CultureInfo.InvariantCulture))));
		}

		public static bool HasKey(string key) => Values.ContainsKey(key);
		public static void DeleteAll() => Values.Clear();
		public static void SetInt(string key, int value) => Values[key] = value;
		public static void SetFloat(string key, float value) => Values[key] = value;
		public static void SetString(string key, string value) => Values[key] = value;
		public static int GetInt(string key, int defaultValue = 0) => Values.TryGetValue(key, out object v) && v is int i ? i : defaultValue;
		public static float GetFloat(string key, float defaultValue = 0f) => Values.TryGetValue(key, out object v) && v is float f ? f : defaultValue;
		public static string GetString(string key, string defaultValue = "") => Values.TryGetValue(key, out object v) && v is string s ? s : defaultValue;
	}

	public static class Debug
	{
		public static void Log(object message) => Console.WriteLine(message);
		public static void LogWarning(object message) => Console.WriteLine("Warning: " + message);
		public static void LogError(object message) => Console.WriteLine("Error: " + message);
	}
}
