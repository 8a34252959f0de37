// Stand-in for Unity's device side (the engine does not run here): Input, Screen, Application, RemoteSettings and Android bridges; the host sets them through
// Input.SetTouches, Screen.SetSize, Application.SetSystemLanguage, Application.Pause and RemoteSettings.Set (host-only calls).
using System;
using System.Collections.Generic;
using System.IO;

namespace UnityEngine
{
	public enum TouchPhase { Began = 0, Moved = 1, Stationary = 2, Ended = 3, Canceled = 4 }

	public struct Touch
	{
		public int fingerId { get; set; }
		public Vector2 position { get; set; }
		public Vector2 deltaPosition { get; set; }
		public TouchPhase phase { get; set; }
	}

	// Touches stand for the mouse too: button 0 goes down with a Began touch, is held while one is on, and goes up with an Ended or Canceled one.
	public static class Input
	{
		private static Touch[] current = new Touch[0];
		static Input() => PlayerLoop.OnReset += () => current = new Touch[0];

		// Host-only: the touches of the coming frames, until set again.
		public static void SetTouches(params Touch[] touches) => current = (Touch[])(touches ?? new Touch[0]).Clone();

		public static int touchCount => current.Length;
		public static Touch[] touches => (Touch[])current.Clone();
		public static Touch GetTouch(int index) => current[index];
		public static Vector3 mousePosition => current.Length > 0 ? (Vector3)current[0].position : Vector3.zero;
		public static bool GetMouseButtonDown(int button) => button == 0 && Array.Exists(current, t => t.phase == TouchPhase.Began);
		public static bool GetMouseButtonUp(int button) => button == 0 && Array.Exists(current, t => t.phase == TouchPhase.Ended || t.phase == TouchPhase.Canceled);
		public static bool GetMouseButton(int button) => button == 0 && Array.Exists(current, t => t.phase != TouchPhase.Ended && t.phase != TouchPhase.Canceled);
	}

	////////////////////////////////
	// Screen

	public enum ScreenOrientation { Portrait = 1, PortraitUpsideDown = 2, LandscapeLeft = 3, LandscapeRight = 4 }

	public static class Screen
	{
		private static int w = 1080, h = 1920;
		static Screen() => PlayerLoop.OnReset += () => { w = 1080; h = 1920; orientation = ScreenOrientation.Portrait; };

		// Host-only.
		public static void SetSize(int width, int height) { w = width; h = height; }

		public static int width => w;
		public static int height => h;
		public static ScreenOrientation orientation { get; set; } = ScreenOrientation.Portrait;
	}

	////////////////////////////////
	// Application

	public enum RuntimePlatform { OSXEditor = 0, OSXPlayer = 1, WindowsPlayer = 2, WindowsEditor = 7, IPhonePlayer = 8, Android = 11, LinuxPlayer = 13, LinuxEditor = 16 }

	public enum SystemLanguage
	{
		Afrikaans, Arabic, Basque, Belarusian, Bulgarian, Catalan, Chinese, Czech, Danish, Dutch, English, Estonian, Faroese, Finnish, French, German,
		Greek, Hebrew, Hungarian, Icelandic, Indonesian, Italian, Japanese, Korean, Latvian, Lithuanian, Norwegian, Polish, Portuguese, Romanian,
		Russian, SerboCroatian, Slovak, Slovenian, Spanish, Swedish, Thai, Turkish, Ukrainian, Vietnamese, ChineseSimplified, ChineseTraditional, Unknown
	}

	public static class Application
	{
		private static SystemLanguage language = SystemLanguage.English;
		static Application() => PlayerLoop.OnReset += () => { language = SystemLanguage.English; targetFrameRate = -1; };

		// Host-only.
		public static void SetSystemLanguage(SystemLanguage value) => language = value;

		// Host-only: OnApplicationPause(paused) on every live behaviour, as the app going to or coming from the background.
		public static void Pause(bool paused)
		{
			foreach (var mb in MonoBehaviour.Live) mb.Call("OnApplicationPause", paused);
		}

		public static SystemLanguage systemLanguage => language;
		public static RuntimePlatform platform => RuntimePlatform.LinuxPlayer;
		public static bool isEditor => false;
		public static int targetFrameRate { get; set; } = -1;

		public static string persistentDataPath
		{
			get
			{
				var path = Path.Combine(Path.GetTempPath(), "unity-stand-in-persistent");
				Directory.CreateDirectory(path);
				return path;
			}
		}
	}

	////////////////////////////////
	// RemoteSettings

	public static class RemoteSettings
	{
		private static readonly Dictionary<string, object> values = new Dictionary<string, object>();
		static RemoteSettings() => PlayerLoop.OnReset += () => values.Clear();

		// Host-only.
		public static void Set(string key, object value) => values[key] = value;

		public static int GetInt(string key, int defaultValue) => values.TryGetValue(key, out var v) ? Convert.ToInt32(v) : defaultValue;
		public static float GetFloat(string key, float defaultValue) => values.TryGetValue(key, out var v) ? Convert.ToSingle(v) : defaultValue;
	}

	////////////////////////////////
	// Android bridges (never on Android here: inert)

	public class AndroidJavaObject
	{
		public T GetStatic<T>(string fieldName) => default;
		public T CallStatic<T>(string methodName, params object[] args) => default;
	}

	public class AndroidJavaClass : AndroidJavaObject
	{
		public AndroidJavaClass(string className) { }
	}
}
