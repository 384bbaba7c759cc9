/*
 * Plain save record whose public fields CUser fills from JSON; a new record starts with sounds on,
 * no ad flag, and the default character owned and equipped.
 */
using System.ComponentModel.Design;
using UnityEngine;

public class CUserSaveData
{
    public int coin;
    public int cash;
    public CUserRecordData record_data;
    public CharacterInventory char_inventory;
    public int option_bgm;
    public int option_effect_sound;
    public int option_quality;
    public int ad_removed_flag;
    public bool game_like;

    public CUserSaveData()
    {
        option_bgm = (int)OPTION_SOUND.ON;
        option_effect_sound = (int)OPTION_SOUND.ON;
        ad_removed_flag = 0;
        game_like = false;
        record_data = new CUserRecordData();
        char_inventory = new CharacterInventory();

        // The character table must already hold a PLAYER character whose buy_cost is at most 0,
        // since add_character reads its item index.
        var default_char = RefCharacter.find_default_character();
        add_character(default_char);
        char_inventory.equip(default_char);
    }

    public void add_character(RefCharacter refchar)
    {
        char_inventory.add(refchar);
    }

    public void equip(RefCharacter refchar)
    {
        char_inventory.equip(refchar);
    }
}
