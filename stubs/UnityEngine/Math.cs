// Stand-in for the Unity engine's math types (not the engine): Vector2/3, Quaternion, Color, Rect,
// Bounds, Mathf and Random, with only the members the scripts use plus what the stand-in engine needs.
using System;
using System.Globalization;

namespace UnityEngine {

public struct Vector2 {
	public float x, y;
	public Vector2(float x, float y) { this.x = x; this.y = y; }
	public override string ToString() {
		return string.Format(CultureInfo.InvariantCulture, "({0:F1}, {1:F1})", x, y);
	}
}

public struct Vector3 {
	public float x, y, z;
	public Vector3(float x, float y, float z) { this.x = x; this.y = y; this.z = z; }

	public static Vector3 zero { get { return new Vector3(0, 0, 0); } }
	public static Vector3 one { get { return new Vector3(1, 1, 1); } }
	public static Vector3 up { get { return new Vector3(0, 1, 0); } }
	public static Vector3 down { get { return new Vector3(0, -1, 0); } }
	public static Vector3 left { get { return new Vector3(-1, 0, 0); } }
	public static Vector3 right { get { return new Vector3(1, 0, 0); } }
	public static Vector3 forward { get { return new Vector3(0, 0, 1); } }
	public static Vector3 back { get { return new Vector3(0, 0, -1); } }

	public static Vector3 operator *(Vector3 a, float d) { return new Vector3(a.x * d, a.y * d, a.z * d); }
	public static Vector3 operator -(Vector3 a) { return new Vector3(-a.x, -a.y, -a.z); }
	public static Vector3 operator +(Vector3 a, Vector3 b) { return new Vector3(a.x + b.x, a.y + b.y, a.z + b.z); }
	public static Vector3 operator -(Vector3 a, Vector3 b) { return new Vector3(a.x - b.x, a.y - b.y, a.z - b.z); }

	internal static Vector3 Scale(Vector3 a, Vector3 b) { return new Vector3(a.x * b.x, a.y * b.y, a.z * b.z); }
	// Component-wise a / b; a zero divisor leaves that component as it is.
	internal static Vector3 Div(Vector3 a, Vector3 b) {
		return new Vector3(b.x == 0 ? a.x : a.x / b.x, b.y == 0 ? a.y : a.y / b.y, b.z == 0 ? a.z : a.z / b.z);
	}
	internal static Vector3 Lerp(Vector3 a, Vector3 b, float t) { return a + (b - a) * t; }

	public override string ToString() {
		return string.Format(CultureInfo.InvariantCulture, "({0:F1}, {1:F1}, {2:F1})", x, y, z);
	}
}

public struct Quaternion {
	internal float x, y, z, w;
	public Quaternion(float x, float y, float z, float w) { this.x = x; this.y = y; this.z = z; this.w = w; }
	public static Quaternion identity { get { return new Quaternion(0, 0, 0, 1); } }

	const float Deg = 180f / MathF.PI, Rad = MathF.PI / 180f;

