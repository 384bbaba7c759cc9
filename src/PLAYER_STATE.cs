/// <summary>
/// The player car's states, one IState component each, added by CSimpleCarMovement.
/// </summary>
public enum PLAYER_STATE
{
    WAIT = 0,
    READY = 1,
    SPEEDUP = 2,
    FUEL_EMPTY = 3,
    DIE = 4,
    CRASHED = 5,
    BOOSTER = 6,
    PROTECTED = 7,
}
