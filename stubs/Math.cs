// Stand-in for the game engine's value types and static services (vectors, rotations, colours,
// maths, time, random numbers, input, the log, inspector attributes).
using System;
using Numerics = System.Numerics;

namespace UnityEngine
{
	public struct Vector2
	{
		public float x, y;
		public Vector2(float x, float y) { this.x = x; this.y = y; }
	}

	public struct Vector3
	{
		public float x, y, z;
		public Vector3(float x, float y, float z) { this.x = x; this.y = y; this.z = z; }

		public static Vector3 zero { get { return new Vector3(0, 0, 0); } }
		public static Vector3 one { get { return new Vector3(1, 1, 1); } }
		public static Vector3 forward { get { return new Vector3(0, 0, 1); } }
		public static Vector3 right { get { return new Vector3(1, 0, 0); } }

		public static Vector3 operator +(Vector3 a, Vector3 b) { return new Vector3(a.x + b.x, a.y + b.y, a.z + b.z); }
		public static Vector3 operator -(Vector3 a, Vector3 b) { return new Vector3(a.x - b.x, a.y - b.y, a.z - b.z); }
		public static Vector3 operator *(Vector3 a, float d) { return new Vector3(a.x * d, a.y * d, a.z * d); }
		public static Vector3 operator /(Vector3 a, float d) { return new Vector3(a.x / d, a.y / d, a.z / d); }

		public static float Distance(Vector3 a, Vector3 b)
		{
			Vector3 d = a - b;
			return (float)Math.Sqrt(d.x * d.x + d.y * d.y + d.z * d.z);
		}

		public override string ToString() { return string.Format("({0:F2}, {1:F2}, {2:F2})", x, y, z); }
	}

	/// <summary>Rotations compose as the engine's: Euler applies z, then x, then y.</summary>
	public struct Quaternion
	{
		Numerics.Quaternion q;
		Quaternion(Numerics.Quaternion q) { this.q = q; }

		public static Quaternion identity { get { return new Quaternion(Numerics.Quaternion.Identity); } }

		public static Quaternion Euler(float x, float y, float z)
		{
			const float rad = (float)Math.PI / 180f;
			return new Quaternion(Numerics.Quaternion.CreateFromYawPitchRoll(y * rad, x * rad, z * rad));
		}

		/// <summary>With the world's up; a zero direction gives no rotation.</summary>
		public static Quaternion LookRotation(Vector3 forward)
		{
			float flat = (float)Math.Sqrt(forward.x * forward.x + forward.z * forward.z);
			if (flat == 0f && forward.y == 0f)
				return identity;
			const float deg = 180f / (float)Math.PI;
			return Euler((float)Math.Atan2(-forward.y, flat) * deg, (float)Math.Atan2(forward.x, forward.z) * deg, 0f);
		}

		public static Quaternion Slerp(Quaternion a, Quaternion b, float t)
		{
			return new Quaternion(Numerics.Quaternion.Slerp(a.q, b.q, Mathf.Clamp(t, 0f, 1f)));
		}

		public static Quaternion Inverse(Quaternion r) { return new Quaternion(Numerics.Quaternion.Inverse(r.q)); }

		/// <summary>Degrees from 0 to 360, in the order that Euler takes them.</summary>
		public Vector3 eulerAngles
		{
			get
			{
				Vector3 f = this * Vector3.forward, r = this * Vector3.right, u = this * new Vector3(0, 1, 0);
				const float deg = 180f / (float)Math.PI;
				float x = (float)Math.Asin(Mathf.Clamp(-f.y, -1f, 1f)) * deg;
				return new Vector3(Wrap(x), Wrap((float)Math.Atan2(f.x, f.z) * deg), Wrap((float)Math.Atan2(r.y, u.y) * deg));
			}
		}

		static float Wrap(float degrees) { return (degrees % 360f + 360f) % 360f; }

		public static Quaternion operator *(Quaternion a, Quaternion b) { return new Quaternion(a.q * b.q); }

		public static Vector3 operator *(Quaternion r, Vector3 v)
		{
			Numerics.Vector3 p = Numerics.Vector3.Transform(new Numerics.Vector3(v.x, v.y, v.z), r.q);
			return new Vector3(p.X, p.Y, p.Z);
		}
	}

	public struct Color
	{
		public float r, g, b, a;
		public Color(float r, float g, float b, float a) { this.r = r; this.g = g; this.b = b; this.a = a; }
		public override string ToString() { return string.Format("RGBA({0:F2}, {1:F2}, {2:F2}, {3:F2})", r, g, b, a); }
	}

	public static class Mathf
	{
		public static float Abs(float f) { return Math.Abs(f); }
		public static float Clamp(float value, float min, float max) { return Math.Max(min, Math.Min(max, value)); }
		public static int Clamp(int value, int min, int max) { return Math.Max(min, Math.Min(max, value)); }
	}

	public static class Time
	{
		/// <summary>
		/// Fixed at 0.02 here. In Unity, deltaTime is the measured length of the last frame.
		/// </summary>
		public static float deltaTime { get { return 0.02f; } }
		public static float fixedDeltaTime { get { return deltaTime; } }
		public static int frameCount { get { return EngineLoop.frames; } }
	}

	public static class Random
	{
		static System.Random random = new System.Random();

		/// <summary>The maximum is exclusive.</summary>
		public static int Range(int min, int max) { return random.Next(min, max); }
		/// <summary>
		/// This never reaches max, and neither does value below reach 1. In Unity, both the float
		/// Range and value include the maximum.
		/// </summary>
		public static float Range(float min, float max) { return min + (float)random.NextDouble() * (max - min); }
		public static float value { get { return (float)random.NextDouble(); } }

		public static Vector3 onUnitSphere
		{
			get
			{
				float z = Range(-1f, 1f), angle = Range(0f, 2f * (float)Math.PI), flat = (float)Math.Sqrt(1 - z * z);
				return new Vector3(flat * (float)Math.Cos(angle), flat * (float)Math.Sin(angle), z);
			}
		}
	}

	public static class Input
	{
		/// <summary>True in the one frame that EngineLoop.Frame is told of a mouse release.</summary>
		public static bool GetMouseButtonUp(int button) { return button == 0 && EngineLoop.mouseUp; }
	}

	public static class Debug
	{
		/// <summary>The engine's log goes to standard error, apart from what the game shows.</summary>
		public static void Log(object message) { Console.Error.WriteLine(message); }
	}

	public class HeaderAttribute : Attribute { public HeaderAttribute(string header) { } }
	public class SpaceAttribute : Attribute { public SpaceAttribute(float height) { } }
	public class ContextMenu : Attribute { public ContextMenu(string itemName) { } }
}
