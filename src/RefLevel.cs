/*
 * Level table row that gives an item sub-type a distance, chance, line chance and gap. accum holds
 * a running chance total, exposed through IChance and built by calling add_accum row by row.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class RefLevel : IChance
{
    public RefLevel(Hashtable row)
    {
        level = int.Parse(CTableManager.get_data(row, "level").ToString());
        item_sub_type = (ITEM_SUB_TYPE)CTableManager.find_matched_type(row, "item_sub_type", ITEM_SUB_TYPE.CAR);
        distance = float.Parse(CTableManager.get_data(row, "distance").ToString());
        chance = int.Parse(CTableManager.get_data(row, "chance").ToString());
        chance_line = int.Parse(CTableManager.get_data(row, "chance_line").ToString());
        gap = float.Parse(CTableManager.get_data(row, "gap").ToString());
    }

    public int level { get; private set; }
    public ITEM_SUB_TYPE item_sub_type { get; private set; }
    public float distance { get; private set; }
    public int chance { get; private set; }
    public int chance_line { get; private set; }
    public float gap { get; private set; }
    public int accum { get; private set; }

    int IChance.get_accum_chance()
    {
        return accum;
    }

    public void add_accum(int prev_accum)
    {
        // Example: chances of 30, 50 and 20 fed in order give accums of 30, 80 and 100, so the
        // last accum is the total.
        accum = prev_accum + chance;
    }

    public static List<RefLevel> find(int level)
    {
        // Returns null when the level has no rows; find_last returns the list held as last_levels.
        if (CTableManager.Instance.levels.ContainsKey(level) == false)
            return null;

        return CTableManager.Instance.levels[level];
    }

    public static List<RefLevel> find_last()
    {
        return CTableManager.Instance.last_levels;
    }
}
