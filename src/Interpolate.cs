using UnityEngine;

/// <summary>
/// Easing curves: each goes from start to start + distance as elapsed runs from 0 to duration.
/// </summary>
public static class Interpolate
{
    public static float EaseOutSine(float start, float distance, float elapsed, float duration)
    {
        return distance * Mathf.Sin(Progress(elapsed, duration) * (Mathf.PI / 2)) + start;
    }

    public static float EaseInSine(float start, float distance, float elapsed, float duration)
    {
        return -distance * Mathf.Cos(Progress(elapsed, duration) * (Mathf.PI / 2)) + distance + start;
    }

    public static float EaseOutQuad(float start, float distance, float elapsed, float duration)
    {
        float t = Progress(elapsed, duration);
        return -distance * t * (t - 2) + start;
    }

    private static float Progress(float elapsed, float duration)
    {
        return duration > 0 ? Mathf.Clamp01(elapsed / duration) : 1;
    }
}