	internal static Quaternion Mul(Quaternion a, Quaternion b) {
		return new Quaternion(a.w * b.x + a.x * b.w + a.y * b.z - a.z * b.y,
			a.w * b.y + a.y * b.w + a.z * b.x - a.x * b.z,
			a.w * b.z + a.z * b.w + a.x * b.y - a.y * b.x,
			a.w * b.w - a.x * b.x - a.y * b.y - a.z * b.z);
	}
	internal static Vector3 Rotate(Quaternion q, Vector3 v) {
		float x2 = q.x * 2, y2 = q.y * 2, z2 = q.z * 2;
		float xx = q.x * x2, yy = q.y * y2, zz = q.z * z2, xy = q.x * y2, xz = q.x * z2, yz = q.y * z2;
		float wx = q.w * x2, wy = q.w * y2, wz = q.w * z2;
		return new Vector3((1 - (yy + zz)) * v.x + (xy - wz) * v.y + (xz + wy) * v.z,
			(xy + wz) * v.x + (1 - (xx + zz)) * v.y + (yz - wx) * v.z,
			(xz - wy) * v.x + (yz + wx) * v.y + (1 - (xx + yy)) * v.z);
	}
	internal static Quaternion Inverse(Quaternion q) { return new Quaternion(-q.x, -q.y, -q.z, q.w); }
	internal static Quaternion Normalize(Quaternion q) {
		float n = MathF.Sqrt(q.x * q.x + q.y * q.y + q.z * q.z + q.w * q.w);
		return n < 1e-6f ? identity : new Quaternion(q.x / n, q.y / n, q.z / n, q.w / n);
	}
	internal static Quaternion AngleAxis(float degrees, Vector3 axis) {
		float n = MathF.Sqrt(axis.x * axis.x + axis.y * axis.y + axis.z * axis.z);
		if (n < 1e-6f) return identity;
		float h = degrees * Rad * 0.5f, s = MathF.Sin(h) / n;
		return new Quaternion(axis.x * s, axis.y * s, axis.z * s, MathF.Cos(h));
	}
	// Unity's order: z first, then x, then y (q = Y * X * Z).
	internal static Quaternion Euler(Vector3 e) {
		return Mul(Mul(AngleAxis(e.y, Vector3.up), AngleAxis(e.x, Vector3.right)), AngleAxis(e.z, Vector3.forward));
	}
	internal Vector3 eulerAngles {
		get {
			float sx = Math.Clamp(2 * (w * x - y * z), -1f, 1f), ex, ey, ez;
			ex = MathF.Asin(sx);
			if (MathF.Abs(sx) < 0.99999f) {
				ey = MathF.Atan2(2 * (x * z + w * y), 1 - 2 * (x * x + y * y));
				ez = MathF.Atan2(2 * (x * y + w * z), 1 - 2 * (x * x + z * z));
			} else {
				ey = MathF.Atan2(-2 * (x * z - w * y), 1 - 2 * (y * y + z * z));
				ez = 0;
			}
			return new Vector3(Wrap(ex * Deg), Wrap(ey * Deg), Wrap(ez * Deg));
		}
	}
	static float Wrap(float a) { a %= 360f; if (a < 0) a += 360f; return a >= 360f ? 0 : a; }
}

public struct Color {
	public float r, g, b, a;
	public Color(float r, float g, float b, float a) { this.r = r; this.g = g; this.b = b; this.a = a; }
	public static Color red { get { return new Color(1, 0, 0, 1); } }
	public static Color white { get { return new Color(1, 1, 1, 1); } }
	internal static Color Lerp(Color p, Color q, float t) {
		return new Color(p.r + (q.r - p.r) * t, p.g + (q.g - p.g) * t, p.b + (q.b - p.b) * t, p.a + (q.a - p.a) * t);
	}
}

public struct Rect {
	internal float x, y, width, height;
	public Rect(float x, float y, float width, float height) { this.x = x; this.y = y; this.width = width; this.height = height; }
}

public struct Bounds {
	public Vector3 size { get; set; }
}

public static class Mathf {
	public static float Abs(float f) { return Math.Abs(f); }
	public static int Abs(int i) { return Math.Abs(i); }
	public static float Ceil(float f) { return MathF.Ceiling(f); }
	public static int CeilToInt(float f) { return (int)MathF.Ceiling(f); }
	public static float Max(float a, float b) { return a > b ? a : b; }
	public static float Min(float a, float b) { return a < b ? a : b; }
	public static float Round(float f) { return MathF.Round(f); }
}

public static class Random {
	/// <summary>
	/// The seed is fixed at 1 unless EngineHost.Seed replaces it, so every run repeats the same
	/// numbers. Unity seeds its generator differently on each start.
	/// </summary>
	internal static System.Random rng = new System.Random(1);
	// Both ends inclusive as in Unity.
	public static float Range(float min, float max) { return min + (float)rng.NextDouble() * (max - min); }
	// max exclusive; max <= min gives min.
	public static int Range(int min, int max) { return max <= min ? min : rng.Next(min, max); }
}
}
