// Stand-in for the Unity engine: vectors, rotations, colours and ray casts (y up, z forward).
using System;
using System.Linq;

namespace UnityEngine;

public struct Vector3
{
    public float x, y, z;

    public Vector3(float x, float y, float z) => (this.x, this.y, this.z) = (x, y, z);

    public static Vector3 up => new Vector3(0f, 1f, 0f);
    public static Vector3 forward => new Vector3(0f, 0f, 1f);
    public static Vector3 back => new Vector3(0f, 0f, -1f);
    public float magnitude => MathF.Sqrt(Dot(this, this));

    public static float Dot(Vector3 a, Vector3 b) => a.x * b.x + a.y * b.y + a.z * b.z;
    public static Vector3 operator +(Vector3 a, Vector3 b) => new Vector3(a.x + b.x, a.y + b.y, a.z + b.z);
    public static Vector3 operator -(Vector3 a, Vector3 b) => a + b * -1f;
    public static Vector3 operator *(Vector3 a, float d) => new Vector3(a.x * d, a.y * d, a.z * d);
    public override string ToString() => $"({x:F2}, {y:F2}, {z:F2})";
}

public struct Quaternion
{
    public float x, y, z, w;

    public Quaternion(float x, float y, float z, float w) => (this.x, this.y, this.z, this.w) = (x, y, z, w);

    public static Quaternion identity => new Quaternion(0f, 0f, 0f, 1f);

    public static Quaternion Inverse(Quaternion q) => new Quaternion(-q.x, -q.y, -q.z, q.w);

    public static Quaternion Euler(float x, float y, float z) => Turn(Vector3.up, y) * Turn(new Vector3(1f, 0f, 0f), x) * Turn(Vector3.forward, z);

    static Quaternion Turn(Vector3 axis, float degrees)
    {
        float half = degrees * MathF.PI / 360f;
        Vector3 v = axis * MathF.Sin(half);
        return new Quaternion(v.x, v.y, v.z, MathF.Cos(half));
    }

    public static Quaternion operator *(Quaternion a, Quaternion b) => new Quaternion(
        a.w * b.x + a.x * b.w + a.y * b.z - a.z * b.y,
        a.w * b.y - a.x * b.z + a.y * b.w + a.z * b.x,
        a.w * b.z + a.x * b.y - a.y * b.x + a.z * b.w,
        a.w * b.w - a.x * b.x - a.y * b.y - a.z * b.z);

    public static Vector3 operator *(Quaternion q, Vector3 v)
    {
        Quaternion turned = q * new Quaternion(v.x, v.y, v.z, 0f) * Inverse(q);
        return new Vector3(turned.x, turned.y, turned.z);
    }
}

public static class Mathf
{
    public const float Rad2Deg = 180f / MathF.PI;
}

public struct Color
{
    public float r, g, b, a;

    public Color(float r, float g, float b) => (this.r, this.g, this.b, a) = (r, g, b, 1f);

    public static Color red => new Color(1f, 0f, 0f);
    public static Color green => new Color(0f, 1f, 0f);
}

public struct Ray
{
    public Vector3 origin, direction;
}

public struct RaycastHit
{
    public Transform transform;
}

public static class Physics
{
    /// <summary>
    /// Unlike Unity, which tests colliders, this hits the active object with a Renderer that lies
    /// ahead of the origin within 1 unit of the ray, taking the one nearest along it.
    /// </summary>
    public static bool Raycast(Ray ray, out RaycastHit hit)
    {
        hit = default;
        float nearest = float.MaxValue;
        foreach (GameObject o in GameObject.FindGameObjectsWithTag(null).Where(o => o.GetComponent<Renderer>() != null))
        {
            Vector3 toCentre = o.transform.position - ray.origin;
            float along = Vector3.Dot(toCentre, ray.direction);
            float across = Vector3.Dot(toCentre, toCentre) - along * along;
            if (along > 0f && across <= 1f && along < nearest)
            {
                nearest = along;
                hit.transform = o.transform;
            }
        }
        return hit.transform != null;
    }
}
