// Stand-in for the game engine (UnityEngine): value types and small static services the scripts
// in src/ call.
using System;

namespace UnityEngine
{
	/// <summary>
	/// No == is defined, and the struct's default Equals compares fields exactly, as Unity's Equals
	/// does; Unity's == would allow a tiny difference.
	/// </summary>
	public struct Vector3
	{
		public float x, y, z;

		public Vector3 (float x, float y, float z = 0f)
		{
			this.x = x;
			this.y = y;
			this.z = z;
		}

		public static Vector3 operator + (Vector3 a, Vector3 b) => new Vector3 (a.x + b.x, a.y + b.y, a.z + b.z);
		public static Vector3 operator - (Vector3 a, Vector3 b) => new Vector3 (a.x - b.x, a.y - b.y, a.z - b.z);
		public static Vector3 operator * (Vector3 a, float d) => new Vector3 (a.x * d, a.y * d, a.z * d);
		public override string ToString () => $"({x}, {y}, {z})";
	}

	// Keeps the Euler angles it was made from; eulerAngles reads them back within 0 to 360.
	public struct Quaternion
	{
		Vector3 euler;

		public static Quaternion Euler (float x, float y, float z) => new Quaternion { euler = new Vector3 (x, y, z) };
		public Vector3 eulerAngles => new Vector3 (Wrap (euler.x), Wrap (euler.y), Wrap (euler.z));
		static float Wrap (float angle) => (angle % 360f + 360f) % 360f;
	}

	public struct Color
	{
		public float r, g, b, a;

		public Color (float r, float g, float b, float a)
		{
			this.r = r;
			this.g = g;
			this.b = b;
			this.a = a;
		}
	}

	public struct Bounds
	{
		public Vector3 center, extents;

		public Bounds (Vector3 center, Vector3 size)
		{
			this.center = center;
			extents = size * 0.5f;
		}

		public bool Intersects (Bounds other) =>
			Math.Abs (center.x - other.center.x) <= extents.x + other.extents.x &&
			Math.Abs (center.y - other.center.y) <= extents.y + other.extents.y &&
			Math.Abs (center.z - other.center.z) <= extents.z + other.extents.z;
	}

	public static class Mathf
	{
		public static float Atan2 (float y, float x) => (float)Math.Atan2 (y, x);
	}

	public static class Random
	{
		static readonly System.Random random = new System.Random ();
		/// <summary>
		/// Unity's float Range may return max; here, for max above min, the result stays below it.
		/// </summary>
		public static float Range (float min, float max) => min + (float)random.NextDouble () * (max - min);
	}

	public static class Time
	{
		public static float deltaTime { get; internal set; }
	}

	public static class Debug
	{
		public static void Log (object message) => Console.WriteLine (message);
	}

	public enum KeyCode { Escape }

	public static class Input
	{
		public static Vector3 mousePosition { get; internal set; }
		internal static KeyCode? keyDown;
		public static bool GetKeyDown (KeyCode key) => keyDown == key;
	}
}
