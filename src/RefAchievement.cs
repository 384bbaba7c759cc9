/*
 * Holds one achievement table row, parsed from a Hashtable, with static lookups over the
 * achievement list in CTableManager.
 */
using System.Collections.Generic;

public class RefAchievement
{
    public RefAchievement(System.Collections.Hashtable row)
    {
        // int.Parse throws if the idx or condition cell is not an integer.
        this.idx = int.Parse(CTableManager.get_data(row, "idx").ToString());

        this.achievement_type = (ACHIEVEMENT_TYPE)CTableManager.find_matched_type(row, "achievement_type", ACHIEVEMENT_TYPE.NONE);
        this.condition = int.Parse(CTableManager.get_data(row, "condition").ToString());
        this.id = CTableManager.get_data(row, "key").ToString();
    }

    public int idx { get; private set; }
    public ACHIEVEMENT_TYPE achievement_type { get; private set;}
    public int condition { get; private set; }
    public string id { get; private set; }

    public static RefAchievement find(ACHIEVEMENT_TYPE type)
    {
        return CSingletonMonobehaviour<CTableManager>.Instance.achievement.Find(obj => obj.achievement_type == type);
    }

    /// <summary>
    /// Returns every achievement whose condition is at most distance: with 500, conditions 100 and
    /// 500 match but 1000 does not.
    /// </summary>
    public static List<RefAchievement> find_all(int distance)
    {
        return CSingletonMonobehaviour<CTableManager>.Instance.achievement.FindAll(obj => obj.condition <= distance);
    }
}
