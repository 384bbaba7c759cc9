using UnityEngine;

/// <summary>
/// Counts taps on traffic in a row: a miss ends the combo, and the best combo of the run is kept.
/// </summary>
public class CTapComboManager : MonoBehaviour
{
    #region const
    /// <summary>
    /// Combo taps needed for each booster step.
    /// </summary>
    private const int TAPS_PER_BOOSTER_STEP = 10;
    #endregion

    #region public - properties
    public int tap_count { get; private set; }
    public int best_tap_count { get; private set; }
    #endregion

    #region public
    public void tap()
    {
        this.tap_count++;

        if (this.tap_count > this.best_tap_count)
        {
            this.best_tap_count = this.tap_count;
        }
    }

    /// <summary>
    /// Ends the current combo; the best one stays.
    /// </summary>
    public void cancel()
    {
        this.tap_count = 0;
    }

    /// <summary>
    /// Clears both counts for a new run.
    /// </summary>
    public void reset()
    {
        this.tap_count = 0;
        this.best_tap_count = 0;
    }

    /// <summary>
    /// Whole steps reached by the current combo, e.g. 25 taps give step 2.
    /// </summary>
    public int get_booster_step()
    {
        return this.tap_count / TAPS_PER_BOOSTER_STEP;
    }
    #endregion
}
