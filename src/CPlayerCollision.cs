/*
 * Routes the player's trigger contacts by the other object's tag to the CStateManager on the same
 * object. Slow obstacles and enemies both send CRASHED, and checkpoints send ARRIVED_CHECKPOINT.
 * Coins, fuel and bonus objects are first returned to the spawn pool through the CGameManager
 * singleton, then reported with their own message. Tags with no branch, such as obstacle or
 * combo_object, do nothing. die shows the bomb effect, stops the car and ends the game as a crash.
 */
using UnityEngine;
using System;
using DG.Tweening;


public class CPlayerCollision : MonoBehaviour 
{
    [SerializeField]
    CGameManager game_manager;

    readonly string TAG_ITEM = "item";
    readonly string TAG_COIN = "coin";
    readonly string TAG_OBSTACLE = "obstacle";
    readonly string TAG_FUEL = "fuel";
    readonly string TAG_CHECKPOINT = "checkpoint";
    readonly string TAG_COMBO_OBJECT = "combo_object";
    readonly string TAG_ENEMY = "Enemy";
    readonly string TAG_SLOW_OBSTACLE = "slow_obstacle";
    readonly string TAG_BONUS_OBJECT = "bonus_object";
    
    void OnTriggerEnter(Collider col)
    {
        // Tags are compared case-sensitively, so the enemy tag must be exactly "Enemy" with a
        // capital E.
        if (col.gameObject.tag.Equals(TAG_SLOW_OBSTACLE))
        {
            GetComponent<CStateManager>().send_state_message(PLAYER_MESSAGE.CRASHED, col.gameObject);
        }
        else if (col.gameObject.tag.Equals(TAG_CHECKPOINT)) on_checkpoint(col.gameObject);
        else if (col.gameObject.tag.Equals(TAG_ENEMY)) 
        {
            GetComponent<CStateManager>().send_state_message( PLAYER_MESSAGE.CRASHED, col.gameObject);
        }
        else if (col.gameObject.tag.Equals(TAG_COIN)) on_item(col.gameObject);
        else if (col.gameObject.tag.Equals(TAG_FUEL)) on_fuel(col.gameObject);
        else if (col.gameObject.tag.Equals(TAG_BONUS_OBJECT)) on_bonus_object(col.gameObject);
    }

    private void on_bonus_object(GameObject obj) {
        // The object goes back to the pool before the message is sent, but the message still
        // carries the same object reference.
        CSingletonMonobehaviour<CGameManager>.Instance.SpawnManager.restore_to_pool(obj);
        GetComponent<CStateManager>().send_state_message(PLAYER_MESSAGE.COLLISION_WITH_BONUS_OBJECT, obj);
    }

    private void on_fuel(GameObject obj)
    {
        CSingletonMonobehaviour<CGameManager>.Instance.SpawnManager.restore_to_pool(obj);
        GetComponent<CStateManager>().send_state_message(PLAYER_MESSAGE.COLLISION_WITH_FUEL, obj);
    }

    private void on_item(GameObject obj) {
        // Coins take this path and are reported as COLLISION_WITH_ITEM.
        CSingletonMonobehaviour<CGameManager>.Instance.SpawnManager.restore_to_pool(obj);

        GetComponent<CStateManager>().send_state_message(PLAYER_MESSAGE.COLLISION_WITH_ITEM, obj);
    }

    private void on_checkpoint(GameObject obj) {
        GetComponent<CStateManager>().send_state_message(PLAYER_MESSAGE.ARRIVED_CHECKPOINT, obj);
    }
    
    private void die(GameObject obj) 
    {
        // Turning the effect off before on restarts it even if it is already active, because
        // enabling it again fires its OnEnable again.
        game_manager.EffectBomb.SetActive(false);
        game_manager.EffectBomb.SetActive(true);

        // The car is stopped before game over is reported.
        GetComponent<CSimpleCarMovement>().stop();

        game_manager.gameover(CGameManager.GAMEOVER_REASON.CRASHED);
    }
}
