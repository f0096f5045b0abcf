// Stand-in for the Unity engine's static services (Time, Input, Screen, Application, Resources,
// PlayerPrefs, Debug) and small types. Input, Screen and the data folder are set by the host; there
// is no device, so Application.Quit and OpenURL only record what was asked.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;

namespace UnityEngine
{
	public enum KeyCode { None, Escape, Home, Menu, Space, Return }
	public enum ThreadPriority { Low, BelowNormal, Normal, High }
	public enum WrapMode { Default = 0, Once = 1, Clamp = 1, Loop = 2, PingPong = 4, ClampForever = 8 }
	public enum QueueMode { CompleteOthers, PlayNow }

	[AttributeUsage(AttributeTargets.Field)] public sealed class SerializeField : Attribute { }
	[AttributeUsage(AttributeTargets.Field)] public sealed class HideInInspector : Attribute { }

	public static class Time
	{
		public static float time { get; internal set; }
		public static float deltaTime { get; internal set; }
	}

	public struct Touch
	{
		public Vector2 position;
	}

	public static class Input
	{
		static readonly HashSet<int> buttons = new HashSet<int>(), lastButtons = new HashSet<int>();
		static readonly HashSet<KeyCode> keys = new HashSet<KeyCode>(), lastKeys = new HashSet<KeyCode>();
		static readonly Dictionary<string, float> axes = new Dictionary<string, float>();
		static Touch[] touchList = new Touch[0];
		public static Vector3 mousePosition { get; set; }

		/// <summary>Host-side: holds or lets go of a mouse button from this frame on.</summary>
		public static void SetMouseButton(int button, bool down) { if (down) buttons.Add(button); else buttons.Remove(button); }
		public static void SetKey(KeyCode key, bool down) { if (down) keys.Add(key); else keys.Remove(key); }
		public static void SetAxis(string axisName, float value) { axes[axisName] = value; }
		public static void SetTouches(params Touch[] touches) { touchList = touches; }

		public static bool GetMouseButton(int button) { return buttons.Contains(button); }
		public static bool GetMouseButtonDown(int button) { return buttons.Contains(button) && !lastButtons.Contains(button); }
		public static bool GetMouseButtonUp(int button) { return !buttons.Contains(button) && lastButtons.Contains(button); }
		/// <summary>"Fire1" is the left mouse button, as in Unity's default input settings.</summary>
		public static bool GetButtonDown(string buttonName) { return buttonName == "Fire1" && GetMouseButtonDown(0); }
		public static bool GetButtonUp(string buttonName) { return buttonName == "Fire1" && GetMouseButtonUp(0); }
		public static bool GetKeyDown(KeyCode key) { return keys.Contains(key) && !lastKeys.Contains(key); }
		/// <summary>
		/// An axis the host never set reads 0 here, whereas Unity throws an ArgumentException for
		/// an axis name missing from the input settings.
		/// </summary>
		public static float GetAxis(string axisName) { float v; return axes.TryGetValue(axisName, out v) ? v : 0f; }
		public static int touchCount { get { return touchList.Length; } }
		public static Touch GetTouch(int index) { return touchList[index]; }

		internal static void EndFrame()
		{
			lastButtons.Clear(); lastButtons.UnionWith(buttons);
			lastKeys.Clear(); lastKeys.UnionWith(keys);
		}
		internal static void Reset()
		{
			buttons.Clear(); lastButtons.Clear(); keys.Clear(); lastKeys.Clear(); axes.Clear();
			touchList = new Touch[0]; mousePosition = Vector3.zero;
		}
	}

	public static class Screen
	{
		/// <summary>
		/// These are plain writable fields that start at 480 by 800, whereas Unity's Screen.width
		/// and Screen.height are read-only properties that give the real display size.
		/// </summary>
		public static int width = 480;
		public static int height = 800;
	}

	public static class Application
	{
		public static string persistentDataPath = Path.GetTempPath();
		public static string loadedLevelName { get; internal set; }
		public static ThreadPriority backgroundLoadingPriority { get; set; }
		/// <summary>Host-side: what the game asked of the device.</summary>
		public static bool quitRequested { get; private set; }
		public static readonly List<string> openedURLs = new List<string>();

