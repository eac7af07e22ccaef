// Stand-in for Unity's engine (UnityEngine): Time, Input, Application, PlayerPrefs (a file in the data folder), Debug, Resources, Screen and SystemInfo.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text.Json;

namespace UnityEngine
{
	public static class Time
	{
		public static float time { get; internal set; }
		public static float deltaTime { get; internal set; }
		public static float unscaledDeltaTime { get; internal set; }
		public static float realtimeSinceStartup { get; internal set; }
		public static int frameCount { get; internal set; }
		public static float fixedDeltaTime = 0.02f;
		static float s_timeScale = 1f;
		public static float timeScale { get { return s_timeScale; } set { s_timeScale = Math.Max(0f, value); } }
		internal static void Reset()
		{
			time = deltaTime = unscaledDeltaTime = realtimeSinceStartup = 0f;
			frameCount = 0;
			s_timeScale = 1f;
		}
	}

	public enum KeyCode
	{
		None, Backspace, Tab, Return, Escape, Space,
		Alpha0, Alpha1, Alpha2, Alpha3, Alpha4, Alpha5, Alpha6, Alpha7, Alpha8, Alpha9,
		A, B, C, D, E, F, G, H, I, J, K, L, M, N, O, P, Q, R, S, T, U, V, W, X, Y, Z,
		/// <summary>
		/// Members number from 0 in order here, unlike Unity's KeyCode values, so casting ints to
		/// or from KeyCode gives other keys than in Unity.
		/// </summary>
		UpArrow, DownArrow, RightArrow, LeftArrow, Mouse0, Mouse1, Mouse2
	}

	/// <summary>Reports only what the host sets: a pressed key or mouse button is down for the next frame.</summary>
	public static class Input
	{
		static readonly HashSet<KeyCode> s_queued = new HashSet<KeyCode>();
		static readonly HashSet<KeyCode> s_down = new HashSet<KeyCode>();
		public static Vector3 mousePosition;
		public static Vector3 acceleration;

		public static void Press(KeyCode key) { s_queued.Add(key); }
		internal static void BeginFrame()
		{
			s_down.Clear();
			s_down.UnionWith(s_queued);
			s_queued.Clear();
		}
		internal static void EndFrame() { s_down.Clear(); }
		internal static void Reset() { s_queued.Clear(); s_down.Clear(); mousePosition = Vector3.zero; }

		static KeyCode Parse(string name)
		{
			KeyCode k;
			return Enum.TryParse(name, true, out k) ? k : KeyCode.None;
		}
		public static bool GetKeyDown(KeyCode key) { return s_down.Contains(key); }
		public static bool GetKeyDown(string name) { return GetKeyDown(Parse(name)); }
		/// <summary>
		/// GetKey is true only in the frame after Press, like GetKeyDown; in Unity it stays true
		/// for as long as the key is held.
		/// </summary>
		public static bool GetKey(KeyCode key) { return s_down.Contains(key); }
		public static bool GetMouseButtonDown(int button) { return GetKeyDown(KeyCode.Mouse0 + button); }
		public static bool GetMouseButton(int button) { return GetKey(KeyCode.Mouse0 + button); }
		public static bool GetMouseButtonUp(int button) { return GetKeyDown(KeyCode.Mouse0 + button); } // a press is let go in its frame
		/// <summary>
		/// Always 0 for any name here; Unity returns the axis value and throws for an axis that is
		/// not set up.
		/// </summary>
		public static float GetAxis(string name) { return 0f; }
	}

	public enum RuntimePlatform { OSXEditor, OSXPlayer, WindowsPlayer, WindowsEditor, IPhonePlayer, Android, LinuxPlayer }
	public enum NetworkReachability { NotReachable, ReachableViaCarrierDataNetwork, ReachableViaLocalAreaNetwork }

	public static class Application
	{
		public static string persistentDataPath { get { return Engine.PersistentDataPath; } }
		public static RuntimePlatform platform { get { return Engine.Platform; } }
		public static string bundleIdentifier { get { return Engine.BundleIdentifier; } }
		public static NetworkReachability internetReachability { get { return Engine.Reachability; } }
		public static int targetFrameRate;
		public static string loadedLevelName { get { return Engine.LoadedScene; } }
		public static void LoadLevel(string name) { Engine.RequestScene(name); }
		public static void Quit() { Engine.Quit(); }
	}

