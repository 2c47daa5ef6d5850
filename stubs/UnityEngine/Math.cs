// Stand-in for the Unity engine: the math types (Vector2, Vector3, Quaternion, Rect, Bounds, Mathf, Random) that the scripts use.
using System;

namespace UnityEngine
{
	public struct Vector2
	{
		public float x, y;
		public Vector2(float x, float y) { this.x = x; this.y = y; }
		public static Vector2 zero { get { return new Vector2(0, 0); } }
		public float magnitude { get { return (float)Math.Sqrt(x * x + y * y); } }
		public Vector2 normalized { get { float m = magnitude; return m > 1e-5f ? this / m : zero; } }
		public static Vector2 operator +(Vector2 a, Vector2 b) { return new Vector2(a.x + b.x, a.y + b.y); }
		public static Vector2 operator -(Vector2 a, Vector2 b) { return new Vector2(a.x - b.x, a.y - b.y); }
		public static Vector2 operator *(Vector2 a, float d) { return new Vector2(a.x * d, a.y * d); }
		public static Vector2 operator /(Vector2 a, float d) { return new Vector2(a.x / d, a.y / d); }
		public static implicit operator Vector3(Vector2 v) { return new Vector3(v.x, v.y, 0); }
		public static implicit operator Vector2(Vector3 v) { return new Vector2(v.x, v.y); }
		public override string ToString() { return string.Format(System.Globalization.CultureInfo.InvariantCulture, "({0:F1}, {1:F1})", x, y); }
	}

	public struct Vector3
	{
		public float x, y, z;
		public Vector3(float x, float y, float z) { this.x = x; this.y = y; this.z = z; }
		public static Vector3 zero { get { return new Vector3(0, 0, 0); } }
		public static Vector3 one { get { return new Vector3(1, 1, 1); } }
		public static Vector3 up { get { return new Vector3(0, 1, 0); } }
		public static Vector3 right { get { return new Vector3(1, 0, 0); } }
		public float magnitude { get { return (float)Math.Sqrt(x * x + y * y + z * z); } }
		public Vector3 normalized { get { float m = magnitude; return m > 1e-5f ? this / m : zero; } }
		public static float Dot(Vector3 a, Vector3 b) { return a.x * b.x + a.y * b.y + a.z * b.z; }
		public static Vector3 Cross(Vector3 a, Vector3 b) { return new Vector3(a.y * b.z - a.z * b.y, a.z * b.x - a.x * b.z, a.x * b.y - a.y * b.x); }
		public static Vector3 Scale(Vector3 a, Vector3 b) { return new Vector3(a.x * b.x, a.y * b.y, a.z * b.z); }
		/// <summary>Unsigned angle in degrees between two directions.</summary>
		public static float Angle(Vector3 from, Vector3 to)
		{
			float d = from.magnitude * to.magnitude;
			if (d < 1e-10f) return 0;
			return (float)(Math.Acos(Mathf.Clamp(Dot(from, to) / d, -1f, 1f)) * 180.0 / Math.PI);
		}
		public static Vector3 operator +(Vector3 a, Vector3 b) { return new Vector3(a.x + b.x, a.y + b.y, a.z + b.z); }
		public static Vector3 operator -(Vector3 a, Vector3 b) { return new Vector3(a.x - b.x, a.y - b.y, a.z - b.z); }
		public static Vector3 operator *(Vector3 a, float d) { return new Vector3(a.x * d, a.y * d, a.z * d); }
		public static Vector3 operator /(Vector3 a, float d) { return new Vector3(a.x / d, a.y / d, a.z / d); }
		public override string ToString() { return string.Format(System.Globalization.CultureInfo.InvariantCulture, "({0:F1}, {1:F1}, {2:F1})", x, y, z); }
	}

	public struct Quaternion
	{
		public float x, y, z, w;
		public Quaternion(float x, float y, float z, float w) { this.x = x; this.y = y; this.z = z; this.w = w; }
		public static Quaternion identity { get { return new Quaternion(0, 0, 0, 1); } }

		static Quaternion Axis(Vector3 axis, float degrees)
		{
			double half = degrees * Math.PI / 360.0;
			float s = (float)Math.Sin(half);
			return new Quaternion(axis.x * s, axis.y * s, axis.z * s, (float)Math.Cos(half));
		}

