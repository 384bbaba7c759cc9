/// <summary>
/// The ability column of the ability tables, matched by name. booster_time comes first: it is the
/// fallback for an unknown name.
/// </summary>
public enum PLAYER_ABILITY
{
    booster_time = 0,
    start_from = 1,
    combo_start = 2,
    bonus_time = 3,
    get_coin = 4,
    fuel_item_volume = 5,
    angel_save = 6,
    fuel_probability = 7,
}
