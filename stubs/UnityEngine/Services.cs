// Stand-in for the Unity engine (not Unity itself): simulated time, key presses, seeded random numbers,
// logging, PlayerPrefs in memory, the build's Resources folder, WWW, scene loading and the attributes.
using System;
using System.Collections.Generic;
using System.IO;
using System.Net.Http;
using System.Threading.Tasks;

namespace UnityEngine
{
	public static class Time
	{
		internal static double now;

		public static float time { get { return (float)now; } }
		public static float unscaledTime { get { return (float)now; } }
		/// <summary>
		/// Unlike Unity, where this is wall-clock time, it returns the simulated clock, the same
		/// value as time.
		/// </summary>
		public static float realtimeSinceStartup { get { return (float)now; } }
		public static float deltaTime { get; private set; }
		public static float unscaledDeltaTime { get { return deltaTime; } }

		internal static void Advance(float step)
		{
			deltaTime = step;
			now += step;
		}
	}

	public static class Input
	{
		static bool pressed;
		static int pressedFrame = -1;

		public static bool anyKeyDown { get { return pressedFrame == UnityHost.FrameCount; } }
		/// <summary>
		/// True only on the frame a press was taken, unlike Unity, where anyKey stays true while a
		/// key is held.
		/// </summary>
		public static bool anyKey { get { return anyKeyDown; } }

		internal static void Press() { pressed = true; }

		internal static void BeginFrame(int frame)
		{
			if (pressed) pressedFrame = frame;
			pressed = false;
		}
	}

	public static class Random
	{
		static System.Random random = new System.Random();

		public static void InitState(int seed) { random = new System.Random(seed); }
		public static int Range(int min, int max) { return min < max ? random.Next(min, max) : min; }
		public static float Range(float min, float max) { return min + (float)(random.Next() / (double)(int.MaxValue - 1)) * (max - min); }
	}

	public enum LogType { Error, Assert, Warning, Log, Exception }

	public static class Application
	{
		public delegate void LogCallback(string condition, string stackTrace, LogType type);

		public static event LogCallback logMessageReceived;
		public static string productName { get; set; } = string.Empty;

		internal static void Log(object message, LogType type)
		{
			var text = message == null ? "Null" : message.ToString();
			Console.WriteLine(type == LogType.Log ? text : $"{type}: {text}");
			if (logMessageReceived != null) logMessageReceived(text, string.Empty, type);
		}
	}

	public static class Debug
	{
		public static void Log(object message) { Application.Log(message, LogType.Log); }
		public static void Log(object message, Object context) { Log(message); }
		public static void LogWarning(object message) { Application.Log(message, LogType.Warning); }
		public static void LogWarning(object message, Object context) { LogWarning(message); }
		public static void LogError(object message) { Application.Log(message, LogType.Error); }
		public static void LogException(Exception exception) { Application.Log(exception, LogType.Exception); }
	}

	public static class PlayerPrefs
	{
		/// <summary>
		/// Values live only in memory for the run, unlike Unity, which saves PlayerPrefs to disk.
		/// </summary>
		static readonly Dictionary<string, string> strings = new Dictionary<string, string>();

		public static string GetString(string key, string defaultValue = "") { return strings.TryGetValue(key, out var value) ? value : defaultValue; }
		public static void SetString(string key, string value) { strings[key] = value; }
		public static void DeleteAll() { strings.Clear(); }
	}

	public class TextAsset : Object
	{
		public string text { get; private set; }
		public TextAsset(string text) { this.text = text; }
	}

	public static class Resources
	{
		/// <summary>Loads a text from the Resources folder beside the build, whatever its extension; null when missing.</summary>
		public static T Load<T>(string path) where T : Object
		{
			// Any type but TextAsset gives null, unlike Unity, which loads other asset types as
			// well.
			if (typeof(T) != typeof(TextAsset)) return null;
			var file = Path.Combine(AppContext.BaseDirectory, "Resources", path);
			var folder = Path.GetDirectoryName(file);
			if (!Directory.Exists(folder)) return null;
			foreach (var found in Directory.GetFiles(folder, Path.GetFileName(file) + ".*"))
				return (T)(Object)new TextAsset(File.ReadAllText(found)) { name = Path.GetFileName(path) };
			return null;
		}
	}

	/// <summary>file: URLs read the file at once; http(s) URLs go through HttpClient.</summary>
	public class WWW
	{
		static readonly HttpClient client = new HttpClient();
		readonly Task<string> request;

		public string url { get; private set; }
		public bool isDone { get { return request.IsCompleted; } }
		public string text { get { return request.Status == TaskStatus.RanToCompletion ? request.Result : string.Empty; } }
		public string error { get { return request.IsFaulted ? request.Exception.InnerException.Message : null; } }

		public WWW(string url)
		{
			this.url = url;
			try
			{
				request = url.StartsWith("file:", StringComparison.OrdinalIgnoreCase)
					? Task.FromResult(File.ReadAllText(new Uri(url).LocalPath))
					: client.GetStringAsync(url);
			}
			catch (Exception e)
			{
				request = Task.FromException<string>(e);
			}
		}
	}

	[AttributeUsage(AttributeTargets.Field, AllowMultiple = true)]
	public class HeaderAttribute : Attribute { public HeaderAttribute(string header) { } }
	[AttributeUsage(AttributeTargets.Field)]
	public class TooltipAttribute : Attribute { public TooltipAttribute(string tooltip) { } }
	[AttributeUsage(AttributeTargets.Field)]
	public class MultilineAttribute : Attribute { public MultilineAttribute(int lines = 3) { } }
	[AttributeUsage(AttributeTargets.Field)]
	public class SerializeField : Attribute { }
	[AttributeUsage(AttributeTargets.Field)]
	public class HideInInspector : Attribute { }
	[AttributeUsage(AttributeTargets.Method)]
	public class ContextMenu : Attribute { public ContextMenu(string itemName) { } }
	[AttributeUsage(AttributeTargets.Class)]
	public class ExecuteInEditMode : Attribute { }
	[AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
	public class RequireComponent : Attribute
	{
		internal readonly Type type;
		public RequireComponent(Type type) { this.type = type; }
	}
	[AttributeUsage(AttributeTargets.Field)]
	public abstract class PropertyAttribute : Attribute { }
}

namespace UnityEngine.SceneManagement
{
	public enum LoadSceneMode { Single, Additive }

	/// <summary>Records the scene asked for: engine scenes are not part of this stand-in. A single load
	/// unloads the current scene first, as UnityHost.UnloadScene does.</summary>
	public static class SceneManager
	{
		public static string requestedScene { get; private set; }

		public static void LoadScene(string sceneName, LoadSceneMode mode)
		{
			if (mode == LoadSceneMode.Single) UnityHost.UnloadScene();
			requestedScene = sceneName;
		}

		/// <summary>
		/// Loads at once and returns nothing, unlike Unity, which returns an AsyncOperation and
		/// loads over later frames.
		/// </summary>
		public static void LoadSceneAsync(string sceneName, LoadSceneMode mode) { LoadScene(sceneName, mode); }
	}
}
