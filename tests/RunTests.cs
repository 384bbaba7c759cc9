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
            Assert.Equal(31.5f, time.total_time, 2);
            Assert.InRange(time.remain_time, 26f, 26.6f);
            Assert.Equal(Play.car.get_max_speed(), Play.car.get_current_speed());

            CGameManager.Instance.decrease_time(time.remain_time - 0.5f);
            play.run("frames 20");
            Assert.False(CGameManager.Instance.is_time_over());
            play.run("frames 20");
            Assert.True(CGameManager.Instance.is_time_over());
            play.run("seconds 0.5");
            Assert.True(Play.car.velocity.z > 0f);
            play.run("seconds 1");
            Assert.Equal(0f, Play.car.velocity.z);
            play.run("seconds 0.5");
            Assert.Contains("[main_result]", play.screen());
        });
    }
}
