/*
 * Handles the player after a crash. On entry it starts a two-phase brake that ramps a braking
 * velocity up against the car's motion and then back to zero, and afterwards moves to next_state.
 * next_state is SPEEDUP on each entry and becomes DIE if TIME_OVER arrives in the meantime. Exit
 * clears any braking left behind.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class CPlayerStateCrashed : MonoBehaviour, IState {
  CSimpleCarMovement movement;
  Rigidbody body;
  PLAYER_STATE next_state;

  void Awake() {
    this.movement = this.GetComponent<CSimpleCarMovement>();
    this.body = this.GetComponent<Rigidbody>();
  }

  void IState.on_enter() {
    // Reset on every entry so that a DIE left over from an earlier visit does not carry into this
    // one.
    this.next_state = PLAYER_STATE.SPEEDUP;
    this.StartCoroutine(routine_slow_down(1.0f));
  }
  void IState.on_exit() {
    // Zeroing here stops braking from lingering if the state is left before routine_slow_down
    // finishes.
    this.movement.change_break_velocity(Vector3.zero);
  }
  void IState.on_message(System.Enum message, params object[] args) {
    switch ((PLAYER_MESSAGE)message) {
      case PLAYER_MESSAGE.TIME_OVER:    this.next_state = PLAYER_STATE.DIE; break;
      case PLAYER_MESSAGE.TAP_SCREEN:   this.GetComponent<CPlayerTouchManager>().on_touch(args); break;
    }
  }

  IEnumerator routine_pause() {
    this.movement.get_anicontroller().stop();
    this.movement.change_break_velocity(this.movement.velocity * -1.0f);
    // Needs at least two TweenScale components: index 0 plays during the two-second pause, and
    // index 1 plays after the rotation is reset.
    TweenScale[] tweens = this.GetComponents<TweenScale>();
    tweens[0].enabled = true;
    tweens[0].ResetToBeginning();
    tweens[0].PlayForward();

    this.GetComponent<TweenRotation>().enabled = true;
    this.GetComponent<TweenRotation>().ResetToBeginning();
    this.GetComponent<TweenRotation>().PlayForward();

    yield return new WaitForSeconds(2.0f);

    this.transform.rotation = Quaternion.identity;
    
    tweens[1].ResetToBeginning();
    tweens[1].enabled = true;
    tweens[1].PlayForward();

    this.movement.get_anicontroller().play("Run");
    yield return new WaitForSeconds(tweens[1].duration);
    this.GetComponent<CStateManager>().change_state(this.next_state);
  }

  IEnumerator routine_slow_down(float duration) {
      this.movement.change_break_velocity(Vector3.zero);
      Vector3 from = Vector3.zero;
      // The target is the negated velocity, captured once. Example with duration 1 and velocity
      // (0,0,20): after 0.5 s the braking velocity is (0,0,-10). Vector3.Lerp clamps t, so a last
      // frame that overshoots the duration still lands exactly on the target.
      Vector3 to = -movement.velocity;
      float time = 0.0f;
      while (time < duration) {
        time += Time.deltaTime;
        movement.change_break_velocity(Vector3.Lerp(from, to, time / duration));
        yield return null;
      }
      time = 0.0f;
      // The second ramp starts from wherever the first one ended, so the whole slow-down takes
      // about two durations.
      from = movement.breaking_velocity;
      to = Vector3.zero;
      while (time < duration) {
        time += Time.deltaTime;
        movement.change_break_velocity(Vector3.Lerp(from, to, time / duration));
        yield return null;
      }
      movement.change_break_velocity(Vector3.zero);
      this.GetComponent<CStateManager>().change_state(this.next_state);
    
  }

  IEnumerator routine_rotate(float duration) {
    float time = 0.0f;
    while (time < duration) {
      time += Time.deltaTime;
      // 300 * 3.5 gives a spin of 1050 degrees per second around the up axis.
      this.transform.Rotate(Vector3.up, 300.0f * Time.deltaTime * 3.5f);
      yield return null;
    }
    this.transform.rotation = Quaternion.identity;
    this.GetComponent<CStateManager>().change_state(this.next_state);
  }
}
