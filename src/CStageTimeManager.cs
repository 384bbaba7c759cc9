using UnityEngine;

/// <summary>
/// Counts the fuel time down in scaled time and tells CGameManager.on_time_over once each time it
/// runs out. The full time is the checkpoint table's fuel_time raised by f_begin_fuel_b percent per
/// owned car, the bonus the car shop shows.
/// </summary>
public class CStageTimeManager : MonoBehaviour
{
    #region public - properties
    public float remain_time { get; private set; }
    public float total_time { get; private set; }
    #endregion

    #region runtime
    private bool is_counting = false;
    private bool is_paused = false;
    private bool is_time_over_notified = false;
    #endregion

    #region runtime
    private void Update()
    {
        if (this.is_counting == false || this.is_paused == true)
            return;

        this.remain_time = Mathf.Max(this.remain_time - Time.deltaTime, 0f);
        this.check_time_over();
    }

    private void check_time_over()
    {
        if (this.remain_time > 0f || this.is_time_over_notified == true)
            return;

        this.is_time_over_notified = true;
        CSingletonMonobehaviour<CGameManager>.Instance.on_time_over();
    }
    #endregion

    #region public
    /// <summary>
    /// Fills the tank and stops counting until start_countdown. E.g. fuel_time 30 with 4 cars at
    /// 5 percent gives 36 seconds.
    /// </summary>
    public void reset_time()
    {
        int quantity = CSingleton<CUserManager>.Instance.owner.account.char_inventory.characters.Count;
        float bonus_percent = quantity * RefGlobal.find("f_begin_fuel_b").val;

        this.total_time = RefStageCheckpoint.find().fuel_time * (1f + bonus_percent / 100f);
        this.remain_time = this.total_time;

        this.is_counting = false;
        this.is_paused = false;
        this.is_time_over_notified = false;
    }

    public void start_countdown()
    {
        this.is_counting = true;
    }

    /// <summary>
    /// Adds fuel up to a full tank. Fuel added after running out lets the countdown go on, and a
    /// later run-out is told again.
    /// </summary>
    public void extend_time(float time)
    {
        this.remain_time = Mathf.Min(this.remain_time + time, this.total_time);
        if (this.remain_time > 0f)
        {
            this.is_time_over_notified = false;
        }
    }

    /// <summary>
    /// Takes fuel away, never below zero; running out this way is told on the next counting frame.
    /// </summary>
    public void decrease_time(float time)
    {
        this.remain_time = Mathf.Max(this.remain_time - time, 0f);
    }

    public bool is_time_over()
    {
        return this.remain_time <= 0f;
    }

    public void pause()
    {
        this.is_paused = true;
    }

    public void resume()
    {
        this.is_paused = false;
    }
    #endregion
}
