// Part of the engine's stand-in (stubs/UnityEngine): vectors, rotations, matrices, rects and colours,
// handing the work to System.Numerics where it does it. Not Unity itself.
using System;
using N = System.Numerics;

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

		public Vector3(float x, float y, float z) { this.x = x; this.y = y; this.z = z; }

		public static Vector3 zero { get { return new Vector3(0, 0, 0); } }

		public static Vector3 one { get { return new Vector3(1, 1, 1); } }

		public static Vector3 operator +(Vector3 a, Vector3 b) { return new Vector3(a.x + b.x, a.y + b.y, a.z + b.z); }

		public static Vector3 operator -(Vector3 a, Vector3 b) { return new Vector3(a.x - b.x, a.y - b.y, a.z - b.z); }

		public static Vector3 operator *(Vector3 a, float d) { return new Vector3(a.x * d, a.y * d, a.z * d); }

		public static Vector3 operator /(Vector3 a, float d) { return new Vector3(a.x / d, a.y / d, a.z / d); }

		public static Vector3 Scale(Vector3 a, Vector3 b) { return new Vector3(a.x * b.x, a.y * b.y, a.z * b.z); }

		public static Vector3 Lerp(Vector3 a, Vector3 b, float t)
		{
			t = Math.Clamp(t, 0, 1);
			return a + (b - a) * t;
		}

		internal N.Vector3 n { get { return new N.Vector3(x, y, z); } }

		internal static Vector3 From(N.Vector3 v) { return new Vector3(v.X, v.Y, v.Z); }
	}

	public struct Quaternion
	{
		public float x, y, z, w;

		public Quaternion(float x, float y, float z, float w) { this.x = x; this.y = y; this.z = z; this.w = w; }

		public static Quaternion identity { get { return new Quaternion(0, 0, 0, 1); } }

		internal N.Quaternion n { get { return new N.Quaternion(x, y, z, w); } }

		internal static Quaternion From(N.Quaternion q) { return new Quaternion(q.X, q.Y, q.Z, q.W); }

		public static Vector3 operator *(Quaternion q, Vector3 v) { return Vector3.From(N.Vector3.Transform(v.n, q.n)); }

		const float Radians = (float)(Math.PI / 180);

		// Degrees, applied as Unity does: z first, then x, then y.
		public Vector3 eulerAngles
		{
			get
			{
				Vector3 ex = this * new Vector3(1, 0, 0), ey = this * new Vector3(0, 1, 0), ez = this * new Vector3(0, 0, 1);
				float sinX = Math.Clamp(-ez.y, -1, 1);
				float ax = MathF.Asin(sinX), ay, az;
				if (Math.Abs(sinX) < 0.99999f)
				{
					ay = MathF.Atan2(ez.x, ez.z);
					az = MathF.Atan2(ex.y, ey.y);
				}
				else
				{
					ay = 0;
					az = MathF.Atan2(-ey.x, ex.x);
				}
				return new Vector3(Degrees(ax), Degrees(ay), Degrees(az));
			}
			set
			{
				N.Quaternion q = N.Quaternion.CreateFromAxisAngle(N.Vector3.UnitY, value.y * Radians)
					* N.Quaternion.CreateFromAxisAngle(N.Vector3.UnitX, value.x * Radians)
					* N.Quaternion.CreateFromAxisAngle(N.Vector3.UnitZ, value.z * Radians);
				this = From(q);
			}
		}

		static float Degrees(float radians)
		{
			// Rounds to four decimal places, which Unity does not, so 89.99999 reads back as 90.
			float d = (float)Math.Round(radians / Radians, 4);
			return d < 0 ? d + 360 : d;
		}
	}

	public struct Matrix4x4
	{
		// Row-vector form as System.Numerics keeps it; Unity's column-vector product A * B is B * A here.
		N.Matrix4x4 n;

		public static Matrix4x4 identity { get { return new Matrix4x4 { n = N.Matrix4x4.Identity }; } }

		public static Matrix4x4 TRS(Vector3 position, Quaternion rotation, Vector3 scale)
		{
			return new Matrix4x4 { n = N.Matrix4x4.CreateScale(scale.n) * N.Matrix4x4.CreateFromQuaternion(rotation.n) * N.Matrix4x4.CreateTranslation(position.n) };
		}

		public static Matrix4x4 operator *(Matrix4x4 a, Matrix4x4 b) { return new Matrix4x4 { n = b.n * a.n }; }

		public Vector3 MultiplyPoint3x4(Vector3 point) { return Vector3.From(N.Vector3.Transform(point.n, n)); }
	}

	public struct Rect
	{
		public float x, y, width, height;

		public Rect(float x, float y, float width, float height)
		{
			this.x = x;
			this.y = y;
			this.width = width;
			this.height = height;
		}

		public bool Contains(Vector3 point) { return point.x >= x && point.x < x + width && point.y >= y && point.y < y + height; }
	}

	public struct Color
	{
		// Only the alpha is kept: nothing reads the other channels.
		public float a;

		public Color(float r, float g, float b) { a = 1; }

		public static Color white { get { return new Color(1, 1, 1); } }

		public static Color black { get { return new Color(0, 0, 0); } }
	}

	public static class Mathf
	{
		public const float Infinity = float.PositiveInfinity;

		public static float SmoothStep(float from, float to, float t)
		{
			t = Math.Clamp(t, 0, 1);
			t = -2 * t * t * t + 3 * t * t;
			return to * t + from * (1 - t);
		}

		public static float Round(float f) { return MathF.Round(f); }

		public static float Floor(float f) { return MathF.Floor(f); }

		public static float Abs(float f) { return Math.Abs(f); }
	}
}
