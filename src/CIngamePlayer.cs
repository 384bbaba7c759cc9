/*
 * Holds this run's coin count, seeded from the account on reset and raised through
 * CGameUtility.increase_value.
 */
using UnityEngine;

public class CIngamePlayer : MonoBehaviour
{
    public int coin { get; private set; }

    public void reset(CUser owner)
    {
        this.coin = owner.account.coin;
    }

    public void increase_coin(int val)
    {
        this.coin = CGameUtility.increase_value(this.coin, val);
    }
}
