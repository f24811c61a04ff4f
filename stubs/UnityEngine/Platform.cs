// Stand-in for the Unity engine's Debug, LogType, Application, RuntimePlatform, SystemInfo, Screen, Input
// and PlayerPrefs.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Runtime.InteropServices;
using System.Text.Json;

namespace UnityEngine
{
	public enum LogType { Error = 0, Warning = 2, Log = 3, Exception = 4 }

	public enum RuntimePlatform { OSXPlayer = 1, WindowsPlayer = 2, IPhonePlayer = 8, Android = 11, LinuxPlayer = 13 }

	/// <summary>
	/// Prints each message to the console after its level, and raises Application.logMessageReceived.
	/// </summary>
	public static class Debug
	{
		public static void Log(object message) => Write(LogType.Log, message);
		public static void LogWarning(object message) => Write(LogType.Warning, message);
		public static void LogError(object message) => Write(LogType.Error, message);
		public static void LogError(object message, Object context) => Write(LogType.Error, message);
		public static void LogException(Exception exception) => Write(LogType.Exception, exception);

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
		/// The desktop player of the machine.
		/// </summary>
		public static RuntimePlatform platform { get; } = RuntimeInformation.IsOSPlatform(OSPlatform.Windows) ? RuntimePlatform.WindowsPlayer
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
		public static string deviceModel => RuntimeInformation.OSArchitecture + " PC";
		public static string deviceName => Environment.MachineName;
		public static string operatingSystem => RuntimeInformation.OSDescription;
	}

	public static class Screen
	{
		public static int width { get; set; } = 1280;
		public static int height { get; set; } = 720;
	}

	/// <summary>
	/// Input as the host sets it: held mouse buttons and axes. A press set between frames reads as Down
	/// during the next frame.
	/// </summary>
	public static class Input
	{
		static readonly HashSet<int> held = new HashSet<int>(), down = new HashSet<int>();
		static readonly Dictionary<string, float> axes = new Dictionary<string, float>();

		public static bool GetMouseButton(int button) => held.Contains(button);
		public static bool GetMouseButtonDown(int button) => down.Contains(button);
		public static float GetAxis(string axisName) => axes.TryGetValue(axisName, out float v) ? v : 0;

		public static void SetMouseButton(int button, bool pressed)
		{
			if (!pressed)
				held.Remove(button);
			else if (held.Add(button))
				down.Add(button);
		}
		public static void SetAxis(string axisName, float value) => axes[axisName] = value;

		internal static void EndFrame() => down.Clear();

		internal static void Clear()
		{
			EndFrame();
			held.Clear();
			axes.Clear();
		}
	}

	/// <summary>
	/// Keeps ints and strings in a JSON file written on every change; the file is PLAYERPREFS_FILE, or
	/// playerprefs.json in the temp folder.
	/// </summary>
	public static class PlayerPrefs
	{
		static readonly string path = Environment.GetEnvironmentVariable("PLAYERPREFS_FILE") ?? Path.Combine(Path.GetTempPath(), "playerprefs.json");
		static Dictionary<string, string> prefs;

		static Dictionary<string, string> Prefs
			=> prefs ??= File.Exists(path) ? JsonSerializer.Deserialize<Dictionary<string, string>>(File.ReadAllText(path)) : new Dictionary<string, string>();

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
		public static string GetString(string key, string defaultValue = "") => Get(key, 's') ?? defaultValue;
		public static void SetInt(string key, int value) => Set(key, "i:" + value.ToString(CultureInfo.InvariantCulture));
		public static void SetString(string key, string value) => Set(key, "s:" + value);
		public static bool HasKey(string key) => Prefs.ContainsKey(key);

		public static void DeleteKey(string key) => Set(key, null);
		public static void DeleteAll()
		{
			Prefs.Clear();
			Save();
		}

		public static void Save() => File.WriteAllText(path, JsonSerializer.Serialize(Prefs));
	}
}
