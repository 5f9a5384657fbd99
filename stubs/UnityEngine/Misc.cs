// Stand-in for Unity's static services (Time, Screen, Input, PlayerPrefs, Application, Resources, Debug, device info, GUI, Physics), attributes and enums.
using System;
using System.Collections.Generic;
using System.IO;
using System.Text.Json;

namespace UnityEngine
{
	public static class Time
	{
		public static float time { get; internal set; }
		public static float deltaTime { get; internal set; } = Engine.FixedStep;
		/// <summary>
		/// Returns deltaTime unsmoothed, unlike Unity, which averages it over recent frames.
		/// </summary>
		public static float smoothDeltaTime { get { return deltaTime; } }
		public static float timeScale { get; set; } = 1f;
		public static float realtimeSinceStartup { get; internal set; }
	}

	public static class Screen
	{
		/// <summary>
		/// Fixed at 1280 by 720, unlike Unity, which reports the real screen size.
		/// </summary>
		public static int width { get { return 1280; } }
		public static int height { get { return 720; } }
	}

	public class Input
	{
		/// <summary>
		/// Every input reads as idle and the arguments are ignored, unlike Unity, which polls the
		/// devices.
		/// </summary>
		public static Vector3 mousePosition { get { return Vector3.zero; } }
		public static float GetAxisRaw(string axisName) { return 0f; }
		public static bool GetButtonDown(string buttonName) { return false; }
		public static bool GetButtonUp(string buttonName) { return false; }
		public static bool GetKeyDown(KeyCode key) { return false; }
		public static bool GetKeyUp(KeyCode key) { return false; }
	}

	// Kept in a JSON file: PLAYERPREFS_PATH, or playerprefs.json in the working folder.
	public class PlayerPrefs
	{
		static Dictionary<string, object> prefs;
		static string path;

		static Dictionary<string, object> Prefs { get { if (prefs == null) Reload(); return prefs; } }

		public static void Reload()
		{
			path = Environment.GetEnvironmentVariable("PLAYERPREFS_PATH");
			if (string.IsNullOrEmpty(path)) path = "playerprefs.json";
			prefs = new Dictionary<string, object>();
			if (!File.Exists(path)) return;
			using (JsonDocument doc = JsonDocument.Parse(File.ReadAllText(path)))
				foreach (JsonProperty p in doc.RootElement.EnumerateObject())
					prefs[p.Name] = p.Value.ValueKind == JsonValueKind.Number ? (object)p.Value.GetInt32() : p.Value.GetString();
		}

		static void Set(string key, object value)
		{
			Prefs[key] = value;
			// Writes the whole file on each set, unlike Unity, which holds changes in memory until
			// Save or quit.
			File.WriteAllText(path, JsonSerializer.Serialize(prefs));
		}

		public static int GetInt(string key, int defaultValue)
		{
			object v;
			return Prefs.TryGetValue(key, out v) && v is int ? (int)v : defaultValue;
		}

		public static string GetString(string key, string defaultValue = "")
		{
			object v;
			return Prefs.TryGetValue(key, out v) && v is string ? (string)v : defaultValue;
		}

		public static void SetInt(string key, int value) { Set(key, value); }
		public static void SetString(string key, string value) { Set(key, value); }
	}

	public class PlayerPrefsException : Exception
	{
		public PlayerPrefsException(string error) : base(error) { }
	}

	public class Application
	{
		internal static bool quit;

		public static string loadedLevelName { get; internal set; } = "";
		/// <summary>
		/// Always Android, unlike Unity, which reports the platform it runs on.
		/// </summary>
		public static RuntimePlatform platform { get { return RuntimePlatform.Android; } }
		public static bool runInBackground { get; set; }
		public static int targetFrameRate { get; set; }

		public static SystemLanguage systemLanguage
		{
			get
			{
				SystemLanguage l;
				// Read from GAME_LANGUAGE, ignoring case, with English when that fails to parse,
				// unlike Unity, which asks the operating system.
				return Enum.TryParse(Environment.GetEnvironmentVariable("GAME_LANGUAGE"), true, out l) ? l : SystemLanguage.English;
			}
		}

		public static void LoadLevel(string name) { Engine.QueueLoad(name, false); }
		public static AsyncOperation LoadLevelAsync(string levelName) { return Engine.QueueLoad(levelName, false); }
		public static AsyncOperation LoadLevelAdditiveAsync(string levelName) { return Engine.QueueLoad(levelName, true); }
		public static void OpenURL(string url) { Debug.Log("OpenURL " + url); }
		public static void Quit() { quit = true; Debug.Log("Application.Quit"); }
	}

