// Stand-in for the Unity engine's math and physics types (Vector3, Quaternion, Color, Random, Ray,
// RaycastHit, Physics, BoxCollider): plain, only what the game calls.
using System;

namespace UnityEngine
{
    public struct Vector3
    {
        public float x, y, z;

        public Vector3(float x, float y, float z)
        {
            this.x = x;
            this.y = y;
            this.z = z;
        }

        public static Vector3 zero => new Vector3(0, 0, 0);
        public static Vector3 one => new Vector3(1, 1, 1);
        public static Vector3 down => new Vector3(0, -1, 0);
        public float magnitude => MathF.Sqrt(x * x + y * y + z * z);

        public static Vector3 operator +(Vector3 a, Vector3 b) => new Vector3(a.x + b.x, a.y + b.y, a.z + b.z);
        public static Vector3 operator -(Vector3 a, Vector3 b) => new Vector3(a.x - b.x, a.y - b.y, a.z - b.z);
        public static Vector3 operator *(Vector3 a, float d) => new Vector3(a.x * d, a.y * d, a.z * d);
        public static bool operator ==(Vector3 a, Vector3 b) => (a - b).magnitude < 1e-5f;
        public static bool operator !=(Vector3 a, Vector3 b) => !(a == b);
        public override bool Equals(object other) => other is Vector3 v && this == v;
        public override int GetHashCode() => (x, y, z).GetHashCode();
        public override string ToString() => $"({x:0.##}, {y:0.##}, {z:0.##})";

        public static Vector3 Lerp(Vector3 a, Vector3 b, float t) => LerpUnclamped(a, b, Math.Clamp(t, 0, 1));
        public static Vector3 LerpUnclamped(Vector3 a, Vector3 b, float t) => a + (b - a) * t;
    }

    public struct Quaternion
    {
        public float x, y, z, w;

        public Quaternion(float x, float y, float z, float w)
        {
            this.x = x;
            this.y = y;
            this.z = z;
            this.w = w;
        }

        public static Quaternion identity => new Quaternion(0, 0, 0, 1);

        public static Quaternion operator *(Quaternion a, Quaternion b) => new Quaternion(
            a.w * b.x + a.x * b.w + a.y * b.z - a.z * b.y,
            a.w * b.y - a.x * b.z + a.y * b.w + a.z * b.x,
            a.w * b.z + a.x * b.y - a.y * b.x + a.z * b.w,
            a.w * b.w - a.x * b.x - a.y * b.y - a.z * b.z);

        private static Quaternion AngleAxis(float degrees, float ax, float ay, float az)
        {
            float half = degrees * MathF.PI / 360f;
            return new Quaternion(ax * MathF.Sin(half), ay * MathF.Sin(half), az * MathF.Sin(half), MathF.Cos(half));
        }

        /// <summary>Turns about z, then x, then y, as the engine does.</summary>
        public static Quaternion Euler(float x, float y, float z) =>
            AngleAxis(y, 0, 1, 0) * AngleAxis(x, 1, 0, 0) * AngleAxis(z, 0, 0, 1);

        /// <summary>Looks along forward with the world's up as up.</summary>
        public static Quaternion LookRotation(Vector3 forward) =>
            Euler(-MathF.Asin(forward.y / forward.magnitude) * 180f / MathF.PI, MathF.Atan2(forward.x, forward.z) * 180f / MathF.PI, 0);

        public static Quaternion Slerp(Quaternion a, Quaternion b, float t)
        {
            t = Math.Clamp(t, 0, 1);
            float dot = a.x * b.x + a.y * b.y + a.z * b.z + a.w * b.w;
            if (dot < 0)
            {
                b = new Quaternion(-b.x, -b.y, -b.z, -b.w);
                dot = -dot;
            }
            float angle = MathF.Acos(Math.Min(dot, 1f));
            float sa = MathF.Sin(angle);
            float wa = sa < 1e-6f ? 1 - t : MathF.Sin((1 - t) * angle) / sa;
            float wb = sa < 1e-6f ? t : MathF.Sin(t * angle) / sa;
            return new Quaternion(a.x * wa + b.x * wb, a.y * wa + b.y * wb, a.z * wa + b.z * wb, a.w * wa + b.w * wb);
        }
    }

    public struct Color
    {
        public float r, g, b, a;

        public Color(float r, float g, float b, float a)
        {
            this.r = r;
            this.g = g;
            this.b = b;
            this.a = a;
        }

        public static Color white => new Color(1, 1, 1, 1);
    }

    public static class Random
    {
        private static readonly System.Random _random = new System.Random();

        /// <summary>
        /// NextDouble never returns 1, so value stays below 1, unlike Unity's Random.value, whose
        /// range includes 1.
        /// </summary>
        public static float value => (float)_random.NextDouble();

        /// <summary>The upper bound is excluded.</summary>
        public static int Range(int min, int max) => _random.Next(min, max);

        public static float Range(float min, float max) => min + (max - min) * value;
    }

    public struct Ray
    {
        public Vector3 origin, direction;

        /// <summary>
        /// Unlike Unity, whose Ray constructor normalizes the direction, this stub keeps it as
        /// given, so Raycast distances come out in multiples of the direction's length.
        /// </summary>
        public Ray(Vector3 origin, Vector3 direction)
        {
            this.origin = origin;
            this.direction = direction;
        }
    }

    public struct RaycastHit
    {
        public Transform transform;
        public float distance;
    }

    public class BoxCollider : Component
    {
        public Vector3 center;
        public Vector3 size = Vector3.one;
    }

    public static class Physics
    {
        /// <summary>Hits the nearest active box collider (axis-aligned) along the ray.</summary>
        public static bool Raycast(Ray ray, out RaycastHit hit)
        {
            hit = new RaycastHit { distance = float.MaxValue };
            foreach (var box in Object.FindObjectsOfType<BoxCollider>())
            {
                var c = box.transform.position + box.center;
                float near = 0, far = float.MaxValue;
                var axes = new[]
                {
                    (ray.origin.x, ray.direction.x, c.x, box.size.x),
                    (ray.origin.y, ray.direction.y, c.y, box.size.y),
                    (ray.origin.z, ray.direction.z, c.z, box.size.z),
                };
                foreach (var (o, d, mid, size) in axes)
                {
                    float lo = mid - size / 2, hi = mid + size / 2;
                    if (d == 0)
                    {
                        far = o < lo || o > hi ? -1 : far;
                        continue;
                    }
                    float t1 = (lo - o) / d, t2 = (hi - o) / d;
                    near = Math.Max(near, Math.Min(t1, t2));
                    far = Math.Min(far, Math.Max(t1, t2));
                }
                // A box that holds the ray's origin is hit at distance 0 here, unlike Unity, whose
                // Raycast does not detect colliders the ray starts inside.
                if (near <= far && near < hit.distance)
                {
                    hit = new RaycastHit { transform = box.transform, distance = near };
                }
            }
            return hit.transform != null;
        }
    }
}
