/// <summary>
/// Messages sent to the spawn manager's current state.
/// </summary>
public enum SPAWN_MESSAGE
{
    COLLECT_ALL_BONUS_ITEM = 0,
    START_BOOSTER_TIME = 1,
    PRE_END_BOOSTER_TIME = 2,
    END_BOOSTER_TIME = 3,
}
