/*
 * Player state for waiting before a run: it swaps the character and resets speed on request, and
 * on exit sets the starting speed ratio from f_begin_speed.
 */
using UnityEngine;

public class CPlayerStateWait : MonoBehaviour, IState
{
    CSimpleCarMovement movement;
    private Rigidbody body;

    /// <summary>
    /// The components are fetched on entry rather than in Awake, so on_message and on_exit rely on
    /// this state having been entered first.
    /// </summary>
    void IState.on_enter()
    {
        movement = GetComponent<CSimpleCarMovement>();
        body = GetComponent<Rigidbody>();
    }

    void IState.on_exit()
    {
        // The table value is a percentage: 20 becomes a ratio of 0.2.
        float begin_speed = RefGlobal.find("f_begin_speed").val / 100.0f;
        movement.update_speed_by_ratio(begin_speed);
    }

    void IState.on_message(System.Enum message, params object[] args)
    {
        switch ((PLAYER_MESSAGE)message)
        {
            case PLAYER_MESSAGE.CHANGE_CHARACTER:
                {
                    var refchar = (RefCharacter)args[0];
                    GetComponent<CPlayerCharacterChanger>().change(refchar);
                    movement.refresh_character(refchar);
                    movement.rotate_wheel(30.0f);
                }
                break;
            case PLAYER_MESSAGE.RESET_SPEED:
                {
                    movement.reset();
                    // A reset uses a fixed 0.2 ratio, not the table value read on exit.
                    float begin_speed = 0.2f;
                    movement.update_speed_by_ratio(begin_speed);
                }
                break;
        }
    }
}
