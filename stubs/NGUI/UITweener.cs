// Stand-in for NGUI's UITweener: while enabled, moves a value from its start to its end over
// duration seconds (scaled time), once, then disables itself.
using UnityEngine;

public abstract class UITweener : MonoBehaviour
{
    public enum Method
    {
        Linear,
        EaseInOut,
    }

    public Method method = Method.Linear;
    public float duration = 1f;

    float factor;

    /// <summary>
    /// Rewinds to the start and shows the start value.
    /// </summary>
    public void ResetToBeginning()
    {
        factor = 0f;
        Sample(0f);
    }

    public void PlayForward()
    {
        enabled = true;
    }

    protected void Update()
    {
        factor = duration > 0f ? Mathf.Min(1f, factor + Time.deltaTime / duration) : 1f;
        float f = method == Method.EaseInOut ? factor * factor * (3f - 2f * factor) : factor;
        Sample(f);
        if (factor >= 1f)
        {
            enabled = false;
        }
    }

    /// <summary>
    /// Applies the value at f, 0 at the start and 1 at the end.
    /// </summary>
    protected abstract void Sample(float f);
}
