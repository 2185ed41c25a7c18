using UnityEngine;

public static class MathExtensions
{
    /// <summary>
    /// The point of the segment from a to b nearest to point. t tells where it lies: 0 at a, 1 at
    /// b. A segment of zero length gives a and t = 0.
    /// </summary>
    public static Vector3 GetNearestPointToLine(Vector3 a, Vector3 b, Vector3 point, out float t)
    {
        Vector3 ab = b - a;
        float lengthSquared = Vector3.Dot(ab, ab);
        t = lengthSquared > 0f ? Mathf.Clamp01(Vector3.Dot(point - a, ab) / lengthSquared) : 0f;
        return a + ab * t;
    }
}