	// Files under GAME_RESOURCES (or the Resources folder beside Game.csproj) come back as TextAssets;
	// any other path gives a blank prefab that supplies the components asked of it.
	public class Resources
	{
		internal static readonly Dictionary<string, Object> cache = new Dictionary<string, Object>();
		static string folder;

		public static Object Load(string path)
		{
			string dir = Environment.GetEnvironmentVariable("GAME_RESOURCES");
			if (string.IsNullOrEmpty(dir)) dir = folder ?? (folder = Find(Directory.GetCurrentDirectory()) ?? Find(AppContext.BaseDirectory) ?? "");
			string last = path.Substring(path.LastIndexOf('/') + 1);
			foreach (string ext in new[] { ".txt", ".json", ".bytes" })
			{
				string file = Path.Combine(dir, path + ext);
				if (dir != "" && File.Exists(file)) return new TextAsset { name = last, text = File.ReadAllText(file) };
			}
			Object o;
			if (!cache.TryGetValue(path, out o) || o == null)
			{
				GameObject g = new GameObject(last);
				g.inScene = false;
				g.supplies = true;
				cache[path] = o = g;
			}
			return o;
		}

		static string Find(string start)
		{
			for (DirectoryInfo d = new DirectoryInfo(start); d != null; d = d.Parent)
				if (File.Exists(Path.Combine(d.FullName, "Game.csproj")) && Directory.Exists(Path.Combine(d.FullName, "Resources")))
					return Path.Combine(d.FullName, "Resources");
			return null;
		}

		/// <summary>
		/// Done at once and frees nothing, unlike Unity, which unloads asynchronously.
		/// </summary>
		public static AsyncOperation UnloadUnusedAssets() { return new AsyncOperation { done = true }; }
	}

	public static class Debug
	{
		public static void Log(object message) { Console.WriteLine(message); }
		public static void LogWarning(object message) { Console.WriteLine("Warning: " + message); }
		public static void LogError(object message) { Console.WriteLine("Error: " + message); }
	}

	public class SystemInfo
	{
		public static string deviceModel { get { return "Stand-in device"; } }
		public static string deviceUniqueIdentifier { get { return "standin-device-0001"; } }
		public static string operatingSystem { get { return "Android OS 4.4.2 / API-19"; } }
	}

	public class Handheld
	{
		public static void Vibrate() { }
	}

	public class iPhoneSettings
	{
		public static iPhoneGeneration generation { get { return iPhoneGeneration.Unknown; } }
	}

	public class GUI
	{
		public static int depth { get; set; }
		public static GUISkin skin { get; set; }
		public static void Box(Rect position, string text) { }
		public static bool Button(Rect position, string text) { return false; }
		public static void DrawTexture(Rect position, Texture image, ScaleMode scaleMode, bool alphaBlend) { }
	}

	public class Physics
	{
		/// <summary>
		/// Never hits anything, unlike Unity, which casts against the scene's colliders.
		/// </summary>
		public static RaycastHit[] RaycastAll(Vector3 origin, Vector3 direction, float distance) { return new RaycastHit[0]; }
	}

	public struct RaycastHit
	{
		public Transform transform { get { return null; } }
	}

	public sealed class HideInInspector : Attribute { }

	public sealed class AddComponentMenu : Attribute
	{
		public AddComponentMenu(string menuName) { }
	}

	[AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
	public sealed class RequireComponent : Attribute
	{
		internal Type type;
		public RequireComponent(Type requiredComponent) { type = requiredComponent; }
	}

	public enum Space { World, Self }
	public enum RuntimePlatform { IPhonePlayer = 8, Android = 11 }
	public enum ScaleMode { StretchToFill, ScaleAndCrop }
	public enum KeyCode { JoystickButton0 = 330, JoystickButton1 = 331, JoystickButton4 = 334, JoystickButton7 = 337, Joystick1Button1 = 351 }

	public enum iPhoneGeneration
	{
		Unknown, iPhone, iPhone3G, iPhone3GS, iPodTouch1Gen, iPodTouch2Gen, iPodTouch3Gen, iPad1Gen, iPhone4,
		iPodTouch4Gen, iPad2Gen, iPhone4S, iPad3Gen, iPad4Gen = 15
	}

	public enum SystemLanguage
	{
		English = 10, Korean = 23
	}
}
