/*
 * Table row that pairs a player ability with its text; find returns the loaded entry for an
 * ability, or null when none was loaded.
 */
using System.Collections;
using UnityEngine;

public class RefAbilityDefine
{
    public RefAbilityDefine(Hashtable row)
    {
        // booster_time is passed as the fallback type to find_matched_type.
        ability = (PLAYER_ABILITY)CTableManager.find_matched_type(row, "ability", PLAYER_ABILITY.booster_time);
        text = CTableManager.get_data(row, "text").ToString();
    }

    public PLAYER_ABILITY ability { get; private set; }
    public string text { get; private set; }

    public static RefAbilityDefine find(PLAYER_ABILITY type)
    {
        if(CTableManager.Instance.ability_define.ContainsKey(type) == false)
        {
            return null;
        }

        return CTableManager.Instance.ability_define[type];
    }
}
