// Stand-in for Unity's math types (not Unity's code): Vector3, Quaternion (Euler angles in Unity's
// Z, X, Y order), Color, Mathf and Random, with the members the game and the other stand-ins use.
using System;
using System.Globalization;

namespace UnityEngine
{
	public struct Vector3
	{
		public float x, y, z;
		public Vector3 (float x, float y, float z) { this.x = x; this.y = y; this.z = z; }
		public static Vector3 zero => new Vector3 ();
		public static Vector3 operator + (Vector3 a, Vector3 b) => new Vector3 (a.x + b.x, a.y + b.y, a.z + b.z);
		public static Vector3 operator - (Vector3 a, Vector3 b) => new Vector3 (a.x - b.x, a.y - b.y, a.z - b.z);
		public static Vector3 operator * (Vector3 a, float d) => new Vector3 (a.x * d, a.y * d, a.z * d);
		public static Vector3 operator * (float d, Vector3 a) => a * d;
		public float sqrMagnitude => x * x + y * y + z * z;
		public float magnitude => MathF.Sqrt (sqrMagnitude);
		public static float Distance (Vector3 a, Vector3 b) => (a - b).magnitude;
		public static float Dot (Vector3 a, Vector3 b) => a.x * b.x + a.y * b.y + a.z * b.z;
		public static Vector3 Cross (Vector3 a, Vector3 b) => new Vector3 (a.y * b.z - a.z * b.y, a.z * b.x - a.x * b.z, a.x * b.y - a.y * b.x);
		public static Vector3 Lerp (Vector3 a, Vector3 b, float t) => a + (b - a) * Math.Clamp (t, 0, 1);
		public static Vector3 MoveTowards (Vector3 current, Vector3 target, float maxDistanceDelta)
		{
			Vector3 d = target - current;
			float m = d.magnitude;
			return m <= maxDistanceDelta || m == 0 ? target : current + d * (maxDistanceDelta / m);
		}
		public override string ToString () => string.Format (CultureInfo.InvariantCulture, "({0:F1}, {1:F1}, {2:F1})", x, y, z);
	}

	public struct Quaternion
	{
		public float x, y, z, w;
		public Quaternion (float x, float y, float z, float w) { this.x = x; this.y = y; this.z = z; this.w = w; }
		public static Quaternion identity => new Quaternion (0, 0, 0, 1);
		public static Quaternion operator * (Quaternion a, Quaternion b) => new Quaternion (
			a.w * b.x + a.x * b.w + a.y * b.z - a.z * b.y,
			a.w * b.y - a.x * b.z + a.y * b.w + a.z * b.x,
			a.w * b.z + a.x * b.y - a.y * b.x + a.z * b.w,
			a.w * b.w - a.x * b.x - a.y * b.y - a.z * b.z);
		public static Vector3 operator * (Quaternion q, Vector3 v)
		{
			var u = new Vector3 (q.x, q.y, q.z);
			Vector3 t = 2 * Vector3.Cross (u, v);
			return v + q.w * t + Vector3.Cross (u, t);
		}
		public static Quaternion Inverse (Quaternion q) => new Quaternion (-q.x, -q.y, -q.z, q.w);
		public static Quaternion Euler (Vector3 e)
		{
			Quaternion Axis (float deg, int i)
			{
				float h = deg * MathF.PI / 360, s = MathF.Sin (h);
				return new Quaternion (i == 0 ? s : 0, i == 1 ? s : 0, i == 2 ? s : 0, MathF.Cos (h));
			}
			return Axis (e.y, 1) * Axis (e.x, 0) * Axis (e.z, 2);
		}
		public Vector3 eulerAngles {
			get {
				float Deg (float rad) => (rad * 180 / MathF.PI % 360 + 360) % 360;
				return new Vector3 (
					Deg (MathF.Asin (Math.Clamp (-2 * (y * z - w * x), -1, 1))),
					Deg (MathF.Atan2 (2 * (x * z + w * y), 1 - 2 * (x * x + y * y))),
					Deg (MathF.Atan2 (2 * (x * y + w * z), 1 - 2 * (x * x + z * z))));
			}
		}
	}

	public struct Color
	{
		public float r, g, b, a;
		public Color (float r, float g, float b, float a = 1) { this.r = r; this.g = g; this.b = b; this.a = a; }
		public static Color white => new Color (1, 1, 1);
		public override string ToString () => string.Format (CultureInfo.InvariantCulture, "RGBA({0:F2}, {1:F2}, {2:F2}, {3:F2})", r, g, b, a);
	}

	public static class Mathf
	{
		public static float Round (float f) => (float)Math.Round (f);
		public static float MoveTowards (float current, float target, float maxDelta) =>
			Math.Abs (target - current) <= maxDelta ? target : current + Math.Sign (target - current) * maxDelta;
	}

	public static class Random
	{
		static System.Random rng = new System.Random ();
		public static void InitState (int seed) => rng = new System.Random (seed);
		/// <summary>The upper bound is excluded.</summary>
		public static int Range (int min, int max) => max <= min ? min : rng.Next (min, max);
		/// <summary>Both bounds are included.</summary>
		public static float Range (float min, float max) => min + (max - min) * (float)(rng.Next (0x1000001) / (double)0x1000000);
	}
}
