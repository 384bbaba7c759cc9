// Stand-in for NGUI's TweenRotation: tweens the local rotation between two sets of Euler angles,
// so a turn of more than 360 degrees spins fully.
using UnityEngine;

public class TweenRotation : UITweener
{
    public Vector3 from;
    public Vector3 to;

    protected override void Sample(float f)
    {
        transform.localRotation = Quaternion.Euler(Vector3.Lerp(from, to, f));
    }
}
