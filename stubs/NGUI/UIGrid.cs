// Stand-in for NGUI's UIGrid: lays its active children out in one row, child i at i * cellWidth,
// at Start and on Reposition.
using System.Collections.Generic;
using UnityEngine;

public class UIGrid : MonoBehaviour
{
    public float cellWidth = 200f;

    void Start()
    {
        Reposition();
    }

    /// <summary>
    /// The active children, in order.
    /// </summary>
    public List<Transform> GetChildList()
    {
        List<Transform> list = new List<Transform>();
        for (int i = 0; i < transform.childCount; i++)
        {
            Transform child = transform.GetChild(i);
            if (child.gameObject.activeSelf)
            {
                list.Add(child);
            }
        }
        return list;
    }

    public void Reposition()
    {
        List<Transform> list = GetChildList();
        for (int i = 0; i < list.Count; i++)
        {
            list[i].localPosition = new Vector3(i * cellWidth, 0f, list[i].localPosition.z);
        }
    }
}
