// Stand-in for the Unity engine's math types: vectors, quaternion, matrix, rect, bounds, colour,
// Mathf and Random, with the members the game's scripts and the other stand-ins call.
using N = System.Numerics;

namespace UnityEngine
{
	public struct Vector2
	{
		public float x, y;

		public Vector2(float x, float y) { this.x = x; this.y = y; }

		public static Vector2 zero { get { return new Vector2(0f, 0f); } }

		public static Vector2 operator +(Vector2 a, Vector2 b) { return new Vector2(a.x + b.x, a.y + b.y); }

		public static Vector2 operator -(Vector2 a, Vector2 b) { return new Vector2(a.x - b.x, a.y - b.y); }

		public static Vector2 operator *(Vector2 a, float d) { return new Vector2(a.x * d, a.y * d); }

		public static implicit operator Vector3(Vector2 v) { return new Vector3(v.x, v.y, 0f); }

		public static implicit operator Vector2(Vector3 v) { return new Vector2(v.x, v.y); }

		public static Vector2 Lerp(Vector2 a, Vector2 b, float t) { t = Mathf.Clamp01(t); return a + (b - a) * t; }

		public override string ToString() { return string.Format("({0:0.0}, {1:0.0})", x, y); }
	}

	public struct Vector3
	{
		public float x, y, z;

		public Vector3(float x, float y, float z) { this.x = x; this.y = y; this.z = z; }

		public static Vector3 zero { get { return new Vector3(0f, 0f, 0f); } }

		public static Vector3 one { get { return new Vector3(1f, 1f, 1f); } }

		public static Vector3 operator +(Vector3 a, Vector3 b) { return new Vector3(a.x + b.x, a.y + b.y, a.z + b.z); }

		public static Vector3 operator -(Vector3 a, Vector3 b) { return new Vector3(a.x - b.x, a.y - b.y, a.z - b.z); }

		public static Vector3 operator *(Vector3 a, float d) { return new Vector3(a.x * d, a.y * d, a.z * d); }

		public static Vector3 Lerp(Vector3 a, Vector3 b, float t) { t = Mathf.Clamp01(t); return a + (b - a) * t; }

		internal N.Vector3 n { get { return new N.Vector3(x, y, z); } }

		public override string ToString() { return string.Format("({0:0.0}, {1:0.0}, {2:0.0})", x, y, z); }
	}

	public struct Vector4
	{
		public float x, y, z, w;

		public Vector4(float x, float y, float z, float w) { this.x = x; this.y = y; this.z = z; this.w = w; }
	}

	public struct Quaternion
	{
		public float x, y, z, w;

		public static Quaternion identity { get { return new Quaternion { w = 1f }; } }

		// Unity's order: z, then x, then y, in degrees.
		public static Quaternion Euler(float x, float y, float z)
		{
			N.Quaternion q = N.Quaternion.CreateFromYawPitchRoll(y * Mathf.Deg2Rad, x * Mathf.Deg2Rad, z * Mathf.Deg2Rad);
			return new Quaternion { x = q.X, y = q.Y, z = q.Z, w = q.W };
		}

		internal N.Quaternion n { get { return new N.Quaternion(x, y, z, w); } }
	}

	// Unity's column-vector convention over System.Numerics' row-vector matrices.
	public struct Matrix4x4
	{
		private N.Matrix4x4 _m;

		public static Matrix4x4 identity { get { return new Matrix4x4 { _m = N.Matrix4x4.Identity }; } }

		public static Matrix4x4 TRS(Vector3 pos, Quaternion q, Vector3 s)
		{
			return new Matrix4x4 { _m = N.Matrix4x4.CreateScale(s.n) * N.Matrix4x4.CreateFromQuaternion(q.n) * N.Matrix4x4.CreateTranslation(pos.n) };
		}

		public static Matrix4x4 operator *(Matrix4x4 a, Matrix4x4 b) { return new Matrix4x4 { _m = b._m * a._m }; }

		public Matrix4x4 inverse
		{
			get
			{
				N.Matrix4x4 inverted;
				N.Matrix4x4.Invert(_m, out inverted);
				return new Matrix4x4 { _m = inverted };
			}
		}

		public Vector3 MultiplyPoint3x4(Vector3 point)
		{
			N.Vector3 v = N.Vector3.Transform(point.n, _m);
			return new Vector3(v.X, v.Y, v.Z);
		}
	}

	public struct Rect
	{
		public float x, y, width, height;

		public Rect(Vector2 position, Vector2 size) { x = position.x; y = position.y; width = size.x; height = size.y; }

		public bool Overlaps(Rect other)
		{
			return other.x + other.width > x && other.x < x + width && other.y + other.height > y && other.y < y + height;
		}
	}

	public struct Bounds
	{
		public Vector3 min, max;

		/// <summary>
		/// This constructor takes the two corners, while Unity's takes a centre and a size. For
		/// example, new Bounds((0,0,0), (4,2,0)) spans 0 to 4 on x here, but it would span -2 to 2
		/// in Unity.
		/// </summary>
		public Bounds(Vector3 min, Vector3 max) { this.min = min; this.max = max; }
	}

	public struct Color
	{
		public float r, g, b, a;

		public Color(float r, float g, float b, float a) { this.r = r; this.g = g; this.b = b; this.a = a; }

		public static Color white { get { return new Color(1f, 1f, 1f, 1f); } }

		public override string ToString() { return string.Format("RGBA({0:0.00}, {1:0.00}, {2:0.00}, {3:0.00})", r, g, b, a); }
	}

	public static class Mathf
	{
		public const float Deg2Rad = (float)System.Math.PI / 180f;

		public static int CeilToInt(float f) { return (int)System.Math.Ceiling(f); }

		public static int FloorToInt(float f) { return (int)System.Math.Floor(f); }

		public static float Clamp01(float f) { return f < 0f ? 0f : (f > 1f ? 1f : f); }
	}

	public static class Random
	{
		private static readonly System.Random _random = new System.Random();

		public static int Range(int min, int max) { return _random.Next(min, max); }
	}
}
