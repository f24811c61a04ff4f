// Stand-in for the Unity engine's math types: Vector2, Vector3, Quaternion, Color, Rect, Mathf, Random,
// AnimationCurve and Keyframe.
using System;

namespace UnityEngine
{
	public struct Vector2
	{
		public float x, y;
		public Vector2(float x, float y) { this.x = x; this.y = y; }
		public static Vector2 zero => new Vector2(0, 0);
	}

	public struct Vector3
	{
		public float x, y, z;
		public Vector3(float x, float y, float z) { this.x = x; this.y = y; this.z = z; }
		public static Vector3 zero => new Vector3(0, 0, 0);
		public static Vector3 one => new Vector3(1, 1, 1);
		public static Vector3 forward => new Vector3(0, 0, 1);
		public float sqrMagnitude => x * x + y * y + z * z;
		public float magnitude => (float)Math.Sqrt(sqrMagnitude);
		public static float Distance(Vector3 a, Vector3 b) => (a - b).magnitude;
		public static Vector3 Lerp(Vector3 a, Vector3 b, float t) => a + (b - a) * Mathf.Clamp01(t);
		public static Vector3 Scale(Vector3 a, Vector3 b) => new Vector3(a.x * b.x, a.y * b.y, a.z * b.z);
		public static Vector3 Cross(Vector3 a, Vector3 b) => new Vector3(a.y * b.z - a.z * b.y, a.z * b.x - a.x * b.z, a.x * b.y - a.y * b.x);
		public static Vector3 operator +(Vector3 a, Vector3 b) => new Vector3(a.x + b.x, a.y + b.y, a.z + b.z);
		public static Vector3 operator -(Vector3 a, Vector3 b) => new Vector3(a.x - b.x, a.y - b.y, a.z - b.z);
		public static Vector3 operator *(Vector3 a, float d) => new Vector3(a.x * d, a.y * d, a.z * d);
		public static Vector3 operator *(float d, Vector3 a) => a * d;
		public static bool operator ==(Vector3 a, Vector3 b) => (a - b).sqrMagnitude < 9.99999944E-11f;
		public static bool operator !=(Vector3 a, Vector3 b) => !(a == b);
	}

	public struct Quaternion
	{
		public float x, y, z, w;
		public Quaternion(float x, float y, float z, float w) { this.x = x; this.y = y; this.z = z; this.w = w; }
		public static Quaternion identity => new Quaternion(0, 0, 0, 1);
		static float Dot(Quaternion a, Quaternion b) => a.x * b.x + a.y * b.y + a.z * b.z + a.w * b.w;

		/// <summary>
		/// Degrees about z, then x, then y, as the engine applies them.
		/// </summary>
		public static Quaternion Euler(float x, float y, float z)
		{
			Func<float, float> s = a => (float)Math.Sin(a * Mathf.Deg2Rad / 2), c = a => (float)Math.Cos(a * Mathf.Deg2Rad / 2);
			return new Quaternion(0, s(y), 0, c(y)) * new Quaternion(s(x), 0, 0, c(x)) * new Quaternion(0, 0, s(z), c(z));
		}
		public static Quaternion Inverse(Quaternion q)
		{
			float n = Dot(q, q);
			return n > 0 ? new Quaternion(-q.x / n, -q.y / n, -q.z / n, q.w / n) : q;
		}

		/// <summary>
		/// Blends along the shorter way and normalizes; t is clamped to [0, 1].
		/// </summary>
		public static Quaternion Lerp(Quaternion a, Quaternion b, float t)
		{
			t = Mathf.Clamp01(t);
			float k = Dot(a, b) < 0 ? -t : t, u = 1 - t;
			var q = new Quaternion(a.x * u + b.x * k, a.y * u + b.y * k, a.z * u + b.z * k, a.w * u + b.w * k);
			float n = (float)Math.Sqrt(Dot(q, q));
			return n > 0 ? new Quaternion(q.x / n, q.y / n, q.z / n, q.w / n) : identity;
		}
		public static Quaternion operator *(Quaternion a, Quaternion b) => new Quaternion(a.w * b.x + a.x * b.w + a.y * b.z - a.z * b.y,
			a.w * b.y + a.y * b.w + a.z * b.x - a.x * b.z, a.w * b.z + a.z * b.w + a.x * b.y - a.y * b.x, a.w * b.w - a.x * b.x - a.y * b.y - a.z * b.z);
		public static Vector3 operator *(Quaternion q, Vector3 v)
		{
			var u = new Vector3(q.x, q.y, q.z);
			Vector3 t = 2 * Vector3.Cross(u, v);
			return v + q.w * t + Vector3.Cross(u, t);
		}
	}

