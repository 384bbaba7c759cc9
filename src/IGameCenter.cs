using System.Collections.Generic;

/// <summary>
/// The game's view of the platform game service: sign-in, leaderboards, achievements, the store
/// page, analytics and the installed-app check.
/// </summary>
public interface IGameCenter
{
    bool is_signed_in();
    void initialize();
    void show_leaderboard();
    void show_leaderboard(string id);
    void show_achievement();
    void submit_score(LEADERBOARD_TYPE type, int score);
    void send_achievement(ACHIEVEMENT_TYPE achievement_type, int val);
    void unlock_achievement(string id);
    void goto_market(string app_string);
    void send_analytics_event(string key, Dictionary<string, object> data);
    void check_app_installed(string app_string, OnAppInstalledResult callback);
}
