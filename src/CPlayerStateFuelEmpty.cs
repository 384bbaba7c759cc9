/*
 * Runs when the car is out of fuel. Entering starts a one-second brake against the current
 * velocity, then halts the car and changes to DIE. Until then, taps still reach the touch manager,
 * a booster moves the car into BOOSTER, and a checkpoint resumes SPEEDUP.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class CPlayerStateFuelEmpty : MonoBehaviour, IState  {
  CSimpleCarMovement movement;
  Rigidbody body;
  void Awake() {
    this.movement = this.GetComponent<CSimpleCarMovement>();
    this.body = this.GetComponent<Rigidbody>();
  }
  void IState.on_enter() {
    this.StartCoroutine(routine_slow_down(1.0f));
  }
  void IState.on_exit() {
    this.movement.change_break_velocity(Vector3.zero);
  }
  void IState.on_message(System.Enum message, params object[] args) {
    switch ((PLAYER_MESSAGE)message) {
      case PLAYER_MESSAGE.TAP_SCREEN:                   this.GetComponent<CPlayerTouchManager>().on_touch(args);  break;
      // Reaching a checkpoint while slowing clears braking and resumes SPEEDUP; leaving the state
      // stops the slow-down coroutine (CStateManager).
      case PLAYER_MESSAGE.ARRIVED_CHECKPOINT:           this.movement.change_break_velocity(Vector3.zero);
                                                        this.GetComponent<CStateManager>().change_state(PLAYER_STATE.SPEEDUP); 
                                                        CSingletonMonobehaviour<CGameManager>.Instance.on_arrived_stage_checkpoint((GameObject)args[0]);  break;
      // Same booster path as the ready state: siren, game manager notification, then the switch to
      // BOOSTER.
      case PLAYER_MESSAGE.USE_BOOSTER:                  this.movement.use_siren(); CSingletonMonobehaviour<CGameManager>.Instance.on_use_booster(); this.GetComponent<CStateManager>().change_state(PLAYER_STATE.BOOSTER); break;
      // Unlike the booster and protected states, a crash here goes to the movement component's
      // obstacle handler instead of acting on the obstacle itself.
      case PLAYER_MESSAGE.CRASHED:                      this.GetComponent<CSimpleCarMovement>().on_collision_obstacle((GameObject)args[0]);  break;

    }
  }

  IEnumerator routine_slow_down(float duration) {
    this.movement.change_break_velocity(Vector3.zero);
    Vector3 from = Vector3.zero;
    Vector3 to = -movement.velocity;
    float time = 0.0f;
    while (time < duration) {
      time += Time.deltaTime;
      movement.change_break_velocity(Vector3.Lerp(from, to, time / duration));
      yield return null;
    }

    // There is a single ramp here, not the crashed state's two, and the velocity itself is zeroed
    // afterwards, so the car halts instead of coasting.
    movement.change_velocity(Vector3.zero);
    movement.change_break_velocity(Vector3.zero);
    this.GetComponent<CStateManager>().change_state(PLAYER_STATE.DIE);
  }
}
