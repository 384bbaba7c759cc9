/*
 * Starts runs from the main menu through Play and checks the driving rules by letting time pass
 * and reading the car, the managers and the screen. Most tests stop the traffic first and place
 * items themselves with Play.put, so that only those items reach the car. Time is taken from the
 * fuel with decrease_time to reach the time-over slowdown and the result screen without driving it
 * out.
 */
using UnityEngine;
using Xunit;

/// <summary>
/// A run, from the main menu's start button to the result screen.
/// </summary>
public class RunTests
{
    [Fact]
    public void fuel_runs_out_into_a_slow_stop_and_the_result()
    {
        Isolated.Run(() =>
        {
            var play = Play.drive();
            Play.no_traffic();
            play.run("seconds 5");
            var time = CGameManager.Instance.GetComponent<CStageTimeManager>();
            // After five seconds the stage has 31.5 seconds in total and about 26 left, and the
            // car is already at its top speed.
            Assert.Equal(31.5f, time.total_time, 2);
            Assert.InRange(time.remain_time, 26f, 26.6f);
            Assert.Equal(Play.car.get_max_speed(), Play.car.get_current_speed());

            // Leaves half a second of fuel: the first 20 frames stay short of it and the next 20
            // reach it.
            CGameManager.Instance.decrease_time(time.remain_time - 0.5f);
            play.run("frames 20");
            Assert.False(CGameManager.Instance.is_time_over());
            play.run("frames 20");
            Assert.True(CGameManager.Instance.is_time_over());
            // After time over the car still rolls forward, stands still within another second, and
            // the result screen follows half a second later.
            play.run("seconds 0.5");
            Assert.True(Play.car.velocity.z > 0f);
            play.run("seconds 1");
            Assert.Equal(0f, Play.car.velocity.z);
            play.run("seconds 0.5");
            Assert.Contains("[main_result]", play.screen());
        });
    }

    [Fact]
    public void drive_speeds_up_counts_the_mileage_lays_the_road_and_spawns_traffic_by_level()
    {
        Isolated.Run(() =>
        {
            var play = Play.drive();
            // With the car's collider off, traffic cannot end the drive; 174 rounds of 10 frames
            // carry it into the second level, and each round looks for an enemy car showing either
            // of its ef_ram signals.
            Play.car.GetComponent<Collider>().enabled = false;
            bool signalled = false;
            for (int i = 0; i < 29 * 6; i++)
            {
                play.run("frames 10");
                foreach (var other in Object.FindObjectsOfType<CSignalLightManager>())
                {
                    signalled |= other.CompareTag("Enemy") && (CGameUtility.find_about_all_children(other.gameObject, "ef_ram_left").activeSelf || CGameUtility.find_about_all_children(other.gameObject, "ef_ram_right").activeSelf);
                }
            }
            float z = Play.car.transform.position.z;
            string screen = play.screen();
            // The distance label uses the comma format of the mileage cut to an int.
            Assert.Contains("label speed: 40", screen);
            Assert.Contains("label distance: " + CGameUtility.convert_to_comma((int)Play.car.Mileage), screen);
            Assert.InRange(Object.FindObjectOfType<CPlayerFuelUI>().GetComponent<UISlider>().value, 0.05f, 0.15f);
            Assert.True(Play.car.Mileage > 1000f);
            Assert.Equal(2, CGameManager.Instance.GetComponent<CStageManager>().level);
            // By now the second map has segments laid more than 100 ahead of the car.
            Assert.Contains(GameObject.Find("map_02").GetComponentsInChildren<Transform>(), segment => segment.position.z > z + 100f);
            // The first theme lays all its ten segments, to z 800, before its tunnel.
            Assert.Equal(900f, GameObject.Find("map_01").transform.Find("tunnel_01(Clone)").position.z);
            var traffic = Object.FindObjectsOfType<CObjectMovement>();
            // Enemy traffic spawns more than 20 ahead of the car, and none is left more than 5.5
            // behind it.
            Assert.Contains(traffic, other => other.CompareTag("Enemy") && other.transform.position.z > z + 20f);
            Assert.All(traffic, other => Assert.True(other.transform.position.z > z - 5.5f));
            Assert.True(signalled);
        });
    }

