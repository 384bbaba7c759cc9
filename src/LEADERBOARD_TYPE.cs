/// <summary>
/// The leaderboard table's leaderboard_type column, matched by name; NONE is the fallback.
/// </summary>
public enum LEADERBOARD_TYPE
{
    NONE = 0,
    BEST_DISTANCE = 1,
}
