/*
 * Classifies a shop character for a user: owned ones are HAVE, the first unowned character in
 * display order is OPEN, and the rest are LOCK.
 */
using UnityEngine;

public static class CCharacterStateChecker
{
    public static SHOP_CHARACTER_STATE get_state(CUser user, int refchar_idx)
    {
        var chars = RefCharacter.get_ordered_list();
        // When the user owns as many characters as the table holds, every character is HAVE
        // without any per-index lookup.
        if (user.account.char_inventory.characters.Count == chars.Count)
            return SHOP_CHARACTER_STATE.HAVE;

        if (user.account.char_inventory.exist(refchar_idx))
            return SHOP_CHARACTER_STATE.HAVE;
        
        // Example: with the order A, B, C and only A owned, B is OPEN and C is LOCK.
        RefCharacter open_char = null;
        for (int i = 0; i < chars.Count; ++i)
        {
            if(user.account.char_inventory.exist(chars[i].refitem.idx) == false)
            {
                open_char = chars[i];
                break;
            }
        }

        if (open_char.refitem.idx == refchar_idx)
            return SHOP_CHARACTER_STATE.OPEN;

        return SHOP_CHARACTER_STATE.LOCK;
    }
}
