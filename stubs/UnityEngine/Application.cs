// Stand-in for Unity's Application, Time, Debug, Resources, PlayerPrefs and scene loading.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.Json;

namespace UnityEngine
{
	public static class Application
	{
		public static string loadedLevelName = "";
		/// <summary>The host's hook: builds the objects of the scene just loaded.</summary>
		public static Action<string> sceneBuilder;
		public static bool quitRequested;
		/// <summary>
		/// Unity's systemLanguage is a SystemLanguage enum value; this stub gives a string instead:
		/// the first two letters of LANG upper-cased, or EN when LANG is missing, too short, C or
		/// POSIX.
		/// </summary>
		public static string systemLanguage = LanguageFromEnvironment();

		static string LanguageFromEnvironment()
		{
			string lang = Environment.GetEnvironmentVariable("LANG") ?? "";
			return lang.Length >= 2 && char.IsLetter(lang[0]) && char.IsLetter(lang[1]) && lang != "C" && !lang.StartsWith("POSIX") ? lang.Substring(0, 2).ToUpperInvariant() : "EN";
		}

		public static void LoadLevel(string name) { Engine.pendingLevel = name; }
		public static AsyncOperation LoadLevelAsync(string name)
		{
			AsyncOperation op = new AsyncOperation { level = name };
			Engine.asyncOps.Add(op);
			return op;
		}
		public static void Quit() { quitRequested = true; Debug.Log("Application.Quit"); }
		/// <summary>
		/// Only logs here; Unity opens the address in the browser.
		/// </summary>
		public static void OpenURL(string url) { Debug.Log("OpenURL: " + url); }
	}

	public class AsyncOperation : YieldInstruction
	{
		internal string level;
		public float progress;
		public bool isDone;
	}

	public static class Time
	{
		public static float time, timeScale = 1;
		public static int frameCount;
		/// <summary>
		/// Fixed at timeScale/30 per frame in this stub; Unity measures the real duration of the
		/// last frame.
		/// </summary>
		public static float deltaTime { get { return timeScale / 30f; } }
	}

	public static class Debug
	{
		/// <summary>Every line logged: the message and whether it is an error.</summary>
		public static event Action<string, bool> logged;
		public static void Log(object message) { Write(message, false, ""); }
		public static void LogError(object message) { Write(message, true, "ERROR: "); }
		static void Write(object message, bool error, string prefix)
		{
			string s = "" + message;
			Console.WriteLine(prefix + s);
			if (logged != null) logged(s, error);
		}
	}

	public static class Resources
	{
		public static string root = Path.Combine(AppContext.BaseDirectory, "Resources");
		internal static readonly Dictionary<string, Material> materials = new Dictionary<string, Material>();

		public static Object Load(string path) { return Load(path, null); }
		public static Object Load(string path, Type type)
		{
			string file = Path.Combine(root, path);
			if (type != typeof(Material) && File.Exists(file + ".txt")) return new TextAsset(File.ReadAllText(file + ".txt")) { name = Path.GetFileName(path) };
			if (type == typeof(TextAsset) || !File.Exists(file + ".mat")) return null;
			Material m;
			if (!materials.TryGetValue(path, out m)) materials[path] = m = new Material { name = Path.GetFileName(path) };
			return m;
		}

		public static Object[] FindObjectsOfTypeAll(Type type) { return Engine.FindAll(type, true); }
	}

	public static class PlayerPrefs
	{
		static Dictionary<string, string> values;
		static string file;
		/// <summary>The file Save writes and the first use reads; null keeps the values in memory only.</summary>
		public static string path { get { return file; } set { file = value; values = null; } }

		static Dictionary<string, string> Values
		{
			get
			{
				if (values == null)
					values = file != null && File.Exists(file) ? JsonSerializer.Deserialize<Dictionary<string, string>>(File.ReadAllText(file)) : new Dictionary<string, string>();
				return values;
			}
		}

		static string Get(string key, string type) { string v; return Values.TryGetValue(key, out v) && v.StartsWith(type) ? v.Substring(2) : null; }
		public static bool HasKey(string key) { return Values.ContainsKey(key); }
		public static int GetInt(string key, int defaultValue = 0) { string v = Get(key, "i:"); return v == null ? defaultValue : int.Parse(v); }
		public static string GetString(string key, string defaultValue = "") { return Get(key, "s:") ?? defaultValue; }
		public static void SetInt(string key, int value) { Values[key] = "i:" + value; }
		public static void SetString(string key, string value) { Values[key] = "s:" + value; }
		public static void DeleteKey(string key) { Values.Remove(key); }
		public static void Save() { if (file != null) File.WriteAllText(file, JsonSerializer.Serialize(Values)); }
	}
}
