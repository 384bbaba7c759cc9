// Stand-in for NGUI's UIPanel: keeps the clip offset, the panel-local point at the centre of
// its visible region; clips nothing.
using UnityEngine;

public class UIPanel : MonoBehaviour
{
    public Vector2 clipOffset;
}
