/*
 * Player state for normal driving. On entry it snaps the camera follow and plays the drive sound.
 * It also restarts an auto-speed coroutine that steers current speed toward the movement's goal
 * speed. Incoming player messages are routed to movement, touch handling, the game manager, or
 * state changes to fuel-empty, booster and die. A crash applies the obstacle collision at once and
 * the damage 0.1 seconds later.
 */
using System.Collections;
using UnityEngine;

public class CPlayerStateSpeedUp : MonoBehaviour, IState
{
    private CSimpleCarMovement movement;
    private Rigidbody body;

    private void Awake()
    {
        movement = GetComponent<CSimpleCarMovement>();
        body = GetComponent<Rigidbody>();
    }

    void IState.on_enter()
    {
        Camera.main.GetComponentInParent<CCameraFollow>().change_follow_speed(CCameraFollow.FOLLOW_SPEED.IMMEDIATELY);
        Camera.main.GetComponentInParent<CSmoothMover>().reset();

        // Stopping all coroutines first keeps a single auto-speed loop running and drops any
        // delayed damage still pending from an earlier entry.
        StopAllCoroutines();
        StartCoroutine(routine_auto_speed());
        CSoundUtility.play_keep("fx_drive");
    }

    void IState.on_exit()
    {
    }

    void IState.on_message(System.Enum message, params object[] args)
    {
        switch ((PLAYER_MESSAGE)message)
        {
            case PLAYER_MESSAGE.CHANGE_CHARACTER:
                {
                    var refchar = (RefCharacter)args[0];
                    movement.refresh_character(refchar);
                }
                break;
            case PLAYER_MESSAGE.TAP_SCREEN:
                {
                    GetComponent<CPlayerTouchManager>().on_touch(args);
                }
                break;
            case PLAYER_MESSAGE.TIME_OVER:
                {
                    GetComponent<CStateManager>().change_state(PLAYER_STATE.FUEL_EMPTY);
                }
                break;
            case PLAYER_MESSAGE.USE_BOOSTER:
                {
                    // The regular booster calls use_siren on movement; the starting booster in the
                    // next case goes straight to the booster state without it.
                    movement.use_siren();
                    CGameManager.Instance.on_use_booster();
                    GetComponent<CStateManager>().change_state(PLAYER_STATE.BOOSTER);
                }
                break;
            case PLAYER_MESSAGE.USE_STARTING_BOOSTER:
                {
                    CGameManager.Instance.on_use_starting_booster();
                    GetComponent<CStateManager>().change_state(PLAYER_STATE.BOOSTER);
                }
                break;
            case PLAYER_MESSAGE.CRASHED:
                {
                    on_crashed((GameObject)args[0]);
                }
                break;
            case PLAYER_MESSAGE.COLLISION_WITH_BONUS_OBJECT:
                {
                    GetComponent<CSimpleCarMovement>().on_collision_bonus((GameObject)args[0]);
                }
                break;
            case PLAYER_MESSAGE.COLLISION_WITH_FUEL:
                {
                    GetComponent<CSimpleCarMovement>().on_collision_fuel((GameObject)args[0]);
                }
                break;
            case PLAYER_MESSAGE.ARRIVED_CHECKPOINT:
                {
                    CGameManager.Instance.on_arrived_stage_checkpoint((GameObject)args[0]);
                }
                break;
            case PLAYER_MESSAGE.DIE:
                {
                    die();
                }
                break;
        }
    }

    private void on_crashed(GameObject col)
    {
        movement.on_collision_obstacle(col);
        // The damage runs 0.1 seconds after the collision; if the state is entered again before
        // then, the StopAllCoroutines call in on_enter cancels it.
        StartCoroutine(routine_delayed_damage());
    }

    private IEnumerator routine_delayed_damage()
    {
        yield return new WaitForSeconds(0.1f);
        movement.on_damage();
    }

    private IEnumerator routine_auto_speed()
    {
        float max_speed = movement.goal_speed;
        // Both rates are percentages of max speed per second, read once per entry. With a max
        // speed of 200 and f_acc at 10, speed rises 20 per second, about 0.33 per frame at 60
        // frames per second.
        var acc_per_sec = movement.get_max_speed() * (RefGlobal.find("f_acc").val / 100.0f);
        var break_per_sec = movement.get_max_speed() * (RefGlobal.find("f_break").val / 100.0f);

        while (true)
        {
            yield return null;

            var val = 0.0f;
            // goal_speed is read again each frame, so changing it steers speed without restarting
            // the loop: below the goal the loop accelerates, otherwise it brakes at the f_break
            // rate.
            if (movement.get_current_speed() < movement.goal_speed)
            {
                val = acc_per_sec;
                if (movement.get_current_speed() >= movement.goal_speed)
                    continue;
                movement.increase_speed(val * Time.deltaTime);
            }                
            else
            {
                val = break_per_sec;
                if (movement.get_current_speed() <= movement.goal_speed)
                    continue;
                movement.decrease_speed(val * Time.deltaTime);
            }

        }
    }

    private void die()
    {
        // Deactivating and then activating the bomb effect makes it activate again even if it was
        // already on.
        CGameManager.Instance.EffectBomb.SetActive(false);
        CGameManager.Instance.EffectBomb.SetActive(true);
        GetComponent<CSimpleCarMovement>().stop();
        GetComponent<CStateManager>().change_state(PLAYER_STATE.DIE);
    }
}
