// Stand-in for the Unity engine: maths, time, logging, the application and device settings, player prefs
// and the yield instructions of coroutines.
using System;
using System.Collections.Generic;
using System.IO;
using System.Text.Json;

namespace UnityEngine
{
	public struct Vector2
	{
		public float x, y;
		public Vector2(float x, float y) { this.x = x; this.y = y; }
		public static implicit operator Vector3(Vector2 v) { return new Vector3(v.x, v.y, 0); }
	}

	public struct Vector3
	{
		public float x, y, z;
		public Vector3(float x, float y) : this(x, y, 0) { }
		public Vector3(float x, float y, float z) { this.x = x; this.y = y; this.z = z; }

		public static Vector3 zero { get { return new Vector3(0, 0, 0); } }
		public static Vector3 one { get { return new Vector3(1, 1, 1); } }

		public static Vector3 operator +(Vector3 a, Vector3 b) { return new Vector3(a.x + b.x, a.y + b.y, a.z + b.z); }
		public static Vector3 operator -(Vector3 a, Vector3 b) { return new Vector3(a.x - b.x, a.y - b.y, a.z - b.z); }
		public static Vector3 operator *(Vector3 a, float d) { return new Vector3(a.x * d, a.y * d, a.z * d); }
		public static bool operator ==(Vector3 a, Vector3 b) { Vector3 d = a - b; return d.x * d.x + d.y * d.y + d.z * d.z < 1e-10f; }
		public static bool operator !=(Vector3 a, Vector3 b) { return !(a == b); }
		public override bool Equals(object other) { return other is Vector3 v && this == v; }
		public override int GetHashCode() { return x.GetHashCode() ^ y.GetHashCode() ^ z.GetHashCode(); }

		public static Vector3 Scale(Vector3 a, Vector3 b) { return new Vector3(a.x * b.x, a.y * b.y, a.z * b.z); }

		/// <summary>A critically damped spring towards the target, per axis, over Time.deltaTime.</summary>
		public static Vector3 SmoothDamp(Vector3 current, Vector3 target, ref Vector3 currentVelocity, float smoothTime)
		{
			return new Vector3(Damp(current.x, target.x, ref currentVelocity.x, smoothTime),
				Damp(current.y, target.y, ref currentVelocity.y, smoothTime),
				Damp(current.z, target.z, ref currentVelocity.z, smoothTime));
		}

		static float Damp(float current, float target, ref float velocity, float smoothTime)
		{
			float dt = Time.deltaTime;
			if (dt <= 0) return current;
			float omega = 2f / Math.Max(0.0001f, smoothTime);
			float x = omega * dt;
			float decay = 1f / (1f + x + 0.48f * x * x + 0.235f * x * x * x);
			float change = current - target;
			float temp = (velocity + omega * change) * dt;
			velocity = (velocity - omega * temp) * decay;
			float output = target + (change + temp) * decay;
			if (target - current > 0 == output > target)
			{
				output = target;
				velocity = 0;
			}
			return output;
		}
	}

	public struct Color
	{
		public float r, g, b, a;
		public Color(float r, float g, float b) : this(r, g, b, 1) { }
		public Color(float r, float g, float b, float a) { this.r = r; this.g = g; this.b = b; this.a = a; }

		public static Color white { get { return new Color(1, 1, 1, 1); } }
		public static Color grey { get { return new Color(0.5f, 0.5f, 0.5f, 1); } }

		public static bool operator ==(Color x, Color y)
		{
			float dr = x.r - y.r, dg = x.g - y.g, db = x.b - y.b, da = x.a - y.a;
			return dr * dr + dg * dg + db * db + da * da < 1e-10f;
		}
		public static bool operator !=(Color x, Color y) { return !(x == y); }
		public override bool Equals(object other) { return other is Color c && this == c; }
		public override int GetHashCode() { return r.GetHashCode() ^ g.GetHashCode() ^ b.GetHashCode() ^ a.GetHashCode(); }
	}

	public struct Rect
	{
		public float x, y, width, height;
		public Rect(float x, float y, float width, float height) { this.x = x; this.y = y; this.width = width; this.height = height; }
	}

	public static class Mathf
	{
		public static int FloorToInt(float f) { return (int)Math.Floor(f); }
		public static int RoundToInt(float f) { return (int)Math.Round(f, MidpointRounding.ToEven); }
		public static float Max(float a, float b) { return Math.Max(a, b); }
		public static float Clamp(float value, float min, float max) { return value < min ? min : value > max ? max : value; }
		public static float Abs(float f) { return Math.Abs(f); }
	}

	public static class Random
	{
		static readonly System.Random s_random = new System.Random();
		public static int Range(int minInclusive, int maxExclusive) { return s_random.Next(minInclusive, maxExclusive); }
		/// <summary>
		/// This gives values from 0 up to but never reaching 1, while Unity's Random.value can also
		/// return 1.
		/// </summary>
		public static float value { get { return (float)s_random.NextDouble(); } }
	}

