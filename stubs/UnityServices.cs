// Stand-in for the Unity engine's services: Time, Input (touches the host holds), Screen, Application (data paths
// under UNITY_DATA_PATH, platform Android), SystemInfo, Debug (to standard output), PlayerPrefs (a plain text file
// under the data folder), LayerMask (layers from the project's settings file) and the inspector attributes.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;

namespace UnityEngine
{
	public static class Time
	{
		/// <summary>
		/// These are plain writable fields that the host sets, while Unity's Time values are
		/// read-only properties the engine advances.
		/// </summary>
		public static float time, deltaTime, unscaledDeltaTime, unscaledTime, realtimeSinceStartup, fixedTime;
		public static float fixedDeltaTime = 0.02f;
		public static float timeScale = 1;
		public static int frameCount;
		internal static void Reset()
		{
			time = deltaTime = unscaledDeltaTime = unscaledTime = realtimeSinceStartup = fixedTime = 0;
			fixedDeltaTime = 0.02f;
			timeScale = 1;
			frameCount = 0;
		}
	}

	public enum TouchPhase { Began, Moved, Stationary, Ended, Canceled }

	public struct Touch
	{
		public int fingerId;
		public Vector2 position;
		public TouchPhase phase;
	}

	public static class Input
	{
		static List<Touch> touches = new List<Touch>();
		public static int touchCount { get { return touches.Count; } }
		public static Touch GetTouch(int index) { return touches[index]; }

		// The host holds one finger down at a screen point: Began on the first frame, Stationary after it.
		public static void HoldTouch(Vector2 position)
		{
			if (touches.Count == 0) touches.Add(new Touch { position = position, phase = TouchPhase.Began });
		}
		public static void ReleaseTouch() { touches.Clear(); }
		internal static void EndFrame()
		{
			for (int i = 0; i < touches.Count; i++)
			{
				Touch t = touches[i];
				t.phase = TouchPhase.Stationary;
				touches[i] = t;
			}
		}
	}

	public static class Screen
	{
		public static int width = 1280;
		public static int height = 720;
	}

	public enum RuntimePlatform { Android, IPhonePlayer, WindowsEditor, OSXEditor, LinuxPlayer }
	public enum SystemLanguage { English, Unknown }
	public enum LogType { Error, Assert, Warning, Log, Exception }
	public enum NetworkReachability { NotReachable, ReachableViaCarrierDataNetwork, ReachableViaLocalAreaNetwork }

