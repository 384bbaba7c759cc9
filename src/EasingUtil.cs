using UnityEngine;

/// <summary>
/// Easing curves from start to end; value is the progress, 0 at start and 1 at end.
/// </summary>
public static class EasingUtil
{
    /// <summary>
    /// Straight line; value is clamped to 0..1.
    /// </summary>
    public static float linear(float start, float end, float value)
    {
        return Mathf.Lerp(start, end, value);
    }

    /// <summary>
    /// Pulls back below start, speeds through the middle and overshoots end before settling.
    /// </summary>
    public static float easeInOutBack(float start, float end, float value)
    {
        float overshoot = 1.70158f * 1.525f;
        float change = end - start;

        value *= 2f;
        if (value < 1f)
        {
            return change / 2f * (value * value * ((overshoot + 1f) * value - overshoot)) + start;
        }

        value -= 2f;
        return change / 2f * (value * value * ((overshoot + 1f) * value + overshoot) + 2f) + start;
    }

    /// <summary>
    /// Overshoots end and swings around it with a shrinking swing, resting on end at 1; value is
    /// clamped to 0..1.
    /// </summary>
    public static float spring(float start, float end, float value)
    {
        value = Mathf.Clamp01(value);
        float rate = 1f - Mathf.Cos(value * Mathf.PI * 2.5f) * (1f - value) * (1f - value);
        return start + (end - start) * rate;
    }

    /// <summary>
    /// Fast start, slowing sharply toward end; exactly end at 1.
    /// </summary>
    public static float easeOutExpo(float start, float end, float value)
    {
        if (value >= 1f)
        {
            return end;
        }

        return (end - start) * (1f - Mathf.Pow(2f, -10f * value)) + start;
    }
}
