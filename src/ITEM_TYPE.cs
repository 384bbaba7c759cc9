/// <summary>
/// The item table's item_type column, matched by name. PLAYER comes first: it is the fallback for
/// an unknown name.
/// </summary>
public enum ITEM_TYPE
{
    PLAYER = 0,
    CAR = 1,
    ITEM = 2,
    WILD_PET = 3,
    PET = 4,
    BUFF = 6,
}
