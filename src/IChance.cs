/// <summary>
/// A row that MirotraRandom.pick can draw by weight: its accumulated chance is the running total
/// of the chances up to and including this row.
/// </summary>
public interface IChance
{
    int get_accum_chance();
}
