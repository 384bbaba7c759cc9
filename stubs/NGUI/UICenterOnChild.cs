// Stand-in for NGUI's UICenterOnChild: on an object under a scroll view, it moves the view at once
// so that the active child nearest (horizontally) to the centre of the visible region sits at
// that centre, and remembers that child.
using UnityEngine;

public class UICenterOnChild : MonoBehaviour
{
    public GameObject centeredObject { get; private set; }

    /// <summary>
    /// A grid on this object lays out first, so children hidden since its last layout leave no gap.
    /// With no active child, nothing is centred.
    /// </summary>
    public void Recenter()
    {
        UIGrid grid = GetComponent<UIGrid>();
        if (grid != null)
        {
            grid.Reposition();
        }

        UIScrollView view = GetComponentInParent<UIScrollView>();
        Transform panel = view.transform;
        float center = view.GetComponent<UIPanel>().clipOffset.x;

        Transform nearest = null;
        float nearest_x = 0f;
        foreach (Transform child in transform)
        {
            if (!child.gameObject.activeSelf)
            {
                continue;
            }
            float x = panel.InverseTransformPoint(child.position).x;
            if (nearest == null || Mathf.Abs(x - center) < Mathf.Abs(nearest_x - center))
            {
                nearest = child;
                nearest_x = x;
            }
        }

        centeredObject = nearest != null ? nearest.gameObject : null;
        if (nearest != null)
        {
            view.Move(center - nearest_x);
        }
    }
}
