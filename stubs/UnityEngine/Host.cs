// Stand-in for the Unity engine: input, time, screen, logging, resources and application state,
// each with the host calls that a scene built in code sets them with.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace UnityEngine
{
	public enum KeyCode
	{
		None,
		Space,
		F,
		R,
		LeftShift
	}

	public enum TouchPhase
	{
		Began,
		Moved,
		Stationary,
		Ended,
		Canceled
	}

	public struct Touch
	{
		public Vector2 position { get; set; }
		public Vector2 deltaPosition { get; set; }
		public TouchPhase phase { get; set; }
	}

	/// <summary>Set by the host; a key or button pressed before a frame is "down" for that frame.</summary>
	public static class Input
	{
		static Dictionary<string, float> axes = new Dictionary<string, float>();
		static HashSet<KeyCode> keys = new HashSet<KeyCode>();
		static HashSet<KeyCode> keysDown = new HashSet<KeyCode>();
		static bool[] buttons = new bool[3];
		static bool[] buttonsDown = new bool[3];
		static Touch[] currentTouches = new Touch[0];

		public static Vector3 mousePosition { get; set; }

		public static float GetAxis(string axisName)
		{
			float value;
			axes.TryGetValue(axisName, out value);
			return value;
		}

		public static bool GetKey(KeyCode key) { return keys.Contains(key); }
		public static bool GetKeyDown(KeyCode key) { return keysDown.Contains(key); }
		public static bool GetMouseButton(int button) { return buttons[button]; }
		public static bool GetMouseButtonDown(int button) { return buttonsDown[button]; }

		public static int touchCount { get { return currentTouches.Length; } }
		public static Touch[] touches { get { return currentTouches.ToArray(); } }
		public static Touch GetTouch(int index) { return currentTouches[index]; }

		public static void SetAxis(string axisName, float value) { axes[axisName] = value; }

		public static void SetKey(KeyCode key, bool pressed)
		{
			if (pressed && !keys.Contains(key)) keysDown.Add(key);
			if (pressed) keys.Add(key); else keys.Remove(key);
		}

		public static void SetMouseButton(int button, bool pressed)
		{
			buttonsDown[button] = pressed && !buttons[button];
			buttons[button] = pressed;
		}

		public static void SetTouches(params Touch[] touches) { currentTouches = touches; }

		internal static void EndFrame()
		{
			keysDown.Clear();
			buttonsDown = new bool[3];
		}

		internal static void Reset()
		{
			axes.Clear();
			keys.Clear();
			EndFrame();
			buttons = new bool[3];
			currentTouches = new Touch[0];
			mousePosition = Vector3.zero;
		}
	}

	/// <summary>Every frame is a fixed 0.02 s of game time, scaled by timeScale.</summary>
	public static class Time
	{
		public static float timeScale = 1f;
		public static float fixedDeltaTime = 0.02f;

		public static float deltaTime { get { return 0.02f * timeScale; } }
		public static float smoothDeltaTime { get { return deltaTime; } }
	}

	public static class Screen
	{
		public static int width = 800;
		public static int height = 600;
	}

	public static class Debug
	{
		/// <summary>The lines drawn this frame, for a host to read.</summary>
		public static readonly List<Vector3[]> lines = new List<Vector3[]>();

		public static void Log(object message) { Console.WriteLine(message); }
		public static void LogWarning(object message) { Console.WriteLine("Warning: " + message); }
		public static void LogError(object message) { Console.WriteLine("Error: " + message); }

		public static void DrawLine(Vector3 start, Vector3 end, Color color) { lines.Add(new[] { start, end }); }
	}

	public static class Resources
	{
		internal static Dictionary<string, Object> assets = new Dictionary<string, Object>();

		/// <summary>A registered GameObject is a prefab: it leaves the scene and wakes only as a copy.</summary>
		public static void Register(string name, Object asset)
		{
			assets[name] = asset;
			if (asset is GameObject)
				Engine.Leave((GameObject)asset);
		}

		/// <summary>A registered asset, else Resources/&lt;name&gt;.txt beside the program, else null.</summary>
		public static Object Load(string path)
		{
			if (assets.ContainsKey(path))
				return assets[path];
			string file = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Resources", path + ".txt");
			return File.Exists(file) ? new TextAsset(File.ReadAllText(file)) { name = path } : null;
		}
	}

	public static class Application
	{
		public static string dataPath = Directory.GetCurrentDirectory();
		public static string loadedLevelName = "Scene";

		/// <summary>No scene files exist: only the level's name changes.</summary>
		public static void LoadLevel(string name) { loadedLevelName = name; }
	}
}
