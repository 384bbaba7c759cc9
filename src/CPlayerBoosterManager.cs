/*
 * Runs the booster as one coroutine through acceleration, high speed and deceleration, with
 * camera-attached effects and CGameEventNotifier start, pre-end and end events at the phase edges.
 * High speed lasts duration seconds when that is positive; otherwise it lasts until the player's
 * CSimpleCarMovement Mileage reaches keep_distance. begin_booster acts by state: it ignores calls
 * during acceleration, extends high speed, or aborts a deceleration and starts over. end_booster
 * restores the camera and notifies the game manager.
 */
using UnityEngine;
using System.Collections;

public class CPlayerBoosterManager : MonoBehaviour {
    enum BOOSTER_STATE : byte
    {
        NONE,
        ACCELERATION,
        HIGH_SPEED,
        DECELERATION
    }
    BOOSTER_STATE booster_state = BOOSTER_STATE.NONE;

    [SerializeField] private GameObject player;

    [SerializeField] GameObject prefab_effect;
    GameObject effect_instance;

    [SerializeField] GameObject prefab_fast_effect;
    GameObject fast_effect_instance;

    [SerializeField] float booster_begin_duration;    
    [SerializeField] float booster_end_duration;
    [SerializeField] float duration;
    float keep_distance;

    [SerializeField] float speed_rate;

    float highspeed_begin_time;

    ScrollingUVs_Spinning_start_time[] fast_effect_scrolling;

    private void Awake()
    {
        this.effect_instance = Instantiate<GameObject>(this.prefab_effect);
        this.effect_instance.SetActive(false);

        this.fast_effect_instance = Instantiate<GameObject>(this.prefab_fast_effect);
        this.fast_effect_scrolling = this.fast_effect_instance.GetComponentsInChildren<ScrollingUVs_Spinning_start_time>();
        this.fast_effect_instance.SetActive(false);

        this.booster_state = BOOSTER_STATE.NONE;
    }

    /// <summary>
    /// duration and keep_distance are stored before the state check. A call during high speed
    /// therefore also changes the limit the running loop compares against.
    /// </summary>
    public void begin_booster(float booster_time, float keep_distance)
    {
        Camera.main.GetComponentInParent<CCameraFollow>().change_follow_speed(CCameraFollow.FOLLOW_SPEED.SLOW);

        Debug.LogFormat("booster time : {0}", booster_time);
        this.duration = booster_time;
        this.keep_distance = keep_distance;
        switch (this.booster_state)
        {
            case BOOSTER_STATE.ACCELERATION: return;
            case BOOSTER_STATE.HIGH_SPEED:
                this.highspeed_begin_time = Time.time;
                return;
            case BOOSTER_STATE.DECELERATION:
                // end_booster first fires the end events, then StopAllCoroutines kills the old
                // run_booster before a new one starts.
                this.force_abort_booster();
                break;
        }
        this.StartCoroutine(this.run_booster());
    }

    private void force_abort_booster()
    {
        this.end_booster();
        this.StopAllCoroutines();
    }

    IEnumerator run_booster()
    {
        CGameEventNotifier.on_start_booster_time();

        this.booster_state = BOOSTER_STATE.ACCELERATION;
        this.effect_instance.SetActive(true);
        this.effect_instance.transform.parent = Camera.main.transform;
        this.effect_instance.transform.localPosition = Vector3.zero;
        yield return new WaitForSeconds(this.booster_begin_duration);

        this.booster_state = BOOSTER_STATE.HIGH_SPEED;

        this.fast_effect_instance.transform.parent = Camera.main.transform;
        this.fast_effect_instance.transform.localPosition = Vector3.zero;
        this.fast_effect_instance.SetActive(true);
        this.highspeed_begin_time = Time.time;

        if (this.duration > 0)
        {
            // Counted from highspeed_begin_time, which a re-trigger during high speed moves on.
            while (Time.time - this.highspeed_begin_time < this.duration)
            {
                yield return null;
            }
        }
        else
        {
            // Checked once per frame against the keep_distance from the latest begin_booster call.
            var movement = this.player.GetComponent<CSimpleCarMovement>();
            while (true)
            {
                if (movement.Mileage >= this.keep_distance)
                {
                    break;
                }
                yield return null;
            }
        }

        CGameEventNotifier.on_pre_end_booster_time();

        this.booster_state = BOOSTER_STATE.DECELERATION;

        this.fast_effect_instance.SetActive(false);
        // During this one-second window, begin_booster aborts and restarts instead of extending.
        yield return new WaitForSeconds(1.0f);
        this.end_booster();
    }

    void update_callback (float rate)
    {
        this.player.GetComponent<CSimpleCarMovement>().on_fast(rate);
    }

    /// <summary>
    /// Sends eased values from begin_val to end_val through easeInOutBack. Zero or negative
    /// duration sends end_val once. The loop stops once elapsed time passes duration, so the last
    /// value can fall short of t = 1.
    /// </summary>
    IEnumerator interpolation(float begin_val, float end_val, float duration, System.Action<float> callback)
    {        
        if (duration <= 0f)
        {
            callback(end_val);
        }
        else
        {
            var begin_time = Time.time;
            var rate = 0f;
            while (Time.time - begin_time <= duration)
            {
                rate = EasingUtil.easeInOutBack(begin_val, end_val, (Time.time - begin_time) / duration);
                callback(rate);
                yield return 0;
            }
        }
    }

    /// <summary>
    /// Resets the state to NONE and hides both effects, so a later begin_booster takes the full
    /// start path.
    /// </summary>
    private void end_booster()
    {
        Camera.main.GetComponentInParent<CCameraFollow>().change_follow_speed(CCameraFollow.FOLLOW_SPEED.FAST);
        this.booster_state = BOOSTER_STATE.NONE;
        this.fast_effect_instance.SetActive(false);
        this.effect_instance.SetActive(false);
        CGameEventNotifier.on_end_booster_time();

        CSingletonMonobehaviour<CGameManager>.Instance.on_booster_end();
    }
}
