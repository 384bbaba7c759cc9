// Stand-in for NGUI's NGUITools: makes a child from a prefab, and keeps the UI sound volume (there
// are no UI sounds to play).
using UnityEngine;

public static class NGUITools
{
    public static float soundVolume = 1f;

    public static GameObject AddChild(GameObject parent, GameObject prefab)
    {
        GameObject child = (GameObject)Object.Instantiate(prefab);
        child.transform.SetParent(parent.transform, false);
        return child;
    }
}
