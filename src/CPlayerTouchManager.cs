/*
 * Steers the car from touch input and tallies how well guide-line taps land. on_touch reads two
 * booleans from its arguments and moves the car left or right. check_area raycasts through a
 * guide-line checker: a hit is graded by its z distance and extends or breaks the perfect streak,
 * while a miss reports an empty tap. on_success counts the combo and then handles the tapped
 * object by its tag. reset zeroes every counter.
 */
using UnityEngine;
using DG.Tweening;

public class CPlayerTouchManager : MonoBehaviour {
    [SerializeField]
    CGuideLineCollisionChecker left_area;

    [SerializeField]
    CGuideLineCollisionChecker right_area;

    enum HITPOINT : int
    {
        NORMAL,
        PERFECT,
    }

    readonly string TAG_ENEMY = "Enemy";
    readonly string TAG_COIN = "coin";
    readonly string TAG_FUEL = "fuel";
    readonly string TAG_BONUS_OBJECT = "bonus_object";

    /// <summary>
    /// Length of the current run of consecutive perfect hits; it stops growing at
    /// FANTASTIC_PERFECT_COUNT.
    /// </summary>
    int perfect_count = 0;
    readonly int FANTASTIC_PERFECT_COUNT = 10;

    public int accum_fantastic_count { get; private set; }
    public int accum_perfect_count { get; private set; }
    public int accum_good_count { get; private set; }
    public int accum_coin_count { get; private set; }

    void Awake()
    {
    }

    public void reset()
    {
        perfect_count = 0;
        accum_fantastic_count = 0;
        accum_perfect_count = 0;
        accum_good_count = 0;
        accum_coin_count = 0;
    }

    CControlEffector get_effector_by_position(GameObject target)
    {
        // An x of exactly zero counts as the right side.
        if (target.transform.position.x < 0.0f)
            return left_area.GetComponent<CControlEffector>();

        return right_area.GetComponent<CControlEffector>();
    }

    void on_touch_perfect(GameObject target)
    {
        get_effector_by_position(target).visible_perfect();
        on_success(target);
    }

    void on_touch_good(GameObject target)
    {
        // The good count goes up here, but on_touch_perfect leaves the perfect counters alone;
        // those change only through increase_perfect.
        accum_good_count++;
        get_effector_by_position(target).visible_normal();
        on_success(target);
    }
    
    public void increase_perfect(GameObject target)
    {
        // Once the streak reaches 10, further perfects count as fantastic and the streak stays at
        // 10 until it is reset. For example, 12 perfects in a row give 10 perfect and 2 fantastic.
        if (perfect_count >= FANTASTIC_PERFECT_COUNT)
            accum_fantastic_count++;
        else
        {
            perfect_count++;
            accum_perfect_count++;
        }
    }

    void reset_perfect_count()
    {
        perfect_count = 0;
    }

    void check_area(CGuideLineCollisionChecker checker)
    {
        CControlEffector eff = checker.GetComponent<CControlEffector>();

        eff.visible_pushed_effect();

        RaycastHit hit;
        if (checker.check(out hit))
        {
            eff.change_signal(Color.green);

            // A hit that is not perfect breaks the streak, the same as a miss.
            HITPOINT point = get_hitpoint(hit.collider.gameObject);
            if (point == HITPOINT.PERFECT)
                increase_perfect(hit.collider.gameObject);
            else
                reset_perfect_count();
        }
        else
        {
            on_fail();
            reset_perfect_count();
        }
    }

    public void on_touch(params object[] args)
    {
        // args must hold at least two booleans; a missing or non-bool entry throws at the cast.
        bool is_left = (bool)args[0];
        bool is_hold = (bool)args[1];
        
        if (is_left)
        {
            GetComponent<CSimpleCarMovement>().move_side(true);
        }
        else
        {
            GetComponent<CSimpleCarMovement>().move_side(false);
        }
    }

    HITPOINT get_hitpoint(GameObject target)
    {
        // The distance is always measured along z from left_area, whichever side was tapped. A
        // target at z 10.5 against an area at z 9 gives 1.5, which is perfect; at z 11 it gives 2,
        // which is normal.
        float perfect_abs_value = UnityEngine.Mathf.Abs(target.transform.position.z - left_area.transform.position.z);
        if (perfect_abs_value <= 1.7f)
            return HITPOINT.PERFECT;

        return HITPOINT.NORMAL;
    }

    void on_fail()
    {
        CSingletonMonobehaviour<CGameManager>.Instance.on_tap_empty();
    }

    void on_success(GameObject target)
    {
        CSingletonMonobehaviour<CGameManager>.Instance.on_combo();

        // Tags outside these four still get the combo counted above.
        switch (target.tag)
        {
            case "Enemy":
                CSingletonMonobehaviour<CGameManager>.Instance.on_tap_enemy(target);
                break;

            case "coin":

                // The coin count grows by the get_coin ability truncated to an int, so 1.9 adds 1.
                accum_coin_count += (int)CSingletonMonobehaviour<CGameManager>.Instance.get_player_ability().get_value(PLAYER_ABILITY.get_coin);
                CSingletonMonobehaviour<CEffectManager>.Instance.on_coin(target.transform.position);
                CSingletonMonobehaviour<CGameManager>.Instance.SpawnManager.restore_to_pool(target);
                CSingletonMonobehaviour<CGameManager>.Instance.on_coin();
                break;

            case "fuel":
                CSingletonMonobehaviour<CEffectManager>.Instance.on_coin(target.transform.position);
                CSingletonMonobehaviour<CGameManager>.Instance.SpawnManager.restore_to_pool(target);
                CSingletonMonobehaviour<CGameManager>.Instance.on_fuel();
                break;

            case "bonus_object":
                GetComponent<CSimpleCarMovement>().on_collision_bonus(target);
                CSingletonMonobehaviour<CGameManager>.Instance.SpawnManager.restore_to_pool(target);
                break;
         }
    }
}
