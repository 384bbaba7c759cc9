/// <summary>
/// The item_sub_type column of the item and level tables, matched by name. CAR comes first: it is
/// the fallback for an unknown name. NONE marks the items that no level spawns (the player's cars,
/// the pet).
/// </summary>
public enum ITEM_SUB_TYPE
{
    CAR = 0,
    BLANK = 1,
    COIN = 2,
    FUEL = 3,
    SIREN_ENERGY = 4,
    NONE = 5,
}
