/*
 * Character table row, linked to its item through the idx column, with costs, speed, hp, siren
 * values and display order. Static helpers search the loaded character list by index, for the
 * default character and for the fastest one. Another returns a copy sorted by order.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class RefCharacter
{
    public RefCharacter(Hashtable row)
    {
        var idx = int.Parse(CTableManager.get_data(row, "idx").ToString());
        // refitem is null when the items table has no entry for idx.
        refitem = RefItem.find(idx);
        resource = CTableManager.get_data(row, "resource").ToString();
        unlock_cost = int.Parse(CTableManager.get_data(row, "unlock_cost").ToString());
        buy_cost = int.Parse(CTableManager.get_data(row, "buy_cost").ToString());
        max_speed = float.Parse(CTableManager.get_data(row, "max_speed").ToString());
        hp = int.Parse(CTableManager.get_data(row, "hp").ToString());
        max_siren = int.Parse(CTableManager.get_data(row, "max_siren").ToString());
        siren_time = int.Parse(CTableManager.get_data(row, "siren_time").ToString());
        order = int.Parse(CTableManager.get_data(row, "order").ToString());
    }

    public RefItem refitem { get; private set; }
    public string resource { get; private set; }
    public int unlock_cost { get; private set; }
    public int buy_cost { get; private set; }
    public float max_speed { get; private set; }
    public int hp { get; private set; }
    public int max_siren { get; private set; }
    public int siren_time { get; private set; }
    public int order { get; private set; }

    public static RefCharacter find(int idx)
    {
        return CTableManager.Instance.characters.Find(obj => obj.refitem.idx == idx);
    }

    public static RefCharacter find_default_character()
    {
        // The default is the first PLAYER-type character that costs nothing to buy, or null if
        // there is none.
        return CTableManager.Instance.characters.Find(obj => obj.refitem.item_type == ITEM_TYPE.PLAYER && obj.buy_cost <= 0);
    }

    public static RefCharacter find_top_speed()
    {
        if (CTableManager.Instance.characters.Count <= 0) return null;
        // Because the scan starts from 0 and uses a strict comparison, the first of tied top
        // speeds wins, and the first character is returned when no speed is above 0.
        float max_speed = 0.0f;
        RefCharacter refchar = CTableManager.Instance.characters[0];
        for (int i = 0; i < CTableManager.Instance.characters.Count; ++i)
        {
            if(CTableManager.Instance.characters[i].max_speed > max_speed)
            {
                refchar = CTableManager.Instance.characters[i];
                max_speed = refchar.max_speed;
            }
        }
        return refchar;
    }

    public static List<RefCharacter> get_ordered_list()
    {
        // Copying first keeps the shared table list in its loaded order.
        var chars = new List<RefCharacter>();
        for(int i = 0; i < CTableManager.Instance.characters.Count; ++i)
        {
            chars.Add(CTableManager.Instance.characters[i]);
        }

        chars.Sort(Compare);
        return chars;
    }

    private static int Compare(RefCharacter x, RefCharacter y)
    {
        // Sorting is ascending by order; List.Sort is not stable, so characters with equal orders
        // may come out in any sequence.
        return new System.Collections.CaseInsensitiveComparer().Compare(x.order, y.order);
    }
}
