// Stand-in for NGUI's UISlider: keeps its value, clamped to 0..1; draws nothing.
using UnityEngine;

public class UISlider : MonoBehaviour
{
    [SerializeField]
    float mValue = 1f;

    public float value
    {
        get { return mValue; }
        set { mValue = Mathf.Clamp01(value); }
    }
}