    [Fact]
    public void steering_moves_one_lane_and_never_past_the_outer_lanes()
    {
        Isolated.Run(() =>
        {
            var play = Play.drive();
            Play.no_traffic();
            // Each tap moves one lane of 2.5; a further left tap at the outer lane does nothing,
            // and three right taps from -2.5 stop at 2.5.
            play.run("tap left", "seconds 3");
            Assert.Equal(-2.5f, Play.car.transform.position.x, 2);
            play.run("tap left", "seconds 1");
            Assert.Equal(-2.5f, Play.car.transform.position.x, 2);
            play.run("tap right", "seconds 1", "tap right", "seconds 1", "tap right", "seconds 1");
            Assert.Equal(2.5f, Play.car.transform.position.x, 2);
        });
    }

    [Fact]
    public void crashes_throw_the_car_aside_cost_a_light_each_and_the_last_one_ends_the_run()
    {
        Isolated.Run(() =>
        {
            var play = Play.drive();
            Play.no_traffic();
            play.run("seconds 5");
            var camera = Camera.main.transform;
            var combo = CGameManager.Instance.GetComponent<CTapComboManager>();
            // A tap puts a count on the combo, so the crash can be seen to clear it.
            CGameManager.Instance.on_tap();

            // Row 10 stands in lane 1, 3 ahead of the nose; within six frames the hit car loses
            // its collider and flies up, the camera leaves its rest at (0, 3, -7), the combo drops
            // to 0 and HP is still 3.
            var other = Play.put(10, 1, 3f);
            play.run("frames 6");
            Assert.False(other.GetComponent<Collider>().enabled);
            Assert.True(other.body.velocity.y > 0f);
            Assert.NotEqual(new Vector3(0f, 3f, -7f), camera.localPosition);
            Assert.Equal(0, combo.tap_count);
            Assert.Equal(3, Play.car.GetComponent<CPlayerHPManager>().current_hp);
            // The light goes a moment after the hit: HP falls from 3 to 2, speed to about 20, and
            // the third light leaves the screen.
            play.run("seconds 0.1");
            Assert.Equal(2, Play.car.GetComponent<CPlayerHPManager>().current_hp);
            Assert.InRange(Play.car.get_current_speed(), 20f, 21f);
            Assert.DoesNotContain("light/light3", play.screen());
            Assert.Contains("light/light2", play.screen());

            // A second after the row 11 hit the camera is back at rest; the next row 10 hit leaves
            // no HP.
            Play.put(11, 1, 3f);
            play.run("seconds 1");
            Assert.Equal(new Vector3(0f, 3f, -7f), camera.localPosition);
            Play.put(10, 1, 3f);
            play.run("seconds 0.3");
            Assert.Equal(0, Play.car.GetComponent<CPlayerHPManager>().current_hp);
            // With no HP the car stays within 0.1 of where it stopped and the result screen is up.
            float stop = Play.car.transform.position.z;
            play.run("seconds 1");
            Assert.Equal(stop, Play.car.transform.position.z, 1);
            Assert.Contains("[main_result]", play.screen());
        });
    }

