// Stand-in for the Unity engine (UnityEngine): the value types and maths that src/ and the start call.
using System;

namespace UnityEngine
{
    public struct Vector2
    {
        public float x, y;
        public Vector2(float x, float y) { this.x = x; this.y = y; }
    }

    /// <summary>
    /// Unlike Unity's vectors, these have only their fields and constructor: no operators, zero
    /// constant or magnitude.
    /// </summary>
    public struct Vector3
    {
        public float x, y, z;
        public Vector3(float x, float y, float z) { this.x = x; this.y = y; this.z = z; }
    }

    public struct Rect
    {
        public float x, y, width, height;
        public Rect(float x, float y, float width, float height) { this.x = x; this.y = y; this.width = width; this.height = height; }
    }

    public struct Color32
    {
        public byte r, g, b, a;
        public Color32(byte r, byte g, byte b, byte a) { this.r = r; this.g = g; this.b = b; this.a = a; }
    }

    /// <summary>
    /// Only Clamp of Unity's Mathf is provided here.
    /// </summary>
    public static class Mathf
    {
        public static float Clamp(float value, float min, float max) => value < min ? min : value > max ? max : value;
    }

    /// <summary>Unity's left-handed rotations: Euler turns z, then x, then y degrees.</summary>
    public struct Quaternion
    {
        public float x, y, z, w;
        public Quaternion(float x, float y, float z, float w) { this.x = x; this.y = y; this.z = z; this.w = w; }

        public static Quaternion identity => new Quaternion(0, 0, 0, 1);

        public static Quaternion operator *(Quaternion a, Quaternion b) => new Quaternion(
            a.w * b.x + a.x * b.w + a.y * b.z - a.z * b.y,
            a.w * b.y - a.x * b.z + a.y * b.w + a.z * b.x,
            a.w * b.z + a.x * b.y - a.y * b.x + a.z * b.w,
            a.w * b.w - a.x * b.x - a.y * b.y - a.z * b.z);

        public static Quaternion Inverse(Quaternion q) => new Quaternion(-q.x, -q.y, -q.z, q.w);

        public static Quaternion Euler(float x, float y, float z)
        {
            static Quaternion Eje(float grados, int eje)
            {
                double m = grados * Math.PI / 360;
                float s = (float)Math.Sin(m), c = (float)Math.Cos(m);
                return new Quaternion(eje == 0 ? s : 0, eje == 1 ? s : 0, eje == 2 ? s : 0, c);
            }
            return Eje(y, 1) * Eje(x, 0) * Eje(z, 2);
        }

        public static Quaternion Euler(Vector3 euler) => Euler(euler.x, euler.y, euler.z);

        /// <summary>Each angle in 0..360, as Unity reads them back.</summary>
        public Vector3 eulerAngles
        {
            get
            {
                static float Grados(double rad) => (float)((rad * 180 / Math.PI % 360 + 360) % 360);
                double m12 = 2 * (y * z - w * x), m02 = 2 * (x * z + w * y), m22 = 1 - 2 * (x * x + y * y);
                double m10 = 2 * (x * y + w * z), m11 = 1 - 2 * (x * x + z * z);
                return new Vector3(Grados(Math.Asin(Math.Clamp(-m12, -1, 1))), Grados(Math.Atan2(m02, m22)), Grados(Math.Atan2(m10, m11)));
            }
        }
    }
}
