/*
 * Thin wrapper over Google Play connection and leaderboard calls. Its static helpers map a
 * LEADERBOARD_TYPE to its id through the table rows in CTableManager.
 */
using UnityEngine;
using SA.Common.Pattern;
using SA.Common.Models;

public class CLeaderboardManager : CSingletonMonobehaviour< CLeaderboardManager>
{
    #region runtime
    private void Awake()
    {
    }

    public void initialize()
    {
    }

    public void sign_in()
    {
        GooglePlayConnection.Instance.Connect();
    }

    public void sign_out()
    {
        GooglePlayConnection.Instance.Disconnect();
    }

    public bool is_signed_in()
    {
        return GooglePlayConnection.Instance.IsConnected;
    }

    public void show()
    {
        GooglePlayManager.Instance.ShowLeaderBoardsUI();
    }

    public void show(string id)
    {
        GooglePlayManager.Instance.ShowLeaderBoardById(id);
    }

    /// <summary>
    /// Scans the leaderboard rows in order and uses only the first row whose type matches; with no
    /// match, nothing is submitted or logged.
    /// </summary>
    public static void sumbit_score(LEADERBOARD_TYPE type, long score)
    {
        for (int i = 0, max = CSingletonMonobehaviour<CTableManager>.Instance.leaderboard.Count; i < max; ++i)
        {
            if (CSingletonMonobehaviour<CTableManager>.Instance.leaderboard[i].leaderboard_type != type)
                continue;
            Debug.Log( string.Format("leaderboard - sumbit_score {0}, {1}, {2}", type.ToString(), CSingletonMonobehaviour<CTableManager>.Instance.leaderboard[i].id, score.ToString()));
            string android_id = CSingletonMonobehaviour<CTableManager>.Instance.leaderboard[i].id;

            GooglePlayManager.Instance.SubmitScoreById(android_id, score, string.Empty);
            break;
        }
    }

    /// <summary>
    /// Same lookup as sumbit_score, then asks Google Play for all-time global scores centered on
    /// the player for the first matching board; the method itself returns nothing.
    /// </summary>
    public static void load_score(LEADERBOARD_TYPE type)
    {
        for (int i = 0, max = CSingletonMonobehaviour<CTableManager>.Instance.leaderboard.Count; i < max; ++i)
        {
            if (CSingletonMonobehaviour<CTableManager>.Instance.leaderboard[i].leaderboard_type != type)
                continue;
            string android_id = CSingletonMonobehaviour<CTableManager>.Instance.leaderboard[i].id;

            GooglePlayManager.Instance.LoadPlayerCenteredScores(android_id, GPBoardTimeSpan.ALL_TIME, GPCollectionType.GLOBAL, 3);
            break;
        }
    }
    #endregion
}
