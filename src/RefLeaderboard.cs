/// <summary>
/// Holds one leaderboard table row, whose id comes from the google column and is what
/// CLeaderboardManager sends to Google Play; find returns the first row of a type, or null.
/// </summary>
public class RefLeaderboard
{
    public RefLeaderboard(System.Collections.Hashtable row)
    {
        this.idx = int.Parse(CTableManager.get_data(row, "idx").ToString());

        this.leaderboard_type = (LEADERBOARD_TYPE)CTableManager.find_matched_type(row, "leaderboard_type", LEADERBOARD_TYPE.NONE);
        this.id = CTableManager.get_data(row, "google").ToString();
    }

    public int idx { get; private set; }
    public LEADERBOARD_TYPE leaderboard_type { get; private set; }
    public string id { get; private set; }

    public static RefLeaderboard find(LEADERBOARD_TYPE type)
    {
        return CSingletonMonobehaviour<CTableManager>.Instance.leaderboard.Find(obj => obj.leaderboard_type == type);
    }
}
