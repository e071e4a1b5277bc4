// Stand-in for Unity: time, input, screen, application, preferences, the log, curves, and the Android calls.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public static class Time
	{
		public static float deltaTime { get; internal set; }
		public static float timeScale = 1f;
		public static float timeSinceLevelLoad { get; internal set; }
	}

	/// <summary>
	/// The size is fixed at 1024 by 768 here, whatever the display, whereas Unity reports the real
	/// window or screen size.
	/// </summary>
	public static class Screen
	{
		public static int width { get { return 1024; } }
		public static int height { get { return 768; } }
	}

	public enum RuntimePlatform
	{
		WindowsPlayer = 2,
		IPhonePlayer = 8,
		Android = 11
	}

	public static class Application
	{
		public static RuntimePlatform platform { get { return Host.Platform; } }
		public static int loadedLevel { get; internal set; }

		// Takes effect at the end of the frame
		public static void LoadLevel(int index) { Host.PendingLevel = index; }

		/// <summary>
		/// Only logs the address, whereas Unity opens it in the system's browser.
		/// </summary>
		public static void OpenURL(string url) { Debug.Log("Application.OpenURL " + url); }
	}

	public enum KeyCode
	{
		None = 0,
		Return = 13,
		Escape = 27,
		Space = 32
	}

	public enum TouchPhase
	{
		Began = 0,
		Ended = 3
	}

	public struct Touch
	{
		public Vector2 position { get; internal set; }
		public TouchPhase phase { get; internal set; }
	}

	public static class Input
	{
		internal static Vector3 MousePosition;
		internal static bool MouseHeld, MouseReleased;
		internal static readonly HashSet<KeyCode> Keys = new HashSet<KeyCode>();
		internal static readonly List<Touch> Touches = new List<Touch>();
		internal static readonly Dictionary<string, float> Axes = new Dictionary<string, float>();

		public static Vector3 mousePosition { get { return MousePosition; } }
		/// <summary>
		/// Only button 0 is ever seen held or released here, so every other button gives false,
		/// unlike Unity.
		/// </summary>
		public static bool GetMouseButton(int button) { return button == 0 && MouseHeld; }
		public static bool GetMouseButtonUp(int button) { return button == 0 && MouseReleased; }
		public static bool GetKeyDown(KeyCode key) { return Keys.Contains(key); }

		// As Unity's default input: Space is the Jump button
		public static bool GetButtonDown(string buttonName) { return buttonName == "Jump" && Keys.Contains(KeyCode.Space); }

		/// <summary>
		/// An axis never set gives 0 here, whereas Unity throws an ArgumentException for an axis
		/// that is not set up; a set value is also returned at once, without Unity's keyboard
		/// smoothing.
		/// </summary>
		public static float GetAxis(string axisName)
		{
			float value;
			return Axes.TryGetValue(axisName, out value) ? value : 0f;
		}

		public static int touchCount { get { return Touches.Count; } }
		public static Touch[] touches { get { return Touches.ToArray(); } }
		public static Touch GetTouch(int index) { return Touches[index]; }
	}

	/// <summary>
	/// Values live only in this process's memory and are gone when it ends, whereas Unity's
	/// PlayerPrefs keep them on disk between runs.
	/// </summary>
	public static class PlayerPrefs
	{
		internal static readonly Dictionary<string, int> Ints = new Dictionary<string, int>();

		public static int GetInt(string key, int defaultValue)
		{
			int value;
			return Ints.TryGetValue(key, out value) ? value : defaultValue;
		}

		public static void SetInt(string key, int value) { Ints[key] = value; }
	}

	public static class Debug
	{
		public static void Log(object message) { Host.Print(message == null ? "Null" : message.ToString()); }
	}

	public enum WrapMode
	{
		Default = 0,
		Loop = 2
	}

	public struct Keyframe
	{
		public float time, value, inTangent, outTangent;

		public Keyframe(float time, float value) : this(time, value, 0f, 0f) { }

		public Keyframe(float time, float value, float inTangent, float outTangent)
		{
			this.time = time;
			this.value = value;
			this.inTangent = inTangent;
			this.outTangent = outTangent;
		}
	}

	// Hermite curve through its keys, clamped outside them unless it wraps in a loop
	public class AnimationCurve
	{
		public Keyframe[] keys;
		public WrapMode postWrapMode;

		public AnimationCurve(params Keyframe[] keys) { this.keys = keys; }

		public int length { get { return keys.Length; } }

		public static AnimationCurve Linear(float timeStart, float valueStart, float timeEnd, float valueEnd)
		{
			float tangent = (valueEnd - valueStart) / (timeEnd - timeStart);
			return new AnimationCurve(new Keyframe(timeStart, valueStart, 0f, tangent), new Keyframe(timeEnd, valueEnd, tangent, 0f));
		}

		public static AnimationCurve EaseInOut(float timeStart, float valueStart, float timeEnd, float valueEnd)
		{
			return new AnimationCurve(new Keyframe(timeStart, valueStart), new Keyframe(timeEnd, valueEnd));
		}

		public float Evaluate(float time)
		{
			if (keys.Length == 0)
				return 0f;
			Keyframe first = keys[0], last = keys[keys.Length - 1];
			float span = last.time - first.time;
			if (postWrapMode == WrapMode.Loop && span > 0f && time > last.time)
				time = first.time + (time - first.time) % span;
			if (time <= first.time)
				return first.value;
			if (time >= last.time)
				return last.value;
			int i = 1;
			while (keys[i].time < time)
				i++;
			Keyframe a = keys[i - 1], b = keys[i];
			float dt = b.time - a.time, t = (time - a.time) / dt;
			float t2 = t * t, t3 = t2 * t;
			return (2 * t3 - 3 * t2 + 1) * a.value + (t3 - 2 * t2 + t) * dt * a.outTangent + (-2 * t3 + 3 * t2) * b.value + (t3 - t2) * dt * b.inTangent;
		}
	}

	// Editor-only drawing: nothing is drawn here
	public static class Gizmos
	{
		public static Color color;

		public static void DrawIcon(Vector3 center, string name, bool allowScaling) { }
		public static void DrawWireCube(Vector3 center, Vector3 size) { }
	}

	// The Java side of the Android player: a call prints its class and method
	public class AndroidJavaObject
	{
		protected readonly string className;

		public AndroidJavaObject(string className) { this.className = className; }

		public T GetStatic<T>(string fieldName)
		{
			// Returns a new object named after the field and cast to T, so any T other than
			// AndroidJavaObject or object throws InvalidCastException, whereas Unity reads the
			// Java field's value.
			return (T)(object)new AndroidJavaObject(className + "." + fieldName);
		}

		public void CallStatic(string methodName, params object[] args)
		{
			Debug.Log("Android " + className + "." + methodName);
		}
	}

	public class AndroidJavaClass : AndroidJavaObject
	{
		public AndroidJavaClass(string className) : base(className) { }
	}
}
