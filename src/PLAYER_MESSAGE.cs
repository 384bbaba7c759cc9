/// <summary>
/// Messages sent to the player car's current state through CStateManager.send_state_message.
/// </summary>
public enum PLAYER_MESSAGE
{
    CHANGE_CHARACTER = 0,
    RESET_SPEED = 1,
    TAP_SCREEN = 2,
    TIME_OVER = 3,
    USE_BOOSTER = 4,
    USE_STARTING_BOOSTER = 5,
    CRASHED = 6,
    DIE = 7,
    COLLISION_WITH_ITEM = 8,
    COLLISION_WITH_BONUS_OBJECT = 9,
    COLLISION_WITH_FUEL = 10,
    ARRIVED_CHECKPOINT = 11,
}
