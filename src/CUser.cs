/*
 * Holds one user's save data and wraps changes to it. It builds the data fresh or from JSON, owns
 * and equips characters, and raises the ad-removal flag. It changes coin and cash through
 * CGameUtility.increase_value, toggles options, and prices the starting booster from the best
 * distance. save hands the whole user to CSaveFileManager.
 */
using UnityEngine;
using JsonFx.Json;


public class CUser
{
    public CUserSaveData account;

    public CUser()
    {
        account = new CUserSaveData();
    }

    public CUser(string data)
    {
        account = JsonReader.Deserialize<CUserSaveData>(data);
    }

    public void add_character(RefCharacter refchar)
    {
        account.add_character(refchar);
        // A newly added character is equipped at once.
        account.equip(refchar);
    }

    public void equip_character(RefCharacter refchar)
    {
        account.equip(refchar);
    }

    public void set_ad_flag(RefStoreInapp.REWARD_ADV_SKIP_TYPE type)
    {
        // The flag only rises: a type lower than the stored one is ignored, and an equal one is
        // written back unchanged.
        if (account.ad_removed_flag > (byte)type)
            return;

        account.ad_removed_flag = (byte)type;
        Debug.LogFormat("set ad flag : {0}", account.ad_removed_flag);
    }

    public void update_exp(int add_exp)
    {
    }

    public void increase_coin(int val)
    {
        account.coin = CGameUtility.increase_value(account.coin, val);
    }

    public bool decrease_coin(int val)
    {
        // No balance check happens here, so callers such as request_buy compare coin first; the
        // result is always true.
        account.coin = CGameUtility.increase_value(account.coin, -val);
        CUserManager.Instance.owner.save();
        return true;
    }

    public void increase_cash(int val)
    {
        account.cash = CGameUtility.increase_value(account.cash, val);
    }

    public bool decrease_cash(int val)
    {
        account.cash = CGameUtility.increase_value(account.cash, -val);
        return true;
    }

    public void save()
    {
        CSaveFileManager.Instance.save(this);
    }

    public void toggle_bgm()
    {
        // Any nonzero value flips to 0, and 0 flips to 1.
        account.option_bgm = (account.option_bgm == 0) ? 1 : 0;
    }

    public void toggle_effect_sound()
    {
        account.option_effect_sound = (account.option_effect_sound == 0) ? 1 : 0;
    }

    public void toggle_quality()
    {
        account.option_quality = (account.option_quality == 0) ? 1 : 0;
    }

    public int calculate_booster_cost()
    {
        var cost = RefGlobal.find("f_starting_booster_cost_a").val;
        // A zero or negative divisor makes the booster free instead of dividing by it.
        if (cost <= 0)
            return 0;

        var booster_cost = (int)RefGlobal.find("f_starting_booster_cost").val;
        // Example: a best distance of 2500, f_starting_booster_cost_a of 1000 and
        // f_starting_booster_cost of 50 give (int)2.5 = 2, times 50 = 100.
        var val = (int)(account.record_data.best_distance / cost) * booster_cost;
        return val;
    }

    public bool can_use_starting_booster()
    {
        var cost = calculate_booster_cost();
        if (account.coin < cost)
            return false;

        var goal_distance = RefGlobal.find("g_starting_booster_on_distance").val;
        var ml_distance = CUserManager.Instance.owner.account.record_data.best_distance;
        if (ml_distance < goal_distance)
            return false;

        return true;
    }

    public bool is_pass_video()
    {
        // Flags match exactly: VIDEO passes videos, ALL passes both, and BANNER alone does not
        // pass videos.
        if (account.ad_removed_flag == (byte)RefStoreInapp.REWARD_ADV_SKIP_TYPE.VIDEO)
            return true;

        if (account.ad_removed_flag == (byte)RefStoreInapp.REWARD_ADV_SKIP_TYPE.ALL)
            return true;

        return false;
    }

    public bool is_pass_banner()
    {
        if (account.ad_removed_flag == (byte)RefStoreInapp.REWARD_ADV_SKIP_TYPE.BANNER)
            return true;

        if (account.ad_removed_flag == (byte)RefStoreInapp.REWARD_ADV_SKIP_TYPE.ALL)
            return true;

        return false;
    }
}
