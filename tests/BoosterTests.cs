/*
 * Plays the game through the Play helper, each test inside Isolated.Run, to check the siren
 * booster fired by its button, the starting booster bought from the main menu, the booster's cost
 * and what a repeated begin_booster does. Runs are scripted as play.run commands such as
 * "seconds", "frames" and "tap". They are checked through the screen text, the car's speed and
 * siren light, the camera height, the stage time and the CObjectMovement objects in the scene. The
 * siren and starting-booster tests both end with back_to_normal.
 */
using UnityEngine;
using Xunit;

/// <summary>
/// The siren booster and the starting booster.
/// </summary>
public class BoosterTests
{
    /// <summary>
    /// The tests take the car's Sub_light object being active as the sign that a siren boost is
    /// running.
    /// </summary>
    static bool siren_light()
    {
        return CGameUtility.find_about_all_children(Play.car.gameObject, "Sub_light").activeSelf;
    }

    /// <summary>
    /// Once a booster is over, the camera is back at its height and only the normal spawn runs:
    /// with it stopped, nothing more is spawned.
    /// </summary>
    static void back_to_normal(Play play)
    {
        play.run("seconds 4");
        Assert.InRange(Camera.main.transform.position.y, 2.9f, 3.1f);
        Play.no_traffic();
        play.run("seconds 2");
        Assert.Empty(Object.FindObjectsOfType<CObjectMovement>());
    }

    [Fact]
    public void siren_boosts_lights_up_halts_the_traffic_and_pauses_the_fuel_for_its_time()
    {
        Isolated.Run(() =>
        {
            var play = Play.drive();
            Play.no_traffic();
            play.run("seconds 4");
            var pickup = Play.put(21, 0, 30f);
            var ahead = Play.put(10, 2, 200f);
            ahead.update_speed(5f);
            var time = CGameManager.Instance.GetComponent<CStageTimeManager>();

            play.run("tap siren_on", "seconds 1.5");
            // The fuel is read 1.5 s into the siren. The same value 1.5 s later shows the fuel
            // paused, and a drop of more than 0.5 after the siren shows it running again.
            float fuel = time.remain_time;
            Assert.Contains("label siren/no: 0", play.screen());
            Assert.DoesNotContain("siren_on", play.screen());
            Assert.True(siren_light());
            Assert.False(pickup.gameObject.activeSelf);
            float halted = ahead.transform.position.z;
            Assert.True(Camera.main.transform.position.y < 2.5f);
            Assert.NotEqual(Vector3.zero, GameObject.Find("smooth").transform.localPosition);
            // Apart from ahead, each moving object found must stand off the road at |x| > 2.9, and
            // be turned so that |rotation.y| rounds to 0.13 at two decimals.
            foreach (var spawned in Object.FindObjectsOfType<CObjectMovement>())
            {
                if (spawned != ahead)
                {
                    Assert.True(Mathf.Abs(spawned.transform.position.x) > 2.9f);
                    Assert.Equal(0.13f, Mathf.Abs(spawned.body.rotation.y), 2);
                }
            }
            // A car put close to the player during the siren has its collider off within 5 frames,
            // so the HP stays at 3.
            var crash = Play.put(11, 1, 3f);
            play.run("frames 5");
            Assert.False(crash.GetComponent<Collider>().enabled);
            play.run("seconds 1.5");
            // About 3 s after the tap the car holds 59 to 60 while ahead has not moved. By 5.5 s
            // the light is off and the speed is 40 to 41, so the siren ends between those times.
            Assert.InRange(Play.car.get_current_speed(), 59f, 60.01f);
            Assert.Equal(halted, ahead.transform.position.z);
            Assert.Equal(3, Play.car.GetComponent<CPlayerHPManager>().current_hp);
            Assert.Equal(fuel, time.remain_time);

            play.run("seconds 2.5");
            Assert.False(siren_light());
            Assert.InRange(Play.car.get_current_speed(), 40f, 41f);
            Assert.True(time.remain_time < fuel - 0.5f);

            CGameManager.Instance.request_booster();
            play.run("seconds 1");
            Assert.False(siren_light());
            back_to_normal(play);
        });
    }

