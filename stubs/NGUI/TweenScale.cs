// Stand-in for NGUI's TweenScale: tweens the local scale from `from` to `to`.
using UnityEngine;

public class TweenScale : UITweener
{
    public Vector3 from = Vector3.one;
    public Vector3 to = Vector3.one;

    public Vector3 value
    {
        get { return transform.localScale; }
        set { transform.localScale = value; }
    }

    protected override void Sample(float f)
    {
        value = Vector3.Lerp(from, to, f);
    }

    /// <summary>
    /// Starts (or restarts) the object's TweenScale, adding one if needed, from the current scale
    /// to scale.
    /// </summary>
    public static TweenScale Begin(GameObject go, float duration, Vector3 scale)
    {
        TweenScale tween = go.GetComponent<TweenScale>();
        if (tween == null)
        {
            tween = go.AddComponent<TweenScale>();
        }
        tween.from = tween.value;
        tween.to = scale;
        tween.duration = duration;
        tween.ResetToBeginning();
        tween.enabled = true;
        return tween;
    }
}
