/*
 * Holds the player's hit points: reset sets both values from a character record, and on_damage
 * lowers the current value toward zero, sending (current, max) through update_player_hp after each
 * change.
 */
using UnityEngine;

public class CPlayerHPManager : MonoBehaviour
{
    public int max_hp { get; private set; }
    public int current_hp { get; private set; }

    public void reset( RefCharacter refchar )
    {
        max_hp = refchar.hp;
        current_hp = refchar.hp;

        CGameEventNotifier.update_player_hp.Invoke( this.current_hp, this.max_hp );
    }

    public void on_damage( int damage )
    {
        if( current_hp <= 0 )
        {
            return;
        }

        current_hp--;

        CGameEventNotifier.update_player_hp.Invoke( this.current_hp, this.max_hp );
    }
}
