/*
 * Tracks owned characters by item index with no duplicates, plus the index of the equipped one;
 * equip does not check ownership.
 */
using System.Collections.Generic;
using UnityEngine;

public class CharacterInventory
{
    public int activated_character;
    public List<int> characters;

    public CharacterInventory()
    {
        activated_character = 0;
        characters = new List<int>();
    }

    public void add(RefCharacter refchar)
    {
        if (characters.Exists(obj => obj == refchar.refitem.idx))
            return;

        characters.Add(refchar.refitem.idx);
    }

    public void equip(RefCharacter refchar)
    {
        activated_character = refchar.refitem.idx;
    }

    public bool exist(int idx)
    {
        return characters.Exists(obj => obj == idx);
    }

    public RefCharacter get_activated_character()
    {
        // Returns null when no table character has the stored index.
        return RefCharacter.find(activated_character);
    }
}
