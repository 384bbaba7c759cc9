/*
 * Runs one bonus phase for the spawner. On entry it announces bonus time, clears enemies and lays
 * out a column of coin pairs ahead of the player. It then waits for the player's bonus_time
 * ability value and hands control back to the normal spawn state. While the coins are laid, the
 * shared prev_object points at the newest left coin. It is cleared before the switch, so the
 * normal state's first spawn skips its gap check.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class CBonusSpawnState : MonoBehaviour, IState
{
    CObjectSpawnManager spawn_manager;

    private void Awake()
    {
        spawn_manager = GetComponent<CObjectSpawnManager>();
    }

    void IState.on_enter()
    {
        StartCoroutine(routine_spawn_bonus());
    }

    void IState.on_exit()
    {

    }

    void IState.on_message(System.Enum message, params object[] args)
    {
    }

    private IEnumerator routine_spawn_bonus()
    {
        CGameEventNotifier.on_start_bonus_time();

        spawn_manager.destroy_all_enemies();

        // An ability that was never added reads as 0, so the state then switches back right after
        // the coin pattern is laid.
        var duration = CGameManager.Instance.get_player_ability().get_value(PLAYER_ABILITY.bonus_time);
        var begin = Time.time;

        // The same item row is spawned for every coin in the pattern.
        short coin_index = 20;
        GameObject prev_coin = null;
        for (int i = 0; i < 20; ++i)
        {
            var refitem = RefItem.find(coin_index);
            var coin_left = spawn_manager.spawn(0, refitem, 0, false);
            var coin_right = spawn_manager.spawn(1, refitem, 0, false);
            // The first pair is anchored 15 units ahead of the player, and each later pair sits 2
            // units beyond the previous left coin, so 20 pairs span player z + 15 to player z +
            // 53.
            if(prev_coin == null)
            {
                var pos = coin_left.transform.position;
                pos.z = spawn_manager.Player.position.z + 15.0f;
                coin_left.transform.position = pos;

                pos = coin_right.transform.position;
                pos.z = spawn_manager.Player.position.z + 15.0f;
                coin_right.transform.position = pos;
            }
            else
            {
                var pos = coin_left.transform.position;
                pos.z = prev_coin.transform.position.z + 2.0f;
                coin_left.transform.position = pos;

                pos = coin_right.transform.position;
                pos.z = prev_coin.transform.position.z + 2.0f;
                coin_right.transform.position = pos;
            }
            // Recording the left coin on the manager keeps prev_object at the furthest coin while
            // the pattern is laid.
            spawn_manager.prev_object = coin_left.GetComponent<CObjectMovement>();
            prev_coin = coin_left;
            // The short wait spreads the 20 pairs over at least 0.4 seconds instead of one frame.
            yield return new WaitForSeconds(0.02f);
        }

        yield return new WaitForSeconds(duration);

        // Clearing prev_object lets the normal state place its first enemy without a gap check
        // against the coins.
        spawn_manager.prev_object = null;
        GetComponent<CStateManager>().change_state(SPAWN_STATE.NORMAL);
    }
}
