/*
 * Drives normal enemy spawning. A coroutine loop picks a random level from the current set and an
 * item of that level's sub-type. It spawns the item once the previous object is far enough ahead.
 * Messages switch the spawner to the bonus state or, after shortening the delay, to the siren
 * state.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class CNormalSpawnState : MonoBehaviour, IState
{
    CObjectSpawnManager spawn_manager;
    float delay;

    private void Awake()
    {
        spawn_manager = GetComponent<CObjectSpawnManager>();
        // The delay starts at 0.1 seconds and is written again only in on_message, so after a
        // booster the shorter wait remains on this component when the normal state is entered
        // again.
        delay = 0.1f;
    }

    void IState.on_enter()
    {
        StartCoroutine("begin_spawn");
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
            case SPAWN_MESSAGE.START_BOOSTER_TIME:
                delay = 0.005f;
                GetComponent<CStateManager>().change_state(SPAWN_STATE.SIREN);
                break;
        }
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
            yield return new WaitForSeconds(delay);

            var line_index = -1;
            var refitem = pick_npc();
            var reflevel = CGameManager.Instance.find_level(refitem.item_sub_type);

            var prev_line_index = 0;
            if (spawn_manager.prev_object != null)
            {
                // Example: a player z of 100 and a moving distance of 50 give 150. With the
                // previous object at 145 and a gap of 8, 5 < 8, so this pass waits a frame and
                // picks again.
                var next_enemy_position = spawn_manager.Player.position.z + CPrototypeTableData.Instance.TotalMovingDistance;
                if(next_enemy_position - spawn_manager.prev_object.transform.position.z < reflevel.gap)
                {
                    yield return null;
                    continue;
                }
                prev_line_index = spawn_manager.prev_object.line_index;
            }

            // The new object becomes prev_object, so the next pass measures its gap from it.
            var enemy = spawn_manager.spawn(line_index, refitem, reflevel.gap, true);
            var movement = enemy.GetComponent<CObjectMovement>();
            spawn_manager.prev_object = movement;

            yield return null;
        }
    }

    private RefItem pick_npc()
    {
        var levels = CGameManager.Instance.get_current_levels();
        RefLevel reflevel = MirotraRandom.pick(levels);
        RefItem refitem = RefItem.pick(reflevel.item_sub_type);
        return refitem;
    }
}
