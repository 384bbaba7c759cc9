/*
 * Sums player ability bonuses by how many characters are owned. Each table row adds a value to one
 * ability at a character-count tier. calculate folds tiers 1 through the count into a
 * CPlayerAbility, and calculate_incremental does the same from tier 2, leaving out tier 1.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class CPlayerAbility
{
    public CPlayerAbility()
    {
        abilities = new Dictionary<PLAYER_ABILITY, float>();
    }

    public Dictionary<PLAYER_ABILITY, float> abilities { get; private set; }

    /// <summary>
    /// A repeated ability accumulates instead of replacing the earlier value.
    /// </summary>
    public void add(PLAYER_ABILITY ability, float val)
    {
        if(abilities.ContainsKey(ability) == false)
        {
            abilities.Add(ability, val);
            return;
        }

        abilities[ability] += val;
    }

    public float get_value(PLAYER_ABILITY ability)
    {
        // A missing ability reads as 0, so callers need no existence check.
        if (abilities.ContainsKey(ability) == false)
            return 0;

        return abilities[ability];
    }
}

public class RefPlayerAbility
{
    public RefPlayerAbility(Hashtable row)
    {
        char_quantity = int.Parse(CTableManager.get_data(row, "char_quantity").ToString());
        ability = (PLAYER_ABILITY)CTableManager.find_matched_type(row, "ability", PLAYER_ABILITY.booster_time);
        val = float.Parse(CTableManager.get_data(row, "increase_value").ToString());
    }

    public int char_quantity { get; private set; }
    public PLAYER_ABILITY ability { get; private set; }
    public float val { get; private set; }

    public static CPlayerAbility calculate(int char_quantity)
    {
        CPlayerAbility bonus = new CPlayerAbility();
        // Example: tier 1 gives bonus_time +1 and tier 3 gives +2, so a count of 3 yields 3 here
        // and 2 from calculate_incremental; a count of 0 or less returns an empty result.
        for(int i = 1; i <= char_quantity; ++i)
        {
            // Tiers with no rows are skipped.
            if (CTableManager.Instance.player_abilities.ContainsKey(i) == false)
                continue;
            var list = CTableManager.Instance.player_abilities[i];
            for(int k = 0; k < list.Count; ++k)
            {
                bonus.add(list[k].ability, list[k].val);
            }
        }

        return bonus;
    }

    public static CPlayerAbility calculate_incremental(int char_quantity)
    {
        CPlayerAbility bonus = new CPlayerAbility();
        for (int i = 2; i <= char_quantity; ++i)
        {
            if (CTableManager.Instance.player_abilities.ContainsKey(i) == false)
                continue;
            var list = CTableManager.Instance.player_abilities[i];
            for (int k = 0; k < list.Count; ++k)
            {
                bonus.add(list[k].ability, list[k].val);
            }
        }

        return bonus;
    }
}
