// Stand-in for Unity, not Unity: vectors, rotations and the maths helpers that the scripts of src/ call.
using System;
using System.Globalization;
using N = System.Numerics;

namespace UnityEngine
{
    public struct Vector3
    {
        public float x, y, z;

        public Vector3(float x, float y) : this(x, y, 0) { }
        public Vector3(float x, float y, float z)
        {
            this.x = x;
            this.y = y;
            this.z = z;
        }

        internal N.Vector3 Numerics => new N.Vector3(x, y, z);
        internal static Vector3 From(N.Vector3 v) => new Vector3(v.X, v.Y, v.Z);

        public static Vector3 operator +(Vector3 a, Vector3 b) => From(a.Numerics + b.Numerics);
        public static Vector3 operator -(Vector3 a, Vector3 b) => From(a.Numerics - b.Numerics);
        public static Vector3 operator *(Vector3 a, float d) => From(a.Numerics * d);

        public float magnitude => Numerics.Length();

        public void Normalize() => this = magnitude > 1e-5f ? From(Numerics / magnitude) : default;

        public static Vector3 MoveTowards(Vector3 current, Vector3 target, float maxDistanceDelta)
        {
            Vector3 way = target - current;
            float distance = way.magnitude;
            return distance <= maxDistanceDelta ? target : current + way * (maxDistanceDelta / distance);
        }

        public override string ToString() => string.Format(CultureInfo.InvariantCulture, "({0:F2}, {1:F2}, {2:F2})", x, y, z);
    }

    public struct Quaternion
    {
        N.Quaternion value;

        Quaternion(N.Quaternion value) { this.value = value; }

        public static Quaternion identity => new Quaternion(N.Quaternion.Identity);

        // Degrees, turned about Z, then X, then Y.
        public static Quaternion Euler(float x, float y, float z) =>
            new Quaternion(N.Quaternion.CreateFromYawPitchRoll(y / Mathf.Rad2Deg, x / Mathf.Rad2Deg, z / Mathf.Rad2Deg));

        public static Quaternion Inverse(Quaternion q) => new Quaternion(N.Quaternion.Inverse(q.value));

        public static Quaternion RotateTowards(Quaternion from, Quaternion to, float maxDegreesDelta)
        {
            float dot = MathF.Min(MathF.Abs(N.Quaternion.Dot(from.value, to.value)), 1f);
            float angle = 2f * MathF.Acos(dot) * Mathf.Rad2Deg;
            return angle <= maxDegreesDelta ? to : new Quaternion(N.Quaternion.Slerp(from.value, to.value, maxDegreesDelta / angle));
        }

        public static Quaternion operator *(Quaternion a, Quaternion b) => new Quaternion(a.value * b.value);
        public static Vector3 operator *(Quaternion q, Vector3 v) => Vector3.From(N.Vector3.Transform(v.Numerics, q.value));
    }

    public static class Mathf
    {
        public const float Rad2Deg = 57.29578f;
        public static float Abs(float f) => MathF.Abs(f);
        public static float Atan2(float y, float x) => MathF.Atan2(y, x);
        public static float Clamp(float value, float min, float max) => value < min ? min : value > max ? max : value;
    }

    public static class Random
    {
        static readonly System.Random numbers = new System.Random();

        // max is excluded.
        public static int Range(int min, int max) => numbers.Next(min, max);
    }
}
