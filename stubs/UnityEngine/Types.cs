// Stand-in of the Unity engine: value types, clock, input, platform and log.
using System;
using System.IO;

namespace UnityEngine
{
	public struct Vector2
	{
		public float x;
		public float y;

		public Vector2(float x, float y)
		{
			this.x = x;
			this.y = y;
		}

		public static implicit operator Vector2(Vector3 v)
		{
			return new Vector2(v.x, v.y);
		}
	}

	public struct Vector3
	{
		public float x;
		public float y;
		public float z;

		public Vector3(float x, float y)
		{
			this.x = x;
			this.y = y;
			this.z = 0.0f;
		}

		public Vector3(float x, float y, float z)
		{
			this.x = x;
			this.y = y;
			this.z = z;
		}

		public static Vector3 zero
		{
			get { return new Vector3(0.0f, 0.0f, 0.0f); }
		}

		public static Vector3 operator +(Vector3 a, Vector3 b)
		{
			return new Vector3(a.x + b.x, a.y + b.y, a.z + b.z);
		}

		public static Vector3 operator -(Vector3 a, Vector3 b)
		{
			return new Vector3(a.x - b.x, a.y - b.y, a.z - b.z);
		}

		public static Vector3 operator *(Vector3 a, float d)
		{
			return new Vector3(a.x * d, a.y * d, a.z * d);
		}

		public static Vector3 Lerp(Vector3 from, Vector3 to, float t)
		{
			t = Mathf.Clamp01(t);
			return from + (to - from) * t;
		}

		public override string ToString()
		{
			return string.Format("({0:F1}, {1:F1}, {2:F1})", x, y, z);
		}
	}

	public struct Color
	{
		public float r;
		public float g;
		public float b;
		public float a;

		public Color(float r, float g, float b, float a)
		{
			this.r = r;
			this.g = g;
			this.b = b;
			this.a = a;
		}

		public Color(float r, float g, float b) : this(r, g, b, 1.0f)
		{
		}

		public static Color white
		{
			get { return new Color(1.0f, 1.0f, 1.0f, 1.0f); }
		}

		public static Color black
		{
			get { return new Color(0.0f, 0.0f, 0.0f, 1.0f); }
		}

		public override string ToString()
		{
			return string.Format("RGBA({0:F3}, {1:F3}, {2:F3}, {3:F3})", r, g, b, a);
		}
	}

	public struct Rect
	{
		public float x;
		public float y;
		public float width;
		public float height;

		public Rect(float x, float y, float width, float height)
		{
			this.x = x;
			this.y = y;
			this.width = width;
			this.height = height;
		}
	}

	public static class Mathf
	{
		public static float Clamp(float value, float min, float max)
		{
			return value < min ? min : (value > max ? max : value);
		}

		public static float Clamp01(float value)
		{
			return Clamp(value, 0.0f, 1.0f);
		}

		public static float Lerp(float from, float to, float t)
		{
			return from + (to - from) * Clamp01(t);
		}
	}

	public static class Random
	{
		private static System.Random _random = new System.Random();

		// The maximum is excluded.
		public static int Range(int min, int max)
		{
			return max <= min ? min : _random.Next(min, max);
		}

		public static float Range(float min, float max)
		{
			// The maximum is never returned here because NextDouble stays below one, whereas
			// Unity's float Range includes both ends.
			return min + (float)_random.NextDouble() * (max - min);
		}
	}

	// The stand-in's clock: every frame lasts EngineHost.FRAME_TIME.
	public static class Time
	{
		internal static float _time;
		internal static int _frameCount;

		public static float time
		{
			get { return _time; }
		}

		public static float deltaTime
		{
			get { return EngineHost.FRAME_TIME; }
		}

		public static int frameCount
		{
			get { return _frameCount; }
		}
	}

	public enum KeyCode
	{
		None,
		Escape,
		Menu,
	}

	public enum RuntimePlatform
	{
		OSXEditor,
		OSXPlayer,
		WindowsPlayer,
		WindowsEditor,
		IPhonePlayer,
		Android,
	}

	public static class Application
	{
		/// <summary>
		/// This starts as Android whatever machine runs it, where Unity reports the platform
		/// actually running.
		/// </summary>
		internal static RuntimePlatform _platform = RuntimePlatform.Android;
		internal static string _loadedLevelName = string.Empty;
		internal static string _persistentDataPath;

		public static RuntimePlatform platform
		{
			get { return _platform; }
		}

		public static string loadedLevelName
		{
			get { return _loadedLevelName; }
		}

		// Where the player keeps its files (the host sets it).
		public static string persistentDataPath
		{
			get
			{
				if(_persistentDataPath == null)
				{
					_persistentDataPath = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "TownGame");
				}
				return _persistentDataPath;
			}
		}

		// The scene changes at the end of the frame: every object not kept by DontDestroyOnLoad goes.
		public static void LoadLevel(string name)
		{
			EngineHost.LoadLevel(name);
		}
	}

	// The finger is read as the mouse's first button, as Unity does on a touch screen.
	public static class Input
	{
		internal static Vector3 _mousePosition;
		internal static bool _button;
		internal static bool _buttonDown;
		internal static bool _buttonUp;
		internal static KeyCode _keyUp = KeyCode.None;

		public static Vector3 mousePosition
		{
			get { return _mousePosition; }
		}

		public static bool GetMouseButtonDown(int button)
		{
			// Only button 0 is ever reported here, while Unity also reports the other mouse
			// buttons.
			return button == 0 && _buttonDown;
		}

		public static bool GetMouseButton(int button)
		{
			return button == 0 && _button;
		}

		public static bool GetMouseButtonUp(int button)
		{
			return button == 0 && _buttonUp;
		}

		public static bool GetKeyUp(KeyCode key)
		{
			return key != KeyCode.None && _keyUp == key;
		}

		internal static void EndFrame()
		{
			_buttonDown = _buttonUp = false;
			_keyUp = KeyCode.None;
		}

		internal static void Clear()
		{
			EndFrame();
			_button = false;
			_mousePosition = Vector3.zero;
		}
	}

	// Writes to Player.log in the data folder, as a Unity player does.
	public static class Debug
	{
		public static void Log(object message)
		{
			Write("Log", message);
		}

		public static void LogWarning(object message)
		{
			Write("Warning", message);
		}

		public static void LogError(object message)
		{
			Write("Error", message);
		}

		private static void Write(string kind, object message)
		{
			try
			{
				Directory.CreateDirectory(Application.persistentDataPath);
				File.AppendAllText(Path.Combine(Application.persistentDataPath, "Player.log"), kind + ": " + message + Environment.NewLine);
			}
			catch(IOException)
			{
			}
		}
	}
}
