using UnityEngine;

/// <summary>
/// Small helpers for floats, vectors and colours.
/// </summary>
public static class Aux
{
    public static bool Approximately(float a, float b, float epsilon)
    {
        return Mathf.Abs(a - b) <= epsilon;
    }

    /// <summary>
    /// A random point on the ground plane within radius of the origin.
    /// </summary>
    public static Vector3 RndXZCircle(float radius)
    {
        Vector2 point = Random.insideUnitCircle * radius;
        return new Vector3(point.x, 0, point.y);
    }

    public static Color SetAlpha(this Color color, float alpha)
    {
        color.a = alpha;
        return color;
    }

    public static Vector3 SetX(this Vector3 vector, float x)
    {
        vector.x = x;
        return vector;
    }

    public static Vector3 SetZ(this Vector3 vector, float z)
    {
        vector.z = z;
        return vector;
    }
}
