/*
 * One in-app store product read from a table row: index, priority, display texts, icon, product
 * type, ids for each store, and rewards in gold, cash and ad skipping. localized_price_string is
 * the only property with a public setter and is not filled here. find_by_product_id looks a
 * product up in the table manager's store_inapp dictionary.
 */
using System.Collections;
using System.Collections.Generic;

public class RefStoreInapp
{
    /// <summary>
    /// Which ads a purchase removes, stored as a byte; NONE is 0 and the others follow as 1, 2 and
    /// 3.
    /// </summary>
    public enum REWARD_ADV_SKIP_TYPE : byte
    {
	NONE = 0,
	BANNER,
	VIDEO,
	ALL
    }
    
    public RefStoreInapp(Hashtable row)
    {
	// int.Parse throws on an empty or non-numeric cell, so every numeric column must hold an
	// integer.
	idx = int.Parse(CTableManager.get_data(row, "idx").ToString());
	priority = int.Parse(CTableManager.get_data(row, "priority").ToString());
	
	name = CTableManager.get_data(row, "name").ToString();
	description_name = (CTableManager.get_data(row, "description_name").ToString());
	description_text = (CTableManager.get_data(row, "description_text").ToString());
	icon = (CTableManager.get_data(row, "icon").ToString());

	product_type = int.Parse(CTableManager.get_data(row, "product_type").ToString());
	product_id = CTableManager.get_data(row, "product_id").ToString();
	google_play = CTableManager.get_data(row, "google_play").ToString();
	ios_appstore = CTableManager.get_data(row, "ios_appstore").ToString();

	reward_gold = int.Parse(CTableManager.get_data(row, "reward_gold").ToString());
	reward_cash = int.Parse(CTableManager.get_data(row, "reward_cash").ToString());
	// The enum value comes from find_matched_type with NONE passed in.
	reward_adv_skip = (REWARD_ADV_SKIP_TYPE) CTableManager.find_matched_type(row, "reward_adv_skip", REWARD_ADV_SKIP_TYPE.NONE);
    }

    public int idx { get; private set; }
    public int priority { get; private set; }
    
    public string name { get; private set; }
    public string description_name { get; private set; }
    public string description_text { get; private set; }
    public string icon { get; private set; }

    public int product_type { get; private set; }
    public string product_id { get; private set; } // android in app product id
    public string google_play { get; private set; } // 마켓에 등록된 google play 아이디
    public string ios_appstore { get; private set; } // 마켓에 등록된 ios app store 아이디

    public int reward_gold { get; private set; }
    public int reward_cash { get; private set; }
    public REWARD_ADV_SKIP_TYPE reward_adv_skip { get; private set; }

    /// <summary>
    /// Public setter so the price text can be assigned after the row is loaded.
    /// </summary>
    public string localized_price_string { get; set; }
	
    /// <summary>
    /// Walks the dictionary and returns the first entry whose product_id equals the argument by
    /// ordinal comparison, or null when none matches; a null product_id in the table would throw
    /// here.
    /// </summary>
    public static RefStoreInapp find_by_product_id(string product_id)
    {
	foreach(KeyValuePair<int, RefStoreInapp> pair in CSingletonMonobehaviour<CTableManager>.Instance.store_inapp)
	{
	    RefStoreInapp refstore_inapp = pair.Value;
	    if (refstore_inapp.product_id.Equals(product_id))
	    {
		return refstore_inapp;
	    }
	}
	return null;
    }
}
