// Stand-in for NGUI's UISprite: keeps the sprite's name and fill (0..1); draws nothing.
using UnityEngine;

public class UISprite : UIWidget
{
    public string spriteName;

    [SerializeField]
    float mFillAmount = 1f;

    public float fillAmount
    {
        get { return mFillAmount; }
        set { mFillAmount = Mathf.Clamp01(value); }
    }

    /// <summary>
    /// There is no art to size the sprite from, so only its position is snapped to whole pixels.
    /// </summary>
    public void MakePixelPerfect()
    {
        Vector3 pos = transform.localPosition;
        transform.localPosition = new Vector3(Mathf.RoundToInt(pos.x), Mathf.RoundToInt(pos.y), pos.z);
    }
}
