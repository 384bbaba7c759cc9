using System.Collections.Generic;

/// <summary>
/// Unlocks achievements through the game center.
/// </summary>
public class CAchievementSender
{
    private IGameCenter gamecenter;

    public CAchievementSender(IGameCenter gamecenter)
    {
        this.gamecenter = gamecenter;
    }

    /// <summary>
    /// Unlocks every achievement whose condition the distance has reached; rows already unlocked
    /// are sent again.
    /// </summary>
    public void send_distance(int distance)
    {
        List<RefAchievement> achievements = RefAchievement.find_all(distance);
        for (int i = 0; i < achievements.Count; ++i)
        {
            this.gamecenter.unlock_achievement(achievements[i].id);
        }
    }
}