	public struct Color
	{
		public float r, g, b, a;
		public Color(float r, float g, float b, float a) { this.r = r; this.g = g; this.b = b; this.a = a; }
		public Color(float r, float g, float b) : this(r, g, b, 1) { }
		public static Color white => new Color(1, 1, 1);
		public static Color red => new Color(1, 0, 0);
		public static Color blue => new Color(0, 0, 1);
		public static Color clear => new Color(0, 0, 0, 0);
	}

	/// <summary>
	/// Nothing is drawn, so nothing reads a rect's place or size.
	/// </summary>
	public struct Rect
	{
		/// <summary>
		/// All four arguments are dropped and Rect has no members, unlike Unity's Rect, which
		/// stores x, y, width and height as properties.
		/// </summary>
		public Rect(float x, float y, float width, float height) { }
	}

	public static class Mathf
	{
		public const float PI = (float)Math.PI, Deg2Rad = PI / 180f;
		public static int Abs(int v) => Math.Abs(v);
		public static float Sin(float f) => (float)Math.Sin(f);
		public static float Ceil(float f) => (float)Math.Ceiling(f);
		public static float Round(float f) => (float)Math.Round(f);
		public static int RoundToInt(float f) => (int)Math.Round(f);
		public static float Min(float a, float b) => a < b ? a : b;
		public static int Min(int a, int b) => a < b ? a : b;
		public static float Max(float a, float b) => a > b ? a : b;
		public static int Max(int a, int b) => a > b ? a : b;
		public static float Clamp(float v, float min, float max) => v < min ? min : v > max ? max : v;
		public static float Clamp01(float v) => Clamp(v, 0, 1);
	}

	public static class Random
	{
		static System.Random rng = new System.Random();
		/// <summary>
		/// NextDouble never returns 1, while Unity's Random.value can, because its range includes
		/// both 0 and 1.
		/// </summary>
		public static float value => (float)rng.NextDouble();

		/// <summary>
		/// max is excluded; an empty range gives min.
		/// </summary>
		public static int Range(int min, int max) => max > min ? rng.Next(min, max) : min;
	}

	public struct Keyframe
	{
		public float time, value, inTangent, outTangent;
		public Keyframe(float time, float value, float inTangent, float outTangent) { this.time = time; this.value = value; this.inTangent = inTangent; this.outTangent = outTangent; }
	}

	[Serializable]
	public class AnimationCurve
	{
		public Keyframe[] keys;
		/// <summary>
		/// The array is kept as given, neither copied nor sorted; Unity sorts keys by time, so here
		/// Evaluate gives the right value only when the keys are passed in ascending time.
		/// </summary>
		public AnimationCurve(params Keyframe[] keys) { this.keys = keys; }

		/// <summary>
		/// Hermite interpolation between the keys around time, with their tangents; clamped outside the keys.
		/// </summary>
		public float Evaluate(float time)
		{
			if (keys == null || keys.Length == 0)
			{
				return 0;
			}
			for (int i = 0; i < keys.Length; i++)
			{
				Keyframe b = keys[i];
				if (time <= b.time)
				{
					if (i == 0)
					{
						return b.value;
					}
					Keyframe a = keys[i - 1];
					float dt = b.time - a.time, s = dt > 0 ? (time - a.time) / dt : 1, s2 = s * s, s3 = s2 * s;
					return (2 * s3 - 3 * s2 + 1) * a.value + (s3 - 2 * s2 + s) * dt * a.outTangent + (3 * s2 - 2 * s3) * b.value + (s3 - s2) * dt * b.inTangent;
				}
			}
			return keys[keys.Length - 1].value;
		}
	}
}
