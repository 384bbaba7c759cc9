/*
 * Terminal player state: entering stops the driving sound and reports game over with the
 * EMPTY_FUEL reason, and the only message still handled is a character change.
 */
using UnityEngine;

public class CPlayerStateDie : MonoBehaviour, IState {
  CSimpleCarMovement movement;
  Rigidbody body;

  void Awake() {
    this.movement = this.GetComponent<CSimpleCarMovement>();
    this.body = this.GetComponent<Rigidbody>();
  }
  void IState.on_enter() {
    CSoundUtility.stop("fx_drive");

    CSingletonMonobehaviour<CGameManager>.Instance.gameover(CGameManager.GAMEOVER_REASON.EMPTY_FUEL);
  }
  void IState.on_exit() {
  }
  void IState.on_message(System.Enum message, params object[] args) {
    switch ((PLAYER_MESSAGE)message) {
      case PLAYER_MESSAGE.CHANGE_CHARACTER:
        RefCharacter ref_character = (RefCharacter)args[0];
        // The new character is applied to the model first, then the movement refreshes from the
        // same record.
        this.GetComponent<CPlayerCharacterChanger>().change(ref_character);
        this.movement.refresh_character(ref_character);
        break;
    }
  }
}
