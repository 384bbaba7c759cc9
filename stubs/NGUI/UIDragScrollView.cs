// Stand-in for NGUI's UIDragScrollView: a touch area that passes the drags it gets (the OnPress and
// OnDrag messages NGUI's UICamera sends) on to its scroll view.
using UnityEngine;

public class UIDragScrollView : MonoBehaviour
{
    public UIScrollView scrollView;

    void OnPress(bool pressed)
    {
        if (!pressed && scrollView != null)
        {
            scrollView.Release();
        }
    }

    void OnDrag(Vector2 delta)
    {
        if (scrollView != null)
        {
            scrollView.Drag(delta);
        }
    }
}
