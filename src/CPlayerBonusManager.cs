/*
 * Records distinct bonus indices, counting a repeated index once. is_collect_all becomes true at
 * five distinct indices, and reset must run before collect because reset creates the dictionary.
 */
using System.Collections.Generic;
using UnityEngine;

public class CPlayerBonusManager : MonoBehaviour {
    Dictionary<int, int> collections;
    readonly int MAX_COLLECTION_COUNT = 5;

    public void collect(int index)
    {
        if (this.collections.ContainsKey(index) == true)
        {
            return;
        }
        this.collections.Add(index, 1);
    }

    public bool is_collect_all()
    {
        return this.collections.Count >= MAX_COLLECTION_COUNT;
    }

    public void reset()
    {
        if (this.collections == null)
        {
            this.collections = new Dictionary<int, int>();
        }
        this.collections.Clear();
    }

    public int get_total_count()
    {
        return this.collections.Count;
    }
}
