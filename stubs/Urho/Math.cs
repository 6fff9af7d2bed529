// Stands in for UrhoSharp's math types (Urho namespace). They do their real arithmetic; Urho is
// left-handed, with +Y up and +Z forward, and Euler angles are in degrees.
using System;

namespace Urho
{
    public struct Vector2
    {
        public float X, Y;
        public Vector2(float x, float y) { X = x; Y = y; }
        public override string ToString() => $"({X}, {Y})";
    }

    public struct IntVector2
    {
        public int X, Y;
        public IntVector2(int x, int y) { X = x; Y = y; }
    }

    public struct Vector3
    {
        public float X, Y, Z;
        public Vector3(float x, float y, float z) { X = x; Y = y; Z = z; }
        public Vector3(Vector3 v) : this(v.X, v.Y, v.Z) { }

        public static Vector3 operator +(Vector3 a, Vector3 b) => new Vector3(a.X + b.X, a.Y + b.Y, a.Z + b.Z);
        public static Vector3 operator -(Vector3 a, Vector3 b) => new Vector3(a.X - b.X, a.Y - b.Y, a.Z - b.Z);
        public static Vector3 operator *(Vector3 a, float f) => new Vector3(a.X * f, a.Y * f, a.Z * f);

        public static float Dot(Vector3 a, Vector3 b) => a.X * b.X + a.Y * b.Y + a.Z * b.Z;
        public static Vector3 Cross(Vector3 a, Vector3 b) => new Vector3(a.Y * b.Z - a.Z * b.Y, a.Z * b.X - a.X * b.Z, a.X * b.Y - a.Y * b.X);

        /// <summary>A zero vector gives NaN components, as a plain division does.</summary>
        public static Vector3 Normalize(Vector3 v) { v.Normalize(); return v; }
        public void Normalize()
        {
            float length = MathF.Sqrt(X * X + Y * Y + Z * Z);
            X /= length; Y /= length; Z /= length;
        }

        public override string ToString() => $"({X}, {Y}, {Z})";
    }

    public struct Quaternion
    {
        public float W, X, Y, Z;
        public static readonly Quaternion Identity = new Quaternion { W = 1 };

        /// <summary>Rotation about Z (roll), then X (pitch), then Y (yaw).</summary>
        public Quaternion(float pitch, float yaw, float roll)
        {
            float h = MathF.PI / 360f;
            float sx = MathF.Sin(pitch * h), cx = MathF.Cos(pitch * h);
            float sy = MathF.Sin(yaw * h), cy = MathF.Cos(yaw * h);
            float sz = MathF.Sin(roll * h), cz = MathF.Cos(roll * h);
            W = cy * cx * cz + sy * sx * sz;
            X = cy * sx * cz + sy * cx * sz;
            Y = sy * cx * cz - cy * sx * sz;
            Z = cy * cx * sz - sy * sx * cz;
        }

        public Quaternion Conjugate() => new Quaternion { W = W, X = -X, Y = -Y, Z = -Z };

        public static Quaternion operator *(Quaternion a, Quaternion b) => new Quaternion
        {
            W = a.W * b.W - a.X * b.X - a.Y * b.Y - a.Z * b.Z,
            X = a.W * b.X + a.X * b.W + a.Y * b.Z - a.Z * b.Y,
            Y = a.W * b.Y + a.Y * b.W + a.Z * b.X - a.X * b.Z,
            Z = a.W * b.Z + a.Z * b.W + a.X * b.Y - a.Y * b.X,
        };

        public static Vector3 operator *(Quaternion q, Vector3 v)
        {
            var u = new Vector3(q.X, q.Y, q.Z);
            var t = Vector3.Cross(u, v) * 2f;
            return v + t * q.W + Vector3.Cross(u, t);
        }
    }

    public struct BoundingBox
    {
        public Vector3 Min, Max;
        public BoundingBox(Vector3 min, Vector3 max) { Min = min; Max = max; }
        public BoundingBox(float min, float max) : this(new Vector3(min, min, min), new Vector3(max, max, max)) { }

        public void Merge(Vector3 p)
        {
            Min = new Vector3(MathF.Min(Min.X, p.X), MathF.Min(Min.Y, p.Y), MathF.Min(Min.Z, p.Z));
            Max = new Vector3(MathF.Max(Max.X, p.X), MathF.Max(Max.Y, p.Y), MathF.Max(Max.Z, p.Z));
        }
    }

    public struct Ray
    {
        public Vector3 Origin, Direction;
        public Ray(Vector3 origin, Vector3 direction) { Origin = origin; Direction = Vector3.Normalize(direction); }
    }

    public struct Color
    {
        public float R, G, B, A;
        public Color(float r, float g, float b, float a = 1f) { R = r; G = g; B = b; A = a; }
        public static readonly Color Black = new Color(0, 0, 0);
        public static readonly Color White = new Color(1, 1, 1);
        public static readonly Color Transparent = new Color(0, 0, 0, 0);
    }

    /// <summary>
    /// Urho's Intersection also has Intersects between these two values. So Inside is 2 in Urho and
    /// 1 here.
    /// </summary>
    public enum Intersection { Outside, Inside }

    /// <summary>Culling is the renderer's work: every box counts as in view.</summary>
    public class Frustum
    {
        public Intersection IsInside(BoundingBox box) => Intersection.Inside;
    }
}