    [Fact]
    public void fuel_adds_time_and_full_siren_energy_gives_a_siren_up_to_the_cars_most()
    {
        Isolated.Run(() =>
        {
            var play = Play.drive();
            Play.no_traffic();
            play.run("seconds 3");
            // Ten seconds are taken first; row 21 then adds between 4.4 and 5 seconds within 30
            // frames.
            CGameManager.Instance.decrease_time(10f);
            var time = CGameManager.Instance.GetComponent<CStageTimeManager>();
            float before = time.remain_time;
            Play.put(21, 1, 3f);
            play.run("frames 30");
            Assert.InRange(time.remain_time - before, 4.4f, 5f);

            // Six row 22 pickups, 45 frames apart: the first four raise the siren gauge by 20
            // each, from the fifth on the siren count reads 2, and the gauge is left at 0%.
            for (int i = 0; i < 6; i++)
            {
                Play.put(22, 1, 3f);
                play.run("frames 45");
                Assert.Contains(i < 4 ? "slider siren/guage: " + (i + 1) * 20 : "label siren/no: 2", play.screen());
            }
            Assert.Contains("slider siren/guage: 0%", play.screen());

            // A pickup's effect cleared while it plays leaves the next one its half second.
            var effects = CSingletonMonobehaviour<CEffectManager>.Instance;
            effects.on_coin(Vector3.zero);
            play.run("seconds 0.25");
            effects.clear();
            effects.on_coin(Vector3.zero);
            play.run("seconds 0.4");
            // The second coin effect is still there 0.4 seconds after it started.
            Assert.NotNull(GameObject.Find("drive_prop_coin_ef(Clone)"));
        });
    }

    [Fact]
    public void touching_a_car_slides_it_aside_and_counts_the_combo_and_a_miss_ends_it()
    {
        Isolated.Run(() =>
        {
            var play = Play.drive();
            Play.no_traffic();
            // A row 10 car stands in lane 0, 15 ahead; touching its screen point 0.6 above its
            // position slides it out past x -3 and counts one on the combo.
            var other = Play.put(10, 0, 15f);
            play.run("frames 2");
            Vector3 point = Camera.main.WorldToScreenPoint(other.transform.position + Vector3.up * 0.6f);
            play.run(string.Format("touch {0} {1}", point.x, point.y), "seconds 0.5");
            Assert.True(other.transform.position.x < -3f);
            var combo = CGameManager.Instance.GetComponent<CTapComboManager>();
            Assert.Equal(1, combo.tap_count);
            // A touch at 240, 790 reaches no car: the combo resets and the best keeps the 1.
            play.run("touch 240 790");
            Assert.Equal(0, combo.tap_count);
            Assert.Equal(1, combo.best_tap_count);
        });
    }

    [Fact]
    public void result_shows_and_saves_the_reward_and_b_start_reloads_into_the_menu()
    {
        Isolated.Run(() =>
        {
            var play = Play.drive().run("seconds 3");
            CGameManager.Instance.decrease_time(100f);
            play.run("seconds 3");
            int distance = (int)Play.car.Mileage;
            // The reward is the ceiling of 10 ln(1 + distance/100): a distance of 1000 gives 10 ln
            // 11 ≈ 23.98, so 24 coins.
            int coins = Mathf.CeilToInt(10f * Mathf.Log(1f + distance / 100f));
            string screen = play.screen();
            Assert.Contains("label result/distance: " + distance, screen);
            Assert.Contains("label result/best_no: " + distance, screen);
            Assert.Contains("label result/new: NEW", screen);
            Assert.Contains("label result/no_coin: " + coins, screen);
            Assert.Contains("label coin/no_coin: " + coins, screen);
            // Reward and best distance are both on disk, and the best is submitted to the
            // leaderboard, as the log shows.
            var saved = CSingleton<CSaveFileManager>.Instance.load().account;
            Assert.Equal(coins, saved.coin);
            Assert.Equal(distance, saved.record_data.best_distance);
            Assert.Contains("leaderboard - sumbit_score BEST_DISTANCE, leaderboard_best_distance, " + distance, play.log);

            // Start on the result screen reloads into the menu, which shows the saved coins.
            play.run("tap b_start", "frames 2");
            Assert.Contains("label coin/no_coin: " + coins, play.screen());
            Assert.Contains("[main_button]", play.screen());

            // A shorter run shows the saved best, with no badge.
            play.run("tap b_start", "frames 2");
            CGameManager.Instance.decrease_time(100f);
            play.run("seconds 3");
            // The second run is asserted shorter, so its screen must show the first run's best.
            Assert.True(Play.car.Mileage < distance);
            screen = play.screen();
            Assert.Contains("label result/best_no: " + distance, screen);
            Assert.DoesNotContain("result/new", screen);
        });
    }
}
