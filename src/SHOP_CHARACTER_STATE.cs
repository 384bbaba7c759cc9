/// <summary>
/// How a car shows in the car shop: locked, open to buy, or owned.
/// </summary>
public enum SHOP_CHARACTER_STATE
{
    LOCK = 0,
    OPEN = 1,
    HAVE = 2,
}
