/// <summary>
/// Which cars the car shop list shows.
/// </summary>
public enum CHARACTER_FILTER_TYPE
{
    ALL = 0,
}