		public static void LoadLevel(string name) { World.RunLevel(name, false, null); }
		public static void LoadLevelAdditive(string name) { World.RunLevel(name, true, null); }
		public static AsyncOperation LoadLevelAdditiveAsync(string name)
		{
			var op = new AsyncOperation();
			World.RunLevel(name, true, op);
			return op;
		}
		public static void Quit() { quitRequested = true; }
		public static void OpenURL(string url) { openedURLs.Add(url); }
		internal static void Reset() { quitRequested = false; openedURLs.Clear(); loadedLevelName = null; }
	}

	public class TextAsset : Object
	{
		public byte[] bytes;
	}

	public static class Resources
	{
		internal static readonly Dictionary<string, Object> assets = new Dictionary<string, Object>();
		public static Object Load(string path) { Object o; return assets.TryGetValue(path, out o) ? o : null; }
		public static Object Load(string path, Type systemTypeInstance) { Object o = Load(path); return systemTypeInstance.IsInstanceOfType(o) ? o : null; }
		/// <summary>
		/// This unloads nothing and returns an operation that is already done, whereas Unity's call
		/// frees assets that nothing references and finishes later.
		/// </summary>
		public static AsyncOperation UnloadUnusedAssets() { return new AsyncOperation { isDone = true }; }
	}

	/// <summary>Kept in memory; Save writes them to a file in persistentDataPath that the next run reads back.</summary>
	public static class PlayerPrefs
	{
		const string FileName = "PlayerPrefs.txt";
		static readonly Dictionary<string, object> prefs = new Dictionary<string, object>();
		static string loadedFrom;

		static void Load()
		{
			string path = Path.Combine(Application.persistentDataPath, FileName);
			if (loadedFrom == path) return;
			loadedFrom = path;
			prefs.Clear();
			if (!File.Exists(path)) return;
			foreach (string line in File.ReadAllLines(path))
			{
				string[] p = line.Split(new[] { '\t' }, 3);
				if (p.Length < 3) continue;
				string value = Uri.UnescapeDataString(p[2]);
				prefs[p[1]] = p[0] == "i" ? int.Parse(value, CultureInfo.InvariantCulture) : p[0] == "f" ? (object)float.Parse(value, CultureInfo.InvariantCulture) : value;
			}
		}

		static T Get<T>(string key, T defaultValue) { Load(); object v; return prefs.TryGetValue(key, out v) && v is T ? (T)v : defaultValue; }
		static void Set(string key, object value) { Load(); prefs[key] = value; }
		public static int GetInt(string key) { return GetInt(key, 0); }
		public static int GetInt(string key, int defaultValue) { return Get(key, defaultValue); }
		public static float GetFloat(string key) { return GetFloat(key, 0f); }
		public static float GetFloat(string key, float defaultValue) { return Get(key, defaultValue); }
		public static string GetString(string key) { return GetString(key, ""); }
		public static string GetString(string key, string defaultValue) { return Get(key, defaultValue); }
		public static void SetInt(string key, int value) { Set(key, value); }
		public static void SetFloat(string key, float value) { Set(key, value); }
		public static void SetString(string key, string value) { Set(key, value); }
		public static bool HasKey(string key) { Load(); return prefs.ContainsKey(key); }
		public static void DeleteKey(string key) { Load(); prefs.Remove(key); }
		public static void DeleteAll() { Load(); prefs.Clear(); }
		public static void Save()
		{
			Load();
			Directory.CreateDirectory(Application.persistentDataPath);
			File.WriteAllLines(Path.Combine(Application.persistentDataPath, FileName), prefs.Select(p =>
				(p.Value is int ? "i" : p.Value is float ? "f" : "s") + "\t" + p.Key + "\t" + Uri.EscapeDataString(Convert.ToString(p.Value, CultureInfo.InvariantCulture))));
		}
	}

	/// <summary>Prints to the console; the host can read every message back.</summary>
	public static class Debug
	{
		public static readonly List<string> messages = new List<string>();
		/// <summary>
		/// The level becomes a prefix on the message text, whereas Unity leaves the text as given
		/// and records the level as a separate log type.
		/// </summary>
		static void Write(string level, object message)
		{
			string text = level + Convert.ToString(message, CultureInfo.InvariantCulture);
			messages.Add(text);
			Console.WriteLine(text);
		}
		public static void Log(object message) { Write("", message); }
		public static void LogWarning(object message) { Write("Warning: ", message); }
		public static void LogError(object message) { Write("Error: ", message); }
	}
}
