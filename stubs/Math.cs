// Stand-in for the Unity engine's value types and maths (not to be had here): the members that
// the game's scripts and the rest of the stand-in call.
namespace UnityEngine
{
    public struct Vector3
    {
        public float x, y, z;

        public Vector3(float x, float y, float z) { this.x = x; this.y = y; this.z = z; }

        public float magnitude { get { return (float)System.Math.Sqrt(x * x + y * y + z * z); } }

        public override string ToString() { return string.Format("({0:F2}, {1:F2}, {2:F2})", x, y, z); }

        public static Vector3 Scale(Vector3 a, Vector3 b) { return new Vector3(a.x * b.x, a.y * b.y, a.z * b.z); }
        public static Vector3 operator +(Vector3 a, Vector3 b) { return new Vector3(a.x + b.x, a.y + b.y, a.z + b.z); }
        public static Vector3 operator -(Vector3 a, Vector3 b) { return new Vector3(a.x - b.x, a.y - b.y, a.z - b.z); }
        public static Vector3 operator *(Vector3 a, float d) { return new Vector3(a.x * d, a.y * d, a.z * d); }
    }

    public struct Rect
    {
        public float x, y, width, height;

        public Rect(float x, float y, float width, float height) { this.x = x; this.y = y; this.width = width; this.height = height; }

        public float xMax { get { return x + width; } }
    }

    public struct Color
    {
        public float r, g, b, a;

        public Color(float r, float g, float b) : this(r, g, b, 1) { }
        public Color(float r, float g, float b, float a) { this.r = r; this.g = g; this.b = b; this.a = a; }
    }

    // Translation and scale only, as the stand-in's Transform has no rotation.
    public struct Matrix4x4
    {
        public float m00, m11, m22, m03, m13, m23;

        /// <summary>
        /// Unlike Unity's MultiplyPoint, no division by the matrix's bottom row is made; with only
        /// scale and translation set, the two agree.
        /// </summary>
        public Vector3 MultiplyPoint(Vector3 point)
        {
            return new Vector3(m00 * point.x + m03, m11 * point.y + m13, m22 * point.z + m23);
        }
    }

    public static class Mathf
    {
        public static int Min(int a, int b) { return System.Math.Min(a, b); }
        public static float Min(float a, float b) { return System.Math.Min(a, b); }
        public static int Max(int a, int b) { return System.Math.Max(a, b); }
        public static float Abs(float f) { return System.Math.Abs(f); }
    }

    public static class Random
    {
        static System.Random generator = new System.Random();

        // The upper bound is excluded.
        public static int Range(int min, int max) { return generator.Next(min, max); }
    }
}
