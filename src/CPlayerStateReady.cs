/*
 * Starting state of a run. It centres the car on x, then waits each frame until an obstacle ahead
 * in any lane is within 30 units, keeping the mileage at zero meanwhile. It then starts distance
 * counting and switches to SPEEDUP, unless a booster message jumps straight to BOOSTER.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class CPlayerStateReady : MonoBehaviour, IState  {
  CSimpleCarMovement movement;
  Rigidbody body;

  void IState.on_enter() {
    // Components are looked up on entry rather than in Awake, so movement and body stay null until
    // this state is first entered.
    this.movement = this.GetComponent<CSimpleCarMovement>();
    this.body = this.GetComponent<Rigidbody>();

    this.StartCoroutine(routine_speed_up_after_drive());
  }
  void IState.on_exit() {
  }
  void IState.on_message(System.Enum message, params object[] args) {
    switch ((PLAYER_MESSAGE)message) {
      case PLAYER_MESSAGE.USE_BOOSTER: this.movement.use_siren(); CSingletonMonobehaviour<CGameManager>.Instance.on_use_booster(); this.GetComponent<CStateManager>().change_state(PLAYER_STATE.BOOSTER); break;
      case PLAYER_MESSAGE.RESET_SPEED: this.movement.reset(); break;
    }
  }

  IEnumerator routine_speed_up_after_drive() {
    float speed = this.GetComponent<CSimpleCarMovement>().get_current_speed();
    float close_distance = 30.0f;
    float prev_speed = speed;

    Vector3 pos = this.body.position;
    pos.x = 0.0f;
    this.body.position = pos;

    while (true) {
      float distance = this.calculate_distance_to_front();

      // Mileage is reset on every waiting frame, so nothing driven before the trigger counts.
      this.movement.reset_mileage();
      if (distance <= close_distance) {
        break;
      }

      yield return null;
    }
    this.movement.reset_mileage();
    CSingletonMonobehaviour<CGameManager>.Instance.start_distance_counting();
    this.GetComponent<CStateManager>().change_state(PLAYER_STATE.SPEEDUP);
  }

  float calculate_distance_to_front() {
    float ray_max_dist = 50;
    float min_dist = float.MaxValue;
    for (int i = 0; i < movement.Lines.Length; i++) {
      Vector3 origin = this.body.position;
      origin.x = movement.Lines[i].position.x;
      origin.y = 0.5f;
      Ray ray = new Ray(origin, Vector3.forward);
      RaycastHit hit;
      if (Physics.Raycast(ray, out hit, ray_max_dist)) {
        // Distance is measured along z to the hit collider's transform, not to the hit point.
        // Example: hits 42 and 28 ahead return 28, which ends the wait. No hit within 50 in any
        // lane returns float.MaxValue, so the wait goes on.
        float t = hit.collider.transform.position.z - this.body.position.z;

        if (t < min_dist) {
          min_dist = t;
        }
      }
    }
    return min_dist;
  }
}
