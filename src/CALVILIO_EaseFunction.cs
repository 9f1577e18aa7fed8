using UnityEngine;

/* Curves for the flying-icon animations */
public static class CALVILIO_EaseFunction
{
    /* Quadratic Bezier through p0 (t = 0) and p2 (t = 1), pulled towards p1 */
    public static Vector2 getBezierCurve(Vector2 p0, Vector2 p1, Vector2 p2, float t)
    {
        float u = 1f - t;
        return new Vector2(u * u * p0.x + 2f * u * t * p1.x + t * t * p2.x, u * u * p0.y + 2f * u * t * p1.y + t * t * p2.y);
    }
}
