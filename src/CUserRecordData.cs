/// <summary>
/// The player's records, saved with the profile by JsonFx as public fields.
/// </summary>
public class CUserRecordData
{
    public int best_distance;

    /// <summary>
    /// Keeps the larger of the stored and the given distance.
    /// </summary>
    public void update_best_distance(int distance)
    {
        if (distance > this.best_distance)
        {
            this.best_distance = distance;
        }
    }
}
