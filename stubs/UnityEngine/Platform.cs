// Stand-in for the Unity engine's Debug, LogType, Application, RuntimePlatform, SystemInfo, Screen, Input, KeyCode
// and PlayerPrefs.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Runtime.InteropServices;
using System.Security.Cryptography;
using System.Text;
using System.Text.Json;

namespace UnityEngine
{
	public enum LogType { Error = 0, Assert = 1, Warning = 2, Log = 3, Exception = 4 }

	public enum RuntimePlatform { OSXEditor = 0, OSXPlayer = 1, WindowsPlayer = 2, WindowsEditor = 7, IPhonePlayer = 8, Android = 11, LinuxPlayer = 13, LinuxEditor = 16, WebGLPlayer = 17 }

	/// <summary>
	/// Prints each message to the console after its level, and raises Application.logMessageReceived.
	/// </summary>
	public static class Debug
	{
		public static void Log(object message) => Write(LogType.Log, message);
		public static void Log(object message, Object context) => Write(LogType.Log, message);
		public static void LogWarning(object message) => Write(LogType.Warning, message);
		public static void LogWarning(object message, Object context) => Write(LogType.Warning, message);
		public static void LogError(object message) => Write(LogType.Error, message);
		public static void LogError(object message, Object context) => Write(LogType.Error, message);
		public static void LogException(Exception exception) => Write(LogType.Exception, exception);
		public static void LogException(Exception exception, Object context) => Write(LogType.Exception, exception);

		static void Write(LogType type, object message)
		{
			string text = message == null ? "Null" : message.ToString();
			Console.WriteLine("[" + type + "] " + text);
			Application.Raise(text, (message as Exception)?.StackTrace ?? "", type);
		}
	}

	public static class Application
	{
		public delegate void LogCallback(string condition, string stackTrace, LogType type);
		public static event LogCallback logMessageReceived;
		internal static void Raise(string condition, string stackTrace, LogType type) => logMessageReceived?.Invoke(condition, stackTrace, type);

		/// <summary>
		/// The desktop player of the machine; a host may set another to run a platform's branch.
		/// </summary>
		public static RuntimePlatform platform { get; set; } = RuntimeInformation.IsOSPlatform(OSPlatform.Windows) ? RuntimePlatform.WindowsPlayer
			: RuntimeInformation.IsOSPlatform(OSPlatform.OSX) ? RuntimePlatform.OSXPlayer : RuntimePlatform.LinuxPlayer;
		public static bool isEditor => false;
		public static bool isPlaying => true;

		/// <summary>
		/// Nothing opens a browser here; the url is logged.
		/// </summary>
		public static void OpenURL(string url) => Debug.Log("OpenURL: " + url);
	}

	public static class SystemInfo
	{
		public static string deviceUniqueIdentifier => Convert.ToHexString(SHA1.HashData(Encoding.UTF8.GetBytes(Environment.MachineName))).ToLowerInvariant();
		public static string deviceModel => RuntimeInformation.OSArchitecture + " PC";
		public static string deviceName => Environment.MachineName;
		public static string operatingSystem => RuntimeInformation.OSDescription;
	}

	public static class Screen
	{
		public static int width { get; set; } = 1280;
		public static int height { get; set; } = 720;
	}

	public enum KeyCode { None = 0, Backspace = 8, Tab = 9, Return = 13, Escape = 27, Space = 32, UpArrow = 273, DownArrow, RightArrow, LeftArrow }

	/// <summary>
	/// Input as the host sets it: held buttons and keys, axes and the mouse position. A press or release set
	/// between frames reads as Down / Up during the next frame.
	/// </summary>
	public static class Input
	{
		static readonly HashSet<object> held = new HashSet<object>(), down = new HashSet<object>(), up = new HashSet<object>();
		static readonly Dictionary<string, float> axes = new Dictionary<string, float>();

		public static Vector3 mousePosition { get; set; }
		public static bool GetMouseButton(int button) => held.Contains(button);
		public static bool GetMouseButtonDown(int button) => down.Contains(button);
		public static bool GetMouseButtonUp(int button) => up.Contains(button);
		public static bool GetKey(KeyCode key) => held.Contains(key);
		public static bool GetKeyDown(KeyCode key) => down.Contains(key);
		public static bool GetKeyUp(KeyCode key) => up.Contains(key);
		public static float GetAxis(string axisName) => axes.TryGetValue(axisName, out float v) ? v : 0;

		public static void SetMouseButton(int button, bool pressed) => Set(button, pressed);
		public static void SetKey(KeyCode key, bool pressed) => Set(key, pressed);
		public static void SetAxis(string axisName, float value) => axes[axisName] = value;

		static void Set(object k, bool pressed)
		{
			if (pressed ? held.Add(k) : held.Remove(k))
				(pressed ? down : up).Add(k);
		}

		internal static void EndFrame()
		{
			down.Clear();
			up.Clear();
		}

		internal static void Clear()
		{
			EndFrame();
			held.Clear();
			axes.Clear();
			mousePosition = Vector3.zero;
		}
	}

	/// <summary>
	/// Keeps ints, floats and strings in a JSON file written on every change; the file is PLAYERPREFS_FILE, or
	/// playerprefs.json in the temp folder, or FilePath as set.
	/// </summary>
	public static class PlayerPrefs
	{
		static string path;
		static Dictionary<string, string> prefs;

		public static string FilePath
		{
			get => path ??= Environment.GetEnvironmentVariable("PLAYERPREFS_FILE") ?? Path.Combine(Path.GetTempPath(), "playerprefs.json");
			set { path = value; prefs = null; }
		}

		static Dictionary<string, string> Prefs
			=> prefs ??= File.Exists(FilePath) ? JsonSerializer.Deserialize<Dictionary<string, string>>(File.ReadAllText(FilePath)) : new Dictionary<string, string>();

		static string Get(string key, char kind) => Prefs.TryGetValue(key, out string v) && v[0] == kind ? v.Substring(2) : null;
		static void Set(string key, string value)
		{
			if (value == null)
				Prefs.Remove(key);
			else
				Prefs[key] = value;
			Save();
		}

		public static int GetInt(string key, int defaultValue = 0) { string v = Get(key, 'i'); return v == null ? defaultValue : int.Parse(v, CultureInfo.InvariantCulture); }
		public static float GetFloat(string key, float defaultValue = 0) { string v = Get(key, 'f'); return v == null ? defaultValue : float.Parse(v, CultureInfo.InvariantCulture); }
		public static string GetString(string key, string defaultValue = "") => Get(key, 's') ?? defaultValue;
		public static void SetInt(string key, int value) => Set(key, "i:" + value.ToString(CultureInfo.InvariantCulture));
		public static void SetFloat(string key, float value) => Set(key, "f:" + value.ToString("R", CultureInfo.InvariantCulture));
		public static void SetString(string key, string value) => Set(key, "s:" + value);
		public static bool HasKey(string key) => Prefs.ContainsKey(key);

		public static void DeleteKey(string key) => Set(key, null);
		public static void DeleteAll()
		{
			Prefs.Clear();
			Save();
		}

		public static void Save() => File.WriteAllText(FilePath, JsonSerializer.Serialize(Prefs));
	}
}
