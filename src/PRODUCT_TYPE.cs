/// <summary>
/// The inapp_list table's product_type column, matched by name; CHARACTER is the fallback.
/// </summary>
public enum PRODUCT_TYPE
{
    CHARACTER = 0,
}