	public static class Application
	{
		public static int targetFrameRate = -1;
		public static bool isPlaying = true;
		public static string version = "1.0";
		public static string bundleIdentifier = "com.game.racing";
		public static string productName = "Racing";
		public static string unityVersion = "5.6.0f3";
		public static SystemLanguage systemLanguage = SystemLanguage.English;
		public delegate void LogCallback(string condition, string stackTrace, LogType type);
		public static event LogCallback logMessageReceived;
		internal static void Logged(object message, string stackTrace, LogType type) { logMessageReceived?.Invoke(Convert.ToString(message), stackTrace, type); }
		public static RuntimePlatform platform { get { return RuntimePlatform.Android; } }
		public static NetworkReachability internetReachability = NetworkReachability.ReachableViaLocalAreaNetwork;
		public static string dataRoot
		{
			get
			{
				string root = Environment.GetEnvironmentVariable("UNITY_DATA_PATH");
				if (string.IsNullOrEmpty(root)) root = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.UserProfile), ".unity-game");
				return root;
			}
		}
		public static string dataPath { get { return AppContext.BaseDirectory; } }
		public static string persistentDataPath { get { return Dir("files"); } }
		public static string temporaryCachePath { get { return Dir("cache"); } }
		static string Dir(string name)
		{
			string d = Path.Combine(dataRoot, name);
			Directory.CreateDirectory(d);
			return d;
		}
		// A blank image of the screen's size; a relative name lies under persistentDataPath, as on a phone.
		public static void CaptureScreenshot(string filename)
		{
			File.WriteAllBytes(Path.Combine(persistentDataPath, filename), new Texture2D(Screen.width, Screen.height).EncodeToPNG());
		}
	}

	public static class SystemInfo
	{
		public static string deviceModel = "Host Device";
		public static string operatingSystem = "Android OS";
	}

	// Prints each message and passes it to Application.logMessageReceived, as Unity's log does.
	public static class Debug
	{
		public static void Log(object message) { Console.WriteLine(message); Application.Logged(message, "", LogType.Log); }
		public static void LogWarning(object message) { Console.WriteLine(message); Application.Logged(message, "", LogType.Warning); }
		public static void LogError(object message) { Console.WriteLine(message); Application.Logged(message, "", LogType.Error); }
		public static void LogException(Exception e) { Console.WriteLine(e); Application.Logged(e.GetType().Name + ": " + e.Message, e.StackTrace, LogType.Exception); }
		// A release build, as the store ships it.
		public static bool isDebugBuild { get { return false; } }
	}

	// Kept as "type key=value" lines in a file under the data folder: read at start, written on Save.
	public static class PlayerPrefs
	{
		static Dictionary<string, object> values;
		static string FilePath { get { return Path.Combine(Application.persistentDataPath, "PlayerPrefs.txt"); } }

		static Dictionary<string, object> Values
		{
			get
			{
				if (values == null) Reload();
				return values;
			}
		}

		internal static void Reload()
		{
			values = new Dictionary<string, object>();
			if (!File.Exists(FilePath)) return;
			foreach (string line in File.ReadAllLines(FilePath))
			{
				int sp = line.IndexOf(' '), eq = line.IndexOf('=');
				if (sp < 0 || eq < sp) continue;
				string type = line.Substring(0, sp), key = line.Substring(sp + 1, eq - sp - 1), v = line.Substring(eq + 1);
				if (type == "int") values[key] = int.Parse(v, CultureInfo.InvariantCulture);
				else if (type == "float") values[key] = float.Parse(v, CultureInfo.InvariantCulture);
				else values[key] = v;
			}
		}

		public static void Save()
		{
			List<string> lines = new List<string>();
			foreach (KeyValuePair<string, object> p in Values)
			{
				string type = p.Value is int ? "int" : p.Value is float ? "float" : "string";
				lines.Add(type + " " + p.Key + "=" + Convert.ToString(p.Value, CultureInfo.InvariantCulture));
			}
			File.WriteAllLines(FilePath, lines);
		}

		// Every key=value, for the host's listing.
		public static IEnumerable<string> Entries()
		{
			List<string> keys = new List<string>(Values.Keys);
			keys.Sort(StringComparer.Ordinal);
			foreach (string k in keys) yield return k + "=" + Convert.ToString(Values[k], CultureInfo.InvariantCulture);
		}

		public static bool HasKey(string key) { return Values.ContainsKey(key); }
		public static void DeleteKey(string key) { Values.Remove(key); }
		public static void DeleteAll() { Values.Clear(); }
		public static void SetInt(string key, int value) { Values[key] = value; }
		public static void SetFloat(string key, float value) { Values[key] = value; }
		public static void SetString(string key, string value) { Values[key] = value; }
		public static int GetInt(string key) { return GetInt(key, 0); }
		public static int GetInt(string key, int defaultValue) { return Values.TryGetValue(key, out object v) && v is int i ? i : defaultValue; }
		public static float GetFloat(string key) { return GetFloat(key, 0); }
		public static float GetFloat(string key, float defaultValue) { return Values.TryGetValue(key, out object v) && v is float f ? f : defaultValue; }
		public static string GetString(string key) { return GetString(key, ""); }
		public static string GetString(string key, string defaultValue) { return Values.TryGetValue(key, out object v) && v is string s ? s : defaultValue; }
	}

	// Layers come from ProjectSettings/Layers.txt beside the game's code: one "index name" a line.
	public struct LayerMask
	{
		static Dictionary<string, int> layers;
		public int value;
		public static implicit operator int(LayerMask m) { return m.value; }
		public static implicit operator LayerMask(int v) { return new LayerMask { value = v }; }
		public static int NameToLayer(string name)
		{
			if (layers == null)
			{
				layers = new Dictionary<string, int>();
				string file = Path.Combine(AppContext.BaseDirectory, "ProjectSettings", "Layers.txt");
				// If the file is missing, ReadAllLines throws on the first call, while Unity reads
				// layer names from its own settings and never fails here. A line without a space
				// is skipped, and a later line with the same name wins.
				foreach (string line in File.ReadAllLines(file))
				{
					string[] parts = line.Trim().Split(' ', 2);
					if (parts.Length == 2) layers[parts[1]] = int.Parse(parts[0]);
				}
			}
			return layers.TryGetValue(name, out int l) ? l : -1;
		}
	}

	[AttributeUsage(AttributeTargets.Field)] public sealed class SerializeField : Attribute { }
	[AttributeUsage(AttributeTargets.Field)] public sealed class HideInInspector : Attribute { }
	[AttributeUsage(AttributeTargets.Field, AllowMultiple = true)]
	public sealed class HeaderAttribute : Attribute { public HeaderAttribute(string header) { } public int order { get; set; } }
	[AttributeUsage(AttributeTargets.Field, AllowMultiple = true)]
	public sealed class SpaceAttribute : Attribute { public SpaceAttribute(float height) { } public SpaceAttribute() { } public int order { get; set; } }
	/// <summary>
	/// The bounds are dropped. Unity uses them only to draw an inspector slider and never clamps
	/// the field at run time, so code reading the field sees the same values either way.
	/// </summary>
	[AttributeUsage(AttributeTargets.Field)]
	public sealed class RangeAttribute : Attribute { public RangeAttribute(float min, float max) { } }
	[AttributeUsage(AttributeTargets.Field)]
	public sealed class TooltipAttribute : Attribute { public TooltipAttribute(string tooltip) { } }
	[AttributeUsage(AttributeTargets.Class)] public sealed class ExecuteInEditMode : Attribute { }
	[AttributeUsage(AttributeTargets.Class)] public sealed class RequireComponent : Attribute { public RequireComponent(Type t) { } }
	[AttributeUsage(AttributeTargets.Method)]
	public sealed class RuntimeInitializeOnLoadMethodAttribute : Attribute { }
}
