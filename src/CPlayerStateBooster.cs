/*
 * Runs the booster phase of the player's state machine. On entry it starts the boost and siren
 * sounds, lowers and tilts the follow camera, switches on the child found under "Sub_light", and
 * starts a coroutine that steers the speed toward a boosted goal. Exit undoes the sound, camera
 * and light changes. Two global timer events close the phase: the pre-end event drops the goal
 * back to the normal maximum speed, and the end event hands over to FUEL_EMPTY or SPEEDUP,
 * depending on whether game time is over.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class CPlayerStateBooster : MonoBehaviour, IState {
  CSimpleCarMovement movement;
  Rigidbody body;
  void Awake() {
    this.movement = this.GetComponent<CSimpleCarMovement>();
    this.body = this.GetComponent<Rigidbody>();
    // These handlers are subscribed once in Awake, not in on_enter, so they stay attached for the
    // component's whole life rather than for each visit to this state.
    CGameEventNotifier.on_end_booster_time += this.on_end_booster;
    CGameEventNotifier.on_pre_end_booster_time += this.on_pre_end_booster;
  }
  void IState.on_enter() {
    CSoundUtility.play("fx_boost");
    CSoundUtility.play("fx_siren");
    Camera.main.GetComponentInParent<CCameraFollow>().change_height(-1.11f);
    Camera.main.GetComponentInParent<CCameraFollow>().change_rotation(Quaternion.Euler(-3.4f, 0.0f, 0.0f));
    Camera.main.GetComponentInParent<CSmoothMover>().change_target(new Vector3(0.0f, -0.4f, -0.3f));
    this.movement.restart_move_side(1);

    GameObject lights = CGameUtility.find_about_all_children(movement.gameObject, "Sub_light");
    lights.SetActive(true);
    // Earlier coroutines are cleared first so that a repeated on_enter does not leave two
    // routine_acc loops pushing the speed every frame.
    this.StopAllCoroutines();
    this.StartCoroutine(routine_acc());
  }

  void IState.on_exit() {
    CSoundUtility.stop("fx_boost");
    CSoundUtility.stop("fx_siren");
    Camera.main.GetComponentInParent<CCameraFollow>().change_height(0.0f);
    Camera.main.GetComponentInParent<CCameraFollow>().change_rotation(Quaternion.Euler(0.0f, 0.0f, 0.0f));
    Camera.main.GetComponentInParent<CSmoothMover>().reset();

    GameObject lights = CGameUtility.find_about_all_children(movement.gameObject, "Sub_light");
    lights.SetActive(false);
  }

  void IState.on_message(System.Enum message, params object[] args) {
    // The message is unboxed to PLAYER_MESSAGE, so it must be of that enum type. Cases not listed
    // are ignored, and each listed case expects a GameObject in args[0].
    switch ((PLAYER_MESSAGE)message) {
      case PLAYER_MESSAGE.ARRIVED_CHECKPOINT:           CSingletonMonobehaviour<CGameManager>.Instance.on_arrived_stage_checkpoint((GameObject)args[0]); break;
      case PLAYER_MESSAGE.CRASHED:                      this.on_crashed((GameObject)args[0]); break;
      case PLAYER_MESSAGE.COLLISION_WITH_BONUS_OBJECT:  this.GetComponent<CSimpleCarMovement>().on_collision_bonus((GameObject)args[0]); break;
      case PLAYER_MESSAGE.COLLISION_WITH_FUEL:          this.GetComponent<CSimpleCarMovement>().on_collision_fuel((GameObject)args[0]); break;
    }
  }

  void on_pre_end_booster() {
    // Lowering the goal while routine_acc is still looping sends it into its braking branch, which
    // eases the speed down to the normal maximum.
    this.movement.update_goal_speed(movement.get_max_speed());
  }
  void on_end_booster() {
    if (CSingletonMonobehaviour<CGameManager>.Instance.is_time_over() == true) {
      this.GetComponent<CStateManager>().change_state(PLAYER_STATE.FUEL_EMPTY);
    }
    else {
      this.GetComponent<CStateManager>().change_state(PLAYER_STATE.SPEEDUP);
    }
  }

  void on_crashed(GameObject target) {
    target.GetComponentInParent<CObjectMovement>().fly();
    target.GetComponent<ITouchReaction>().on_touch(2.0f);
  }

  IEnumerator routine_acc() {
    // Example: a max speed of 100 and f_siren_on_percent of 40 give 40 per second of acceleration,
    // so at 60 frames per second each frame adds about 0.67.
    float acc_per_sec = this.movement.get_max_speed() * (RefGlobal.find("f_siren_on_percent").val / 100.0f);
    float break_per_sec = this.movement.get_max_speed() * (RefGlobal.find("f_break").val / 100.0f);
    // Unlike the two rates above, f_siren_on_max is a direct multiplier, not a percent: a value of
    // 1.5 sets the goal to 150 when max speed is 100.
    float goal_speed = this.movement.get_max_speed() * (RefGlobal.find("f_siren_on_max").val);

    this.movement.update_goal_speed(goal_speed);

    // Runs until the state is left (CStateManager stops its coroutines) or the object is disabled.
    while (true) {
      yield return null;

      float val = 0.0f;
      if (this.movement.get_current_speed() < this.movement.goal_speed) {
        val = acc_per_sec;
        if (this.movement.get_current_speed() < this.movement.goal_speed) {
          this.movement.increase_speed(val * Time.deltaTime);
        }
      }
      else {
        // This branch also covers a speed equal to the goal, where the inner check leaves the
        // speed unchanged.
        val = break_per_sec;

        if (this.movement.get_current_speed() > this.movement.goal_speed) {
          this.movement.decrease_speed(val * Time.deltaTime);
        }
      }
    }
  }
}
