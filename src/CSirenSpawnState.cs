/*
 * Spawner state for booster time. On entry it stops line moving and all cars, removes items, and
 * schedules the end-of-bonus notice for 2 seconds later. It also starts a loop that spawns
 * stopped, sideways-turned cars every 0.1 seconds. Messages return control to the bonus or normal
 * state.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class CSirenSpawnState : MonoBehaviour, IState
{
    CObjectSpawnManager spawn_manager;
    float delay;

    private void Awake()
    {
        spawn_manager = GetComponent<CObjectSpawnManager>();
        delay = 0.1f;
    }

    void IState.on_enter()
    {
        // Both coroutines are started by name, so StopCoroutine with the same string can end them.
        StartCoroutine("routine_reset");
        StartCoroutine("begin_spawn");
        spawn_manager.disable_line_moving();
        spawn_manager.stop_all_cars();
        spawn_manager.destroy_all(ITEM_TYPE.ITEM);
    }

    void IState.on_exit()
    {
    }

    void IState.on_message(System.Enum message, params object[] args)
    {
        switch ((SPAWN_MESSAGE)message)
        {
            case SPAWN_MESSAGE.COLLECT_ALL_BONUS_ITEM:
                GetComponent<CStateManager>().change_state(SPAWN_STATE.BONUS);
                break;
            case SPAWN_MESSAGE.PRE_END_BOOSTER_TIME:
                GetComponent<CStateManager>().change_state(SPAWN_STATE.NORMAL); //NORMAL
                break;
        }
    }

    private IEnumerator routine_restart_spawn()
    {
        StopCoroutine("begin_spawn");
        yield return new WaitForSeconds(2.0f);
        StartCoroutine("begin_spawn");
    }

    private IEnumerator routine_reset()
    {
        yield return new WaitForSeconds(2.0f);
        CGameEventNotifier.on_end_bonus_time();
    }

    private IEnumerator begin_spawn()
    {
        while (true)
        {
            // No distance check gates this loop, unlike the normal state: each pass spawns one
            // object and passes 8 as the gap.
            float minimum_gap = 8.0f;

            yield return new WaitForSeconds(delay);

            var prev_line_index = 0;
            if (spawn_manager.prev_object != null)
            {
                prev_line_index = spawn_manager.prev_object.line_index;
            }

            var refitem = pick_npc();
            var line_index = get_line_index_to_spawn(refitem);

            var enemy = spawn_manager.spawn(line_index, refitem, minimum_gap, false);

            // Each spawned object is set to speed 0 and turned sideways before it becomes
            // prev_object.
            var movement = enemy.GetComponent<CObjectMovement>();
            movement.update_speed(0.0f);
            movement.turn_to_side();
            spawn_manager.prev_object = movement;
        }
    }

    private RefItem pick_npc()
    {
        var levels = CGameManager.Instance.copy_current_levels();
        // Removing every non-CAR level leaves the random pick among car levels only; if none
        // remain, the outcome rests on MirotraRandom.pick.
        levels.RemoveAll(obj => obj.item_sub_type != ITEM_SUB_TYPE.CAR);
        RefLevel reflevel = MirotraRandom.pick(levels);
        return RefItem.pick(reflevel.item_sub_type);
    }

    /// <summary>
    /// Cars go to line 0 or line 2 with a 50 chance. Any other item gets -1.
    /// </summary>
    private int get_line_index_to_spawn(RefItem refitem)
    {
        int line_index = -1;
        if (refitem.item_type == ITEM_TYPE.CAR)
        {
            line_index = 0;
            if (MirotraRandom.random(50))
            {
                line_index = 2;
            }
        }
        return line_index;
    }
}