		/// <summary>Rotation by z, then x, then y degrees, as Unity applies Euler angles.</summary>
		public static Quaternion Euler(float x, float y, float z)
		{
			return Axis(Vector3.up, y) * Axis(Vector3.right, x) * Axis(new Vector3(0, 0, 1), z);
		}

		public static Quaternion Inverse(Quaternion q) { return new Quaternion(-q.x, -q.y, -q.z, q.w); }

		public Quaternion Normalized()
		{
			float m = (float)Math.Sqrt(x * x + y * y + z * z + w * w);
			return m < 1e-6f ? identity : new Quaternion(x / m, y / m, z / m, w / m);
		}

		public static Quaternion FromToRotation(Vector3 from, Vector3 to)
		{
			Vector3 f = from.normalized, t = to.normalized;
			if (t.magnitude < 1e-5f) return identity;
			float d = Vector3.Dot(f, t);
			if (d < -0.99999f) return new Quaternion(0, 0, 1, 0);
			Vector3 c = Vector3.Cross(f, t);
			return new Quaternion(c.x, c.y, c.z, 1 + d).Normalized();
		}

		public static Quaternion operator *(Quaternion a, Quaternion b)
		{
			return new Quaternion(
				a.w * b.x + a.x * b.w + a.y * b.z - a.z * b.y,
				a.w * b.y - a.x * b.z + a.y * b.w + a.z * b.x,
				a.w * b.z + a.x * b.y - a.y * b.x + a.z * b.w,
				a.w * b.w - a.x * b.x - a.y * b.y - a.z * b.z);
		}

		public static Vector3 operator *(Quaternion q, Vector3 v)
		{
			Vector3 u = new Vector3(q.x, q.y, q.z);
			Vector3 t = Vector3.Cross(u, v) * 2f;
			return v + t * q.w + Vector3.Cross(u, t);
		}
	}

	/// <summary>Only handed to Texture2D.ReadPixels, which has no screen to read: it keeps nothing.</summary>
	public struct Rect
	{
		public Rect(float x, float y, float width, float height) { }
	}

	public struct Bounds
	{
		public Vector3 center, size;
		public Bounds(Vector3 center, Vector3 size) { this.center = center; this.size = size; }
		public Vector3 extents { get { return size * 0.5f; } }
		public Vector3 min { get { return center - extents; } }
		public Vector3 max { get { return center + extents; } }
	}

	public static class Mathf
	{
		public const float Deg2Rad = (float)(Math.PI / 180.0);
		public static float Sin(float f) { return (float)Math.Sin(f); }
		public static float Cos(float f) { return (float)Math.Cos(f); }
		public static float Abs(float f) { return Math.Abs(f); }
		public static int Abs(int i) { return Math.Abs(i); }
		public static float Sign(float f) { return f >= 0 ? 1f : -1f; }
		public static float Max(float a, float b) { return Math.Max(a, b); }
		public static float Clamp(float v, float min, float max) { return v < min ? min : (v > max ? max : v); }
	}

	/// <summary>Unity's Random on a fixed seed, so runs repeat; Engine.Reset seeds it again.</summary>
	public static class Random
	{
		internal const int Seed = 12345;
		static System.Random rng = new System.Random(Seed);
		internal static void Reseed() { rng = new System.Random(Seed); }

		/// <summary>
		/// This gives values in [0, 1), so 1 never comes out, while Unity's Random.value can return
		/// 1.
		/// </summary>
		public static float value { get { return (float)rng.NextDouble(); } }

		/// <summary>min inclusive, max exclusive; with min above max a value between them, as Unity gives.</summary>
		public static int Range(int min, int max)
		{
			if (min == max) return min;
			if (min < max) return rng.Next(min, max);
			return rng.Next(max + 1, min + 1);
		}

		/// <summary>
		/// Because NextDouble stays below 1, max itself is never returned, whereas Unity's float
		/// Range includes both ends.
		/// </summary>
		public static float Range(float min, float max) { return min + (max - min) * (float)rng.NextDouble(); }
	}
}
