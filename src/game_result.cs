/*
 * Holds the statistics of one finished run and turns its distance into a coin reward. Callers fill
 * the public fields, then calculate_reward_coin reads three global tuning values and sets the
 * total reward and a doubled after-ad bonus.
 */
using UnityEngine;

public class game_result
{
    public int coin_item_quantity;
    public int distance;
    public bool is_new_distance;

    public int stage_idx;
    public bool is_new_stage;

    public int combo;
    public bool is_new_combo;

    public int fantastic;
    public int perfect;
    public int good;

    public int coin_for_fantastic { get; private set; }
    public int coin_for_perfect { get; private set; }
    public int coin_for_new_distance { get; private set; }
    public int coin_for_new_stage { get; private set; }
    public int coin_for_new_combo { get; private set; }
    public int coin_for_coin_item { get; private set; }

    public int total_reward_coin { get; private set; }
    public int total_new_record_reward { get; private set; }
    public int bonus_coin_after_ad { get; private set; }

    public game_result()
    {
        reset();
    }

    void reset()
    {
        coin_item_quantity = 0;
        distance = 0;
        is_new_distance = false;
        stage_idx = 0;
        is_new_stage = false;
        combo = 0;
        is_new_combo = false;
        fantastic = 0;
        perfect = 0;
        good = 0;
        coin_for_fantastic = 0;
        coin_for_perfect = 0;
        coin_for_new_distance = 0;
        coin_for_new_stage = 0;
        coin_for_new_combo = 0;
        coin_for_coin_item = 0;
        total_reward_coin = 0;
        total_new_record_reward = 0;
    }

    public void calculate_reward_coin()
    {
        // These tuning values are looked up on every call, so changes to them affect the next
        // calculation.
        var a = RefGlobal.find("f_win_gold_a").val;
        var b = RefGlobal.find("f_win_gold_b").val;
        var c = RefGlobal.find("f_win_gold_c").val;

        // Mathf.Log is the natural logarithm, so the reward grows ever more slowly as distance
        // rises; with distance 0 and b equal to 1 the log is 0 and no coins are paid.
        var d = Mathf.Log(b + distance / c);

        // CeilToInt rounds any fraction up, so a product of 12.1 gives 13 coins.
        total_reward_coin = Mathf.CeilToInt(a * d);
        // The bonus is always exactly twice the total just calculated.
        bonus_coin_after_ad = total_reward_coin * 2;

        Debug.LogFormat("distance {0}, log {1},  total reward coin {2}", distance, d, total_reward_coin);
    }
}
