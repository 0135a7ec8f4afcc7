// Stand-in for the Unity engine's value types and static helpers (vectors, Quaternion, Mathf,
// Random, Color, Rect, Time, Screen, enums): only the members that src/ and the player call.
using System;

namespace UnityEngine
{
    public struct Vector2
    {
        public float x, y;

        public Vector2(float x, float y) { this.x = x; this.y = y; }

        public static Vector2 zero { get { return new Vector2(0, 0); } }

        public static Vector2 operator *(Vector2 v, float d) { return new Vector2(v.x * d, v.y * d); }

        public static implicit operator Vector3(Vector2 v) { return new Vector3(v.x, v.y, 0); }

        public static implicit operator Vector2(Vector3 v) { return new Vector2(v.x, v.y); }

        public override string ToString() { return string.Format("({0:0.00}, {1:0.00})", x, y); }
    }

    public struct Vector3
    {
        public float x, y, z;

        public Vector3(float x, float y, float z) { this.x = x; this.y = y; this.z = z; }

        public static Vector3 zero { get { return new Vector3(0, 0, 0); } }

        public static Vector3 operator +(Vector3 a, Vector3 b) { return new Vector3(a.x + b.x, a.y + b.y, a.z + b.z); }

        public static Vector3 operator -(Vector3 a, Vector3 b) { return new Vector3(a.x - b.x, a.y - b.y, a.z - b.z); }

        public override string ToString() { return string.Format("({0:0.00}, {1:0.00}, {2:0.00})", x, y, z); }
    }

    public struct Quaternion
    {
        public float x, y, z, w;

        public Quaternion(float x, float y, float z, float w) { this.x = x; this.y = y; this.z = z; this.w = w; }

        public static Quaternion identity { get { return new Quaternion(0, 0, 0, 1); } }

        /// <summary>Rotation by z, then x, then y degrees, as the engine composes Euler angles.</summary>
        public static Quaternion Euler(float x, float y, float z)
        {
            double hx = x * Math.PI / 360, hy = y * Math.PI / 360, hz = z * Math.PI / 360;
            double cx = Math.Cos(hx), sx = Math.Sin(hx), cy = Math.Cos(hy), sy = Math.Sin(hy), cz = Math.Cos(hz), sz = Math.Sin(hz);
            return new Quaternion((float)(cy * sx * cz + sy * cx * sz), (float)(sy * cx * cz - cy * sx * sz),
                (float)(cy * cx * sz - sy * sx * cz), (float)(cy * cx * cz + sy * sx * sz));
        }

        /// <summary>Turns from toward to by at most maxDegreesDelta degrees.</summary>
        public static Quaternion RotateTowards(Quaternion from, Quaternion to, float maxDegreesDelta)
        {
            double dot = from.x * to.x + from.y * to.y + from.z * to.z + from.w * to.w;
            double angle = Math.Acos(Math.Min(Math.Abs(dot), 1)) * 2;
            double t = angle == 0 ? 1 : Math.Min(1, Math.Max(0, maxDegreesDelta * Math.PI / 180 / angle));
            double sign = dot < 0 ? -1 : 1, half = angle / 2, sin = Math.Sin(half);
            double a = sin == 0 ? 1 - t : Math.Sin((1 - t) * half) / sin, b = (sin == 0 ? t : Math.Sin(t * half) / sin) * sign;
            return new Quaternion((float)(a * from.x + b * to.x), (float)(a * from.y + b * to.y), (float)(a * from.z + b * to.z), (float)(a * from.w + b * to.w));
        }
    }

    public static class Mathf
    {
        public static int RoundToInt(float f) { return (int)Math.Round(f); }

        public static float PingPong(float t, float length)
        {
            float m = t % (length * 2);
            return length - Math.Abs(m - length);
        }
    }

    public static class Random
    {
        static readonly System.Random random = new System.Random();

        /// <summary>Both ends included.</summary>
        public static float Range(float min, float max) { return min + (float)random.NextDouble() * (max - min); }

        /// <summary>The maximum is excluded.</summary>
        public static int Range(int min, int max) { return max <= min ? min : random.Next(min, max); }
    }

    public struct Color
    {
        public float r, g, b, a;

        public Color(float r, float g, float b, float a) { this.r = r; this.g = g; this.b = b; this.a = a; }
    }

    public struct Rect
    {
        public float x, y, width, height;

        public Rect(float x, float y, float width, float height) { this.x = x; this.y = y; this.width = width; this.height = height; }

        public Vector2 center { get { return new Vector2(x + width / 2, y + height / 2); } }

        public bool Contains(Vector2 point) { return point.x >= x && point.x < x + width && point.y >= y && point.y < y + height; }
    }

    public static class Time
    {
        public static float time { get { return (float)Engine.time; } }

        public static float deltaTime { get { return Engine.FrameTime; } }

        /// <summary>
        /// Same as deltaTime here; Unity smooths it over recent frames.
        /// </summary>
        public static float smoothDeltaTime { get { return Engine.FrameTime; } }
    }

    public static class Screen
    {
        /// <summary>
        /// A fixed 768 by 1024 screen; Unity reports the real window or device size.
        /// </summary>
        public static int width { get { return 768; } }

        public static int height { get { return 1024; } }
    }

    public enum TextAnchor { UpperLeft, UpperCenter }

    public enum TextAlignment { Left, Center }

    public enum TextureFormat { RGB24 }

    [AttributeUsage(AttributeTargets.Field)]
    public class HideInInspector : Attribute { }
}
