/// <summary>
/// The inapp_list table's inapp_type column, matched by name; Consumable is the fallback.
/// </summary>
public enum INAPP_TYPE
{
    Consumable = 0,
}
