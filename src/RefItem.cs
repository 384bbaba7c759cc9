/*
 * Item table row with an index, type, sub-type, name code, resource name, and uniform shop and
 * in-game scales. Static helpers read the loaded item dictionary: lookup by index, filtering by
 * one or several types, and a random pick by sub-type.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class RefItem
{
    public RefItem(Hashtable row)
    {
        idx = int.Parse(CTableManager.get_data(row, "idx").ToString());
        // PLAYER and CAR are passed as the fallback types to find_matched_type.
        item_type = (ITEM_TYPE)CTableManager.find_matched_type(row, "item_type", ITEM_TYPE.PLAYER);
        item_sub_type = (ITEM_SUB_TYPE)CTableManager.find_matched_type(row, "item_sub_type", ITEM_SUB_TYPE.CAR);
        name_code = CTableManager.get_data(row, "name").ToString();
        resource_name = CTableManager.get_data(row, "resource_name").ToString();
        // One column value scales all three axes, so 1.5 becomes (1.5, 1.5, 1.5).
        var scale_val = float.Parse(CTableManager.get_data(row, "shop_scale").ToString());
        shop_scale = new Vector3(scale_val, scale_val, scale_val);
        scale_val = float.Parse(CTableManager.get_data(row, "ingame_scale").ToString());
        ingame_scale = new Vector3(scale_val, scale_val, scale_val);
    }

    public int idx { get; private set; }
    public ITEM_TYPE item_type { get; private set; }
    public ITEM_SUB_TYPE item_sub_type { get; private set; }
    public string name_code { get; private set; }
    public string resource_name { get; private set; }
    public Vector3 shop_scale { get; private set; }
    public Vector3 ingame_scale { get; private set; }

    public static RefItem find(int idx)
    {
        // ContainsKey guards the indexer, which throws on a missing key, so a missing index yields
        // null instead.
        if (CTableManager.Instance.items.ContainsKey(idx) == false)
        {
            return null;
        }

        return CTableManager.Instance.items[idx];
    }

    public static List<RefItem> find_items(ITEM_TYPE item_type)
    {
        var items = new List<RefItem>();
        // The result follows dictionary enumeration order, not the idx values.
        foreach (var kvp in CTableManager.Instance.items)
        {
            if (kvp.Value.item_type == item_type)
                items.Add(kvp.Value);
        }

        return items;
    }

    public static List<RefItem> find_items(List<ITEM_TYPE> item_types)
    {
        var items = new List<RefItem>();
        foreach(var kvp in CTableManager.Instance.items)
        {
            // Exists scans item_types once per item, so duplicates in that list do not add an item
            // twice.
            if (item_types.Exists(obj=> obj == kvp.Value.item_type))
                items.Add(kvp.Value);
        }

        return items;
    }

    /// <summary>
    /// Picks at random from every item of the sub-type. With no matches, the result depends on
    /// MirotraRandom.random.
    /// </summary>
    public static RefItem pick(ITEM_SUB_TYPE sub_type)
    {
        var items = new List<RefItem>();
        foreach(var kvp in CTableManager.Instance.items)
        {
            if (kvp.Value.item_sub_type == sub_type)
                items.Add(kvp.Value);
        }

        return MirotraRandom.random(items);
    }
}