	/// <summary>Kept in a file in the data folder, as on the device: a next launch on the same folder reads them back.</summary>
	public static class PlayerPrefs
	{
		static readonly Dictionary<string, object> s_values = new Dictionary<string, object>();
		static string s_path;
		static Dictionary<string, object> Values
		{
			get
			{
				if (s_path == Engine.PersistentDataPath) return s_values;
				s_path = Engine.PersistentDataPath;
				s_values.Clear();
				if (File.Exists(FileName()))
					foreach (string[] e in JsonSerializer.Deserialize<string[][]>(File.ReadAllText(FileName())))
						s_values[e[0]] = e[1] == "int" ? int.Parse(e[2]) : e[1] == "float" ? float.Parse(e[2], CultureInfo.InvariantCulture) : (object)e[2];
				return s_values;
			}
		}
		static string FileName() { return Path.Combine(s_path, "PlayerPrefs.json"); }
		static void Set(string key, object value)
		{
			Values[key] = value;
			// Each set rewrites the whole file at once; Unity keeps changes in memory until
			// PlayerPrefs.Save or quitting.
			Write();
		}
		static void Write()
		{
			List<string[]> entries = new List<string[]>();
			foreach (KeyValuePair<string, object> e in s_values)
				entries.Add(new[] { e.Key, e.Value is int ? "int" : e.Value is float ? "float" : "string", Convert.ToString(e.Value, CultureInfo.InvariantCulture) });
			File.WriteAllText(FileName(), JsonSerializer.Serialize(entries));
		}
		/// <summary>As when the app ends: the next use reads the data folder's file again.</summary>
		internal static void Unload() { s_path = null; }

		public static int GetInt(string key) { return GetInt(key, 0); }
		public static int GetInt(string key, int defaultValue) { object v; return Values.TryGetValue(key, out v) && v is int ? (int)v : defaultValue; }
		public static void SetInt(string key, int value) { Set(key, value); }
		public static float GetFloat(string key, float defaultValue) { object v; return Values.TryGetValue(key, out v) && v is float ? (float)v : defaultValue; }
		public static void SetFloat(string key, float value) { Set(key, value); }
		public static string GetString(string key) { return GetString(key, ""); }
		public static string GetString(string key, string defaultValue) { object v; return Values.TryGetValue(key, out v) && v is string ? (string)v : defaultValue; }
		public static void SetString(string key, string value) { Set(key, value); }
		public static bool HasKey(string key) { return Values.ContainsKey(key); }
		public static void DeleteKey(string key) { Values.Remove(key); Write(); }
	}

	public static class Debug
	{
		public static void Log(object message) { Write("", message); }
		public static void LogWarning(object message) { Write("warning: ", message); }
		public static void LogError(object message) { Engine.Errors.Add("" + message); Write("error: ", message); }
		public static void LogException(Exception e) { LogError(e.GetType().Name + ": " + e.Message + "\n" + e.StackTrace); }
		public static void DrawLine(Vector3 a, Vector3 b, Color c) { }
		public static void DrawRay(Vector3 a, Vector3 d, Color c) { }
		static void Write(string kind, object message) { if (Engine.LogToConsole) Console.WriteLine("  [log] " + kind + message); }
	}

	public static class Resources
	{
		public static Object Load(string path) { return Engine.LoadResource(path, null); }
		public static Object Load(string path, Type type) { return Engine.LoadResource(path, type); }
		public static T Load<T>(string path) where T : Object { return Engine.LoadResource(path, typeof(T)) as T; }
		/// <summary>
		/// Unloads nothing and returns a new operation; Unity frees assets that are no longer
		/// referenced.
		/// </summary>
		public static AsyncOperation UnloadUnusedAssets() { return new AsyncOperation(); }
	}

	public class TextAsset : Object
	{
		readonly byte[] m_bytes;
		public TextAsset() : this(new byte[0]) { }
		internal TextAsset(byte[] bytes) { m_bytes = bytes; }
		public string text { get { return System.Text.Encoding.UTF8.GetString(m_bytes); } }
	}

	public struct Resolution { public int width, height, refreshRate; }
	public static class SleepTimeout { public const int NeverSleep = -1; }

	public static class Screen
	{
		public static int width = 1024;
		public static int height = 768;
		public static int sleepTimeout;
		public static Resolution currentResolution { get { return new Resolution { width = width, height = height, refreshRate = 60 }; } }
	}

	public static class SystemInfo
	{
		public static string deviceModel { get { return "Headless"; } }
		public static string operatingSystem { get { return Environment.OSVersion.ToString(); } }
		public static string deviceUniqueIdentifier { get { return "headless-device"; } }
	}
}

// Imported by the store page; nothing of it is used.
namespace UnityEngine.SocialPlatforms { }
