/*
 * A timed grace state. For two seconds after entry, taps and checkpoints are handled as usual and
 * crashes act only on the obstacle. It then moves to SPEEDUP, or to FUEL_EMPTY if time ran out in
 * the meantime.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class CPlayerStateProtected : MonoBehaviour, IState {
  CSimpleCarMovement movement;
  Rigidbody body;
  bool is_timeover;
  void Awake() {
    this.movement = this.GetComponent<CSimpleCarMovement>();
    this.body = this.GetComponent<Rigidbody>();
  }
  void IState.on_enter() {
    this.is_timeover = false;
    this.StartCoroutine(routine_move_next_state());
  }
  void IState.on_exit() {
  }
  void IState.on_message(System.Enum message, params object[] args) {
    switch ((PLAYER_MESSAGE)message) {
      case PLAYER_MESSAGE.TAP_SCREEN:         this.GetComponent<CPlayerTouchManager>().on_touch(args);                                      break;
      case PLAYER_MESSAGE.ARRIVED_CHECKPOINT: CSingletonMonobehaviour<CGameManager>.Instance.on_arrived_stage_checkpoint((GameObject)args[0]); break;
      // A crash does not change the player's state here; only the obstacle reacts.
      case PLAYER_MESSAGE.CRASHED:            this.on_crashed((GameObject)args[0]);                                                         break;
      case PLAYER_MESSAGE.TIME_OVER:          this.is_timeover = true;                                                                      break;
    }
  }

  IEnumerator routine_move_next_state() {
    // is_timeover is read after the 2-second wait, so TIME_OVER arriving during it redirects to
    // FUEL_EMPTY; on_enter clears the flag.
    yield return new WaitForSeconds(2.0f);
    if (is_timeover) {
      this.GetComponent<CStateManager>().change_state(PLAYER_STATE.FUEL_EMPTY);
    }
    else {
      this.GetComponent<CStateManager>().change_state(PLAYER_STATE.SPEEDUP);
    }
  }

  void on_crashed(GameObject target) {
    // Same reaction as the booster's crash handler, except that the obstacle's movement calls
    // rotate instead of fly.
    target.GetComponentInParent<CObjectMovement>().rotate();
    target.GetComponent<ITouchReaction>().on_touch(2.0f);
  }
}
