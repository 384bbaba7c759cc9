// Stand-in for the Google Play plug-in's GooglePlayManager: keeps the player's best score per
// leaderboard and the unlocked achievements, and prints them when their UI is asked for.
using System.Collections.Generic;
using SA.Common.Pattern;
using UnityEngine;

/// <summary>
/// Scores and unlocked achievements are kept only in this object's memory, whereas the plug-in
/// sends them to Google Play; SubmitScoreById ignores scoreTag, and LoadPlayerCenteredScores loads
/// nothing and only prints the kept best.
/// </summary>
public enum GPBoardTimeSpan
{
    ALL_TIME
}

public enum GPCollectionType
{
    GLOBAL
}

public class GooglePlayManager : Singleton<GooglePlayManager>
{
    private readonly Dictionary<string, long> scores = new Dictionary<string, long>();
    private readonly List<string> achievements = new List<string>();

    public void UnlockAchievementById(string achievementId)
    {
        if (!achievements.Contains(achievementId))
        {
            achievements.Add(achievementId);
        }
    }

    public void ShowAchievementsUI()
    {
        Debug.Log("Google Play achievements unlocked: " + (achievements.Count > 0 ? string.Join(", ", achievements) : "none"));
    }

    public void SubmitScoreById(string leaderboardId, long score, string scoreTag)
    {
        long best;
        if (!scores.TryGetValue(leaderboardId, out best) || score > best)
        {
            scores[leaderboardId] = score;
        }
    }

    public void ShowLeaderBoardsUI()
    {
        if (scores.Count == 0)
        {
            Debug.Log("Google Play leaderboards: no scores");
            return;
        }

        foreach (KeyValuePair<string, long> pair in scores)
        {
            Debug.Log("Google Play leaderboard " + pair.Key + ": " + pair.Value);
        }
    }

    public void ShowLeaderBoardById(string leaderboardId)
    {
        Debug.Log("Google Play leaderboard " + leaderboardId + ": " + ScoreText(leaderboardId));
    }

    public void LoadPlayerCenteredScores(string leaderboardId, GPBoardTimeSpan span, GPCollectionType collection, int maxResults)
    {
        Debug.Log("Google Play scores loaded for " + leaderboardId + ": player " + ScoreText(leaderboardId));
    }

    private string ScoreText(string leaderboardId)
    {
        long best;
        return scores.TryGetValue(leaderboardId, out best) ? best.ToString() : "no score";
    }
}
