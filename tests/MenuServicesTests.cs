/*
 * Drives the menu's service buttons, the back key and the cheat keys through Play scripts, then
 * checks the screen text, the stage clock, Time.timeScale and the log lines that platform calls
 * leave. Two runs share a save folder in the last test to check what persists.
 */
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>
/// The leaderboard, achievements, more games, the back key with its exit popup, and the cheat keys.
/// </summary>
public class MenuServicesTests
{
    [Fact]
    public void leaderboard_and_achievements_show_what_the_ended_run_reached()
    {
        Isolated.Run(() =>
        {
            var play = Play.drive();
            Play.no_traffic();
            // Bonus mileage and taking 100 seconds off the clock end the run, so the result
            // screen's score is what the leaderboard and achievements must report.
            Play.car.update_bonus_mileage(1000f);
            play.run("frames 2");
            CGameManager.Instance.decrease_time(100f);
            play.run("seconds 3");
            Assert.Contains("[main_result]", play.screen());
            int distance = CGameManager.Instance.CurrentScore;

            play.run("tap b_start", "frames 2", "tap b_rank", "tap b_achive");
            Assert.Contains("Google Play leaderboard leaderboard_best_distance: " + distance, play.log);
            Assert.Contains("Google Play achievements unlocked: achievement_distance_500, achievement_distance_1000", play.log);
        });
    }

    [Fact]
    public void leaderboard_signed_out_shows_once_after_signing_in()
    {
        Isolated.Run(() =>
        {
            var play = Play.menu();
            var leaderboard = CSingletonMonobehaviour<CLeaderboardManager>.Instance;
            // Signed out, tapping b_rank signs in and shows the leaderboard once.
            leaderboard.sign_out();
            play.run("tap b_rank");
            Assert.True(leaderboard.is_signed_in());
            Assert.Single(play.log, line => line.StartsWith("Google Play leaderboard"));

            // A second sign-out and an explicit sign-in show it only once more, two in total.
            leaderboard.sign_out();
            leaderboard.sign_in();
            play.run("tap b_rank");
            Assert.Equal(2, play.log.Count(line => line.StartsWith("Google Play leaderboard")));
        });
    }

    [Fact]
    public void more_games_opens_four_store_pages_and_exits_to_the_menu()
    {
        Isolated.Run(() =>
        {
            var play = Play.menu().run("tap b_more");
            Assert.Contains("[more_game]", play.screen());
            play.run("tap b_xfire", "tap b_mose", "tap b_homerun", "tap b_zombie");
            // Distinct makes the count fail if two buttons open the same page.
            Assert.Equal(4, play.log.Where(line => line.StartsWith("Application.OpenURL: https://play.google.com/store/apps/details?id=")).Distinct().Count());

            play.run("tap b_exit");
            string screen = play.screen();
            Assert.Contains("[main_button]", screen);
            Assert.DoesNotContain("[more_game]", screen);
        });
    }

    [Fact]
    public void back_key_in_a_run_pauses_behind_the_exit_popup_which_resumes_or_quits()
    {
        Isolated.Run(() =>
        {
            var play = Play.drive().run("seconds 1", "key Escape");
            var time = CGameManager.Instance.GetComponent<CStageTimeManager>();
            // The remaining time is read after the back key, and two seconds behind the popup must
            // leave it unchanged.
            float remain = time.remain_time;
            Assert.Contains("[popup_exit]", play.screen());
            play.run("seconds 2");
            Assert.Equal(remain, time.remain_time);

            play.run("tap b_cancel", "seconds 1");
            string screen = play.screen();
            Assert.Contains("[game]", screen);
            Assert.DoesNotContain("[popup_exit]", screen);
            // Cancel resumes the clock, so one more second lowers it.
            Assert.True(time.remain_time < remain);

            play.run("key Escape", "tap b_ok");
            // b_ok on the exit popup quits through the host.
            Assert.True(play.host.has_quit);
        });
    }

    [Fact]
    public void back_key_goes_to_the_latest_listed_screen_else_the_first_open_one()
    {
        Isolated.Run(() =>
        {
            // Escape closes the newest popup first, then the in-app screen, and on the main menu
            // opens the exit popup.
            var play = Play.menu().run("tap b_inapp", "tap slot1/b_buy", "key Escape");
            string screen = play.screen();
            Assert.DoesNotContain("[popup_buy]", screen);
            Assert.Contains("[inapp]", screen);

            play.run("key Escape");
            screen = play.screen();
            Assert.DoesNotContain("[inapp]", screen);
            Assert.Contains("[main_button]", screen);

            play.run("key Escape");
            Assert.Contains("[popup_exit]", play.screen());
            // The exit popup pauses time; Escape again closes it and restores the scale to 1.
            Assert.Equal(0f, Time.timeScale);
            play.run("key Escape");
            Assert.Contains("[main_button]", play.screen());
            Assert.Equal(1f, Time.timeScale);
        });
    }

    [Fact]
    public void cheat_keys_add_coins_then_delete_the_profile()
    {
        // The second run reopens the profile that key D deleted in the first.
        string folder = Isolated.NewFolder();
        Isolated.Run(() =>
        {
            // key G grants 10,000 coins; key D then deletes the profile, leaving 0.
            var play = Play.menu().run("key G");
            Assert.Contains("label coin/no_coin: 10,000\n", play.screen());
            play.run("key D", "frames 2");
            Assert.Contains("label coin/no_coin: 0\n", play.screen());
        }, folder);
        // A fresh run on the same folder still shows 0, so the deletion was saved.
        Isolated.Run(() => Assert.Contains("label coin/no_coin: 0\n", Play.menu().screen()), folder);
    }
}
