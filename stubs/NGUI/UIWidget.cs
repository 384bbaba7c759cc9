// Stand-in for NGUI's UIWidget: keeps a widget's colour, pivot and width; draws nothing.
using UnityEngine;

public class UIWidget : MonoBehaviour
{
    public enum Pivot
    {
        TopRight,
        Left,
        Center,
        Right,
        BottomRight,
    }

    public Color color = Color.white;
    public Pivot pivot = Pivot.Center;
    public int width = 100;

    /// <summary>
    /// What a player would see: the widget is active, enabled and not fully transparent.
    /// </summary>
    public bool isVisible
    {
        get { return isActiveAndEnabled && color.a > 0f; }
    }
}
