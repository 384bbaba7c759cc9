/*
 * Buys a character for the current user: it rejects one already owned or costing more coin than is
 * held, and otherwise takes the coin, adds and equips the character, and saves.
 */
using UnityEngine;

public class CCharacterContentsEngine : CSingleton<CCharacterContentsEngine>
{
    public bool request_buy(RefCharacter refchar)
    {
        var user = CUserManager.Instance.owner;
        if (user.account.char_inventory.exist(refchar.refitem.idx))
        {
            Debug.Log("already exist");
            return false;
        }

        if (user.account.coin < refchar.buy_cost)
        {
            Debug.Log("not enough coin");
            return false;
        }

        user.decrease_coin(refchar.buy_cost);
        user.add_character(refchar);
        user.save();
        return true;
    }
}
