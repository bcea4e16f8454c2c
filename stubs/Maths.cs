// Stand-in for the game engine's maths types, written from src/'s callers and
// ../shared/engine-standin.md; it is not the engine's code. System.Numerics does the rotations.
using System;
using N = System.Numerics;

namespace UnityEngine
{
    public struct Vector3
    {
        public float x, y, z;
        public Vector3(float x, float y, float z) { this.x = x; this.y = y; this.z = z; }

        public float magnitude => MathF.Sqrt(x * x + y * y + z * z);
        public Vector3 normalized => magnitude > 1e-5f ? this / magnitude : new Vector3();

        public static Vector3 operator +(Vector3 a, Vector3 b) => new Vector3(a.x + b.x, a.y + b.y, a.z + b.z);
        public static Vector3 operator -(Vector3 a, Vector3 b) => new Vector3(a.x - b.x, a.y - b.y, a.z - b.z);
        public static Vector3 operator -(Vector3 a) => new Vector3(-a.x, -a.y, -a.z);
        public static Vector3 operator *(Vector3 a, float d) => new Vector3(a.x * d, a.y * d, a.z * d);
        public static Vector3 operator *(float d, Vector3 a) => a * d;
        public static Vector3 operator /(Vector3 a, float d) => new Vector3(a.x / d, a.y / d, a.z / d);
        public static implicit operator Vector2(Vector3 v) => new Vector2(v.x, v.y);

        public static float Dot(Vector3 a, Vector3 b) => a.x * b.x + a.y * b.y + a.z * b.z;
        public static Vector3 ClampMagnitude(Vector3 v, float max) => v.magnitude > max ? v.normalized * max : v;
        internal static Vector3 Scale(Vector3 a, Vector3 b) => new Vector3(a.x * b.x, a.y * b.y, a.z * b.z);

        // Turns the direction and blends the length; t is clamped to 0..1.
        public static Vector3 Slerp(Vector3 a, Vector3 b, float t)
        {
            t = Mathf.Clamp(t, 0, 1);
            float lengthA = a.magnitude, lengthB = b.magnitude;
            float angle = MathF.Acos(Mathf.Clamp(Dot(a.normalized, b.normalized), -1, 1));
            if (lengthA < 1e-5f || lengthB < 1e-5f || MathF.Sin(angle) < 1e-4f)
                return a + (b - a) * t;
            var direction = (MathF.Sin((1 - t) * angle) * a.normalized + MathF.Sin(t * angle) * b.normalized) / MathF.Sin(angle);
            return direction * (lengthA + (lengthB - lengthA) * t);
        }

        internal N.Vector3 Numerics => new N.Vector3(x, y, z);
        public override string ToString() => FormattableString.Invariant($"({x:F2}, {y:F2}, {z:F2})");
    }

    public struct Vector2
    {
        public float x, y;
        public Vector2(float x, float y) { this.x = x; this.y = y; }
    }

    public struct Quaternion
    {
        const float Degrees = MathF.PI / 180;
        public float x, y, z, w;
        Quaternion(N.Quaternion q) { x = q.X; y = q.Y; z = q.Z; w = q.W; }
        N.Quaternion Numerics => new N.Quaternion(x, y, z, w);

        internal static readonly Quaternion identity = new Quaternion(N.Quaternion.Identity);

        // Degrees, applied z, then x, then y.
        public static Quaternion Euler(float x, float y, float z) =>
            new Quaternion(N.Quaternion.CreateFromYawPitchRoll(y * Degrees, x * Degrees, z * Degrees));
        public static Quaternion operator *(Quaternion a, Quaternion b) => new Quaternion(a.Numerics * b.Numerics);
        public static Vector3 operator *(Quaternion q, Vector3 v)
        {
            var r = N.Vector3.Transform(v.Numerics, q.Numerics);
            return new Vector3(r.X, r.Y, r.Z);
        }
        internal static Quaternion Inverse(Quaternion q) => new Quaternion(N.Quaternion.Inverse(q.Numerics));

        // The angles Euler takes, each read back in 0..360.
        internal Vector3 eulerAngles
        {
            get
            {
                Vector3 right = this * new Vector3(1, 0, 0), up = this * new Vector3(0, 1, 0), forward = this * new Vector3(0, 0, 1);
                float sinX = Mathf.Clamp(-forward.y, -1, 1);
                bool straightUp = MathF.Abs(sinX) > 0.9999f;
                float ax = MathF.Asin(sinX);
                float ay = straightUp ? MathF.Atan2(-right.z, right.x) : MathF.Atan2(forward.x, forward.z);
                float az = straightUp ? 0 : MathF.Atan2(right.y, up.y);
                return new Vector3(Wrap(ax), Wrap(ay), Wrap(az));
            }
        }
        static float Wrap(float radians) => (radians / Degrees % 360 + 360) % 360;
    }

    public static class Mathf
    {
        public const float PI = MathF.PI;
        public static float Clamp(float value, float min, float max) => value < min ? min : value > max ? max : value;
        public static float Acos(float f) => MathF.Acos(f);
        public static float Sin(float f) => MathF.Sin(f);
    }

    public static class Random
    {
        /// <summary>
        /// The seed is fixed, and Host.Start sets it back to 0, so each run repeats the same
        /// numbers. The engine instead seeds randomly at startup.
        /// </summary>
        internal static System.Random numbers = new System.Random(0);
        public static float Range(float min, float max) => min + (float)numbers.NextDouble() * (max - min);
        public static int Range(int min, int max) => max > min ? numbers.Next(min, max) : min;
    }

    public struct Color
    {
        public float r, g, b, a;
        public Color(float r, float g, float b, float a) { this.r = r; this.g = g; this.b = b; this.a = a; }
        public static Color yellow => new Color(1, 0.92f, 0.016f, 1);
        public static Color red => new Color(1, 0, 0, 1);
        public static Color black => new Color(0, 0, 0, 1);
    }

    public struct Rect
    {
        public float x, y, width, height;
        public Rect(float x, float y, float width, float height) { this.x = x; this.y = y; this.width = width; this.height = height; }
    }
}
