// Stand-in for NGUI's UIScrollView: a horizontal view on the same object as its UIPanel. It moves
// by its local position while the panel's clip offset moves the other way, so the visible region
// stays put and the content slides; on release, a UICenterOnChild below it centres a child.
using UnityEngine;

public class UIScrollView : MonoBehaviour
{
    /// <summary>
    /// Scrolls back to where the content was before any scrolling: the clip offset returns to zero.
    /// </summary>
    public void ResetPosition()
    {
        Move(GetComponent<UIPanel>().clipOffset.x);
    }

    internal void Move(float dx)
    {
        Vector3 pos = transform.localPosition;
        pos.x += dx;
        transform.localPosition = pos;

        UIPanel panel = GetComponent<UIPanel>();
        Vector2 offset = panel.clipOffset;
        offset.x -= dx;
        panel.clipOffset = offset;
    }

    /// <summary>
    /// One unit per pixel, horizontally only.
    /// </summary>
    internal void Drag(Vector2 delta)
    {
        Move(delta.x);
    }

    internal void Release()
    {
        UICenterOnChild center = GetComponentInChildren<UICenterOnChild>();
        if (center != null)
        {
            center.Recenter();
        }
    }
}