    [Fact]
    public void a_siren_in_the_fuel_slow_down_drives_on_for_its_time_then_the_run_ends()
    {
        Isolated.Run(() =>
        {
            var play = Play.drive();
            Play.no_traffic();
            play.run("seconds 3");
            // Taking 100 off the time starts the fuel slow-down named in the test. The siren still
            // drives the car on at over 10 in z, and the result screen comes only within the 6 s
            // after.
            CGameManager.Instance.decrease_time(100f);
            play.run("seconds 0.5", "tap siren_on", "seconds 1");
            Assert.True(siren_light());
            Assert.True(Play.car.GetComponent<Rigidbody>().velocity.z > 10f);
            Assert.DoesNotContain("[main_result]", play.screen());
            play.run("seconds 6");
            Assert.Contains("[main_result]", play.screen());
        });
    }

    static void profile(int best, int coins)
    {
        var account = CSingleton<CUserManager>.Instance.owner.account;
        account.record_data.best_distance = best;
        account.coin = coins;
        CMainMenuUI.show();
    }

    [Fact]
    public void starting_booster_shows_by_best_and_coins_and_boosts_the_run_to_its_share_of_the_best()
    {
        Isolated.Run(() =>
        {
            var play = Play.menu();
            // The button needs a high enough best (999 is not, 2500 is) and coins at least the
            // cost, which is 100 at a best of 2500; 99 coins hide it.
            profile(999, 10000);
            Assert.DoesNotContain("b_stage", play.screen());
            profile(2500, 99);
            Assert.DoesNotContain("b_stage", play.screen());
            profile(2500, 100);
            Assert.Contains("button b_stage", play.screen());

            play.run("tap b_stage");
            Assert.Contains("label jump/b_coin/Label: 100", play.screen());
            play.run("tap b_cancel");
            Assert.Contains("[main_button]", play.screen());

            UnityEngine.Advertisements.Advertisement.TestResult = UnityEngine.Advertisements.ShowResult.Skipped;
            play.run("tap b_stage", "tap b_ad");
            Assert.Contains("[popup_jump]", play.screen());
            play.run("tap b_coin", "frames 2");
            Assert.Contains("label coin/no_coin: 0", play.screen());
            // The distance shown, 750, is 0.3 of the best of 2500.
            Assert.Contains("label distance: 750", play.screen());
            Play.no_traffic();
            while (Play.car.Mileage < 1240f)
            {
                play.run("frames 10");
                Assert.True(siren_light());
            }
            play.run("seconds 2.5");
            Assert.False(siren_light());
            Assert.InRange(Play.car.get_current_speed(), 40f, 41f);
            back_to_normal(play);
        });
    }

    [Fact]
    public void booster_cost_grows_by_whole_steps_of_the_best_distance()
    {
        Isolated.Run(() =>
        {
            Play.menu();
            var user = CSingleton<CUserManager>.Instance.owner;
            user.account.record_data.best_distance = 2999;
            // 2999 and 3000 lie on either side of a step: the cost goes from 100 to 150 only at
            // 3000, so a part of the best short of a whole step adds nothing.
            Assert.Equal(100, user.calculate_booster_cost());
            user.account.record_data.best_distance = 3000;
            Assert.Equal(150, user.calculate_booster_cost());
        });
    }

    [Fact]
    public void a_booster_triggered_again_takes_the_new_time_or_starts_its_high_speed_over()
    {
        Isolated.Run(() =>
        {
            var play = Play.drive();
            Play.no_traffic();
            var booster = CGameManager.Instance.GetComponent<CPlayerBoosterManager>();
            int ends = 0;
            CGameEventNotifier.on_pre_end_booster_time += () => ends++;

            // The 3 s booster is replaced 0.5 s in by a 1 s one. The end event fires 1.4 to 1.6 s
            // after the second call, so the new time counts from that call and the 3 s is dropped.
            booster.begin_booster(3f, 0f);
            play.run("seconds 0.5");
            booster.begin_booster(1f, 0f);
            play.run("seconds 1.4");
            Assert.Equal(0, ends);
            play.run("seconds 0.2");
            Assert.Equal(1, ends);

            play.run("seconds 1.5");
            // A second 2 s call, made 1.5 s into the first before it ends, starts the time over:
            // the single end comes 1.9 to 2.1 s after the restart.
            booster.begin_booster(2f, 0f);
            play.run("seconds 1.5");
            booster.begin_booster(2f, 0f);
            play.run("seconds 1.9");
            Assert.Equal(1, ends);
            play.run("seconds 0.2");
            Assert.Equal(2, ends);
        });
    }
}
