using System.Collections.Generic;

/// <summary>
/// Random helpers over UnityEngine.Random.
/// </summary>
public static class MirotraRandom
{
    /// <summary>
    /// Both bounds included: random(0, 2) gives 0, 1 or 2.
    /// </summary>
    public static int random(int min, int max)
    {
        return UnityEngine.Random.Range(min, max + 1);
    }

    public static float random(float min, float max)
    {
        return UnityEngine.Random.Range(min, max);
    }

    /// <summary>
    /// True with the given chance in percent: 0 never, 100 always.
    /// </summary>
    public static bool random(int percent)
    {
        return UnityEngine.Random.Range(0, 100) < percent;
    }

    /// <summary>
    /// Any element with the same chance; default when the list is empty.
    /// </summary>
    public static T random<T>(List<T> list)
    {
        if (list.Count <= 0)
        {
            return default(T);
        }

        return list[UnityEngine.Random.Range(0, list.Count)];
    }

    /// <summary>
    /// Picks by weight: draws in [0, last accum) and takes the first row whose accum is above the
    /// draw. Accums of 30 and 100 give the first row 30% of the time. Default when nothing
    /// matches, e.g. for an empty list.
    /// </summary>
    public static T pick<T>(List<T> list) where T : IChance
    {
        if (list.Count <= 0)
        {
            return default(T);
        }

        int draw = UnityEngine.Random.Range(0, list[list.Count - 1].get_accum_chance());
        for (int i = 0; i < list.Count; ++i)
        {
            if (list[i].get_accum_chance() > draw)
            {
                return list[i];
            }
        }

        return default(T);
    }
}
