// A plain stand-in for the Unity engine, which can't run here: values, time, input, the screen and the player's settings.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public struct Vector3
	{
		public float x;
		public float y;
		public float z;

		public Vector3(float x, float y, float z)
		{
			this.x = x;
			this.y = y;
			this.z = z;
		}

		public static float Distance(Vector3 a, Vector3 b)
		{
			return (float)Math.Sqrt((a.x - b.x) * (a.x - b.x) + (a.y - b.y) * (a.y - b.y) + (a.z - b.z) * (a.z - b.z));
		}

		public static Vector3 operator +(Vector3 a, Vector3 b)
		{
			return new Vector3(a.x + b.x, a.y + b.y, a.z + b.z);
		}

		public static Vector3 operator *(Vector3 a, float d)
		{
			return new Vector3(a.x * d, a.y * d, a.z * d);
		}
	}

	// A turn about the vertical axis, in degrees: the game plays on the x-z ground plane.
	public struct Quaternion
	{
		internal float yaw;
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
	}

	public static class Random
	{
		static System.Random generator = new System.Random();

		public static float value { get { return (float)generator.NextDouble(); } }

		public static int Range(int min, int max)
		{
			return min < max ? generator.Next(min, max) : min;
		}
	}

	public static class Time
	{
		public static float deltaTime { get; internal set; }
	}

	public static class Input
	{
		internal static HashSet<string> heldKeys = new HashSet<string>();
		internal static bool[] buttonsPressed = new bool[2];
		internal static float mouseX;
		internal static float mouseY;

		public static bool GetKey(string name)
		{
			return heldKeys.Contains(name);
		}

		public static bool GetMouseButtonDown(int button)
		{
			return buttonsPressed[button];
		}

		public static float GetAxis(string axisName)
		{
			// Any other axis name reads the mouse's y here; Unity reads the named axis and throws
			// for one that is not set up.
			return axisName == "Mouse X" ? mouseX : mouseY;
		}
	}

	public static class Screen
	{
		public static bool showCursor = true;
		public static bool lockCursor;
	}

	public static class Application
	{
		// The level asked for, which the host loads at the end of the frame.
		internal static string levelToLoad;

		public static void LoadLevel(string name)
		{
			levelToLoad = name;
		}
	}

	public static class Debug
	{
		public static void Log(object message)
		{
			Console.Error.WriteLine(message);
		}
	}

	public static class PlayerPrefs
	{
		internal static Dictionary<string, float> floats = new Dictionary<string, float>();

		public static float GetFloat(string key)
		{
			float value;
			return floats.TryGetValue(key, out value) ? value : 0;
		}
	}
}