	public static class Time
	{
		public static float deltaTime { get; internal set; }
		public static float unscaledDeltaTime { get; internal set; }
		public static float time { get; internal set; }
		public static float timeScale { get; set; } = 1;
	}

	public static class Debug
	{
		public static bool isDebugBuild { get { return Driver.DevelopmentBuild; } }
		public static void Log(object message) { Driver.Print("Log", message); }
		public static void LogFormat(string format, params object[] args) { Driver.Print("Log", string.Format(format, args)); }
		public static void LogWarning(object message) { Driver.Print("Warning", message); }
		public static void LogWarningFormat(string format, params object[] args) { Driver.Print("Warning", string.Format(format, args)); }
		public static void LogError(object message) { Driver.Print("Error", message); }
		public static void LogErrorFormat(string format, params object[] args) { Driver.Print("Error", string.Format(format, args)); }

		public static void LogException(Exception exception)
		{
			string[] stack = (exception.StackTrace ?? "").Split('\n');
			Driver.Print("Exception", exception.GetType().Name + ": " + exception.Message + "\n" + stack[0].Trim());
		}
	}

	public enum RuntimePlatform { IPhonePlayer, Android }

	public enum NetworkReachability { NotReachable, ReachableViaCarrierDataNetwork, ReachableViaLocalAreaNetwork }

	/// <summary>A phone build running on an Android device (not the editor).</summary>
	public static class Application
	{
		public static string persistentDataPath
		{
			get { Directory.CreateDirectory(Driver.DataPath); return Driver.DataPath; }
		}
		public static bool isEditor { get { return false; } }
		public static RuntimePlatform platform { get { return RuntimePlatform.Android; } }
		public static int targetFrameRate { get; set; }
		/// <summary>
		/// Reachability is fixed at a local network here, so no loss of connection is ever
		/// reported; Unity reports the device's current state.
		/// </summary>
		public static NetworkReachability internetReachability { get { return NetworkReachability.ReachableViaLocalAreaNetwork; } }
		public static void OpenURL(string url) { Driver.Print("Device", "OpenURL " + url); }
	}

	/// <summary>A fixed phone screen.</summary>
	public static class Screen
	{
		public static int width { get { return 720; } }
		public static int height { get { return 1280; } }
		public static float dpi { get { return 320; } }
	}

	/// <summary>Kept in a file under persistentDataPath.</summary>
	public static class PlayerPrefs
	{
		static Dictionary<string, string> s_values;

		static string FilePath { get { return Path.Combine(Application.persistentDataPath, "PlayerPrefs.json"); } }

		static Dictionary<string, string> Values
		{
			get
			{
				if (s_values == null)
					s_values = File.Exists(FilePath) ? JsonSerializer.Deserialize<Dictionary<string, string>>(File.ReadAllText(FilePath)) : new Dictionary<string, string>();
				return s_values;
			}
		}

		public static string GetString(string key, string defaultValue) { return Values.TryGetValue(key, out string value) ? value : defaultValue; }
		/// <summary>
		/// Nothing reaches the file until Save is called, and nothing saves on exit, whereas Unity
		/// also writes the preferences when the application quits.
		/// </summary>
		public static void SetString(string key, string value) { Values[key] = value; }
		public static void Save() { File.WriteAllText(FilePath, JsonSerializer.Serialize(Values)); }
		public static void DeleteAll() { Values.Clear(); Save(); }
	}

	public static class Input
	{
		internal static bool s_mouseDown;
		/// <summary>
		/// Only the left button (0) can read as pressed here; Unity also reports buttons 1 and 2.
		/// </summary>
		public static bool GetMouseButtonDown(int button) { return button == 0 && s_mouseDown; }
	}

	public enum TouchScreenKeyboardType { Default }

	/// <summary>The device keyboard: the host's typed text answers it.</summary>
	public class TouchScreenKeyboard
	{
		internal static TouchScreenKeyboard s_open;
		public string text;
		public bool done;

		/// <summary>
		/// Only the text is used; the keyboard type, autocorrection, multiline, secure, alert and
		/// placeholder arguments are ignored, whereas Unity passes them to the device keyboard.
		/// </summary>
		public static TouchScreenKeyboard Open(string text, TouchScreenKeyboardType keyboardType, bool autocorrection, bool multiline, bool secure, bool alert, string textPlaceholder)
		{
			Driver.Print("Device", "Keyboard open: \"" + text + "\"");
			return s_open = new TouchScreenKeyboard { text = text };
		}
	}

	public class YieldInstruction { }

	public sealed class Coroutine : YieldInstruction
	{
		internal bool done;
	}

	/// <summary>Waits in scaled time.</summary>
	public sealed class WaitForSeconds : YieldInstruction
	{
		internal readonly float m_seconds;
		public WaitForSeconds(float seconds) { m_seconds = seconds; }
	}

	public sealed class WaitForEndOfFrame : YieldInstruction { }
}
