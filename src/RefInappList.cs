/*
 * Describes one in-app product row, parsed from a Hashtable, with its store-specific ids and its
 * coin and rune rewards. The static helpers search the int-keyed inapp_list dictionary in
 * CTableManager to map ids to a row's idx, fetch rewards and list the ids for one store.
 */
using System.Collections.Generic;

public class RefInappList
{
    public RefInappList(System.Collections.Hashtable row)
    {
        this.idx = int.Parse(CTableManager.get_data(row, "idx").ToString());
        this.title = CTableManager.get_data(row, "title").ToString();
        this.product_type = (PRODUCT_TYPE)CTableManager.find_matched_type(row, "product_type", PRODUCT_TYPE.CHARACTER);
        this.inapp_type = (INAPP_TYPE)CTableManager.find_matched_type(row, "inapp_type", INAPP_TYPE.Consumable);
        this.product_id = CTableManager.get_data(row, "product_id").ToString();
        this.google_play = CTableManager.get_data(row, "google_play").ToString();
        this.ios_appstore = CTableManager.get_data(row, "ios_appstore").ToString();
        this.one_store = CTableManager.get_data(row, "one_store").ToString();
        this.reward_coin = int.Parse(CTableManager.get_data(row, "reward_coin").ToString());
        this.reward_rune = int.Parse(CTableManager.get_data(row, "reward_rune").ToString());
    }

    public int idx { get; private set; }
    public PRODUCT_TYPE product_type { get; private set; }
    public INAPP_TYPE inapp_type { get; private set; }
    public string title { get; private set; }
    public string product_id { get; private set;}
    public string google_play { get; private set;}
    public string ios_appstore { get; private set;}
    public string one_store { get; private set;}
    public int reward_coin { get; private set; }
    public int reward_rune { get; private set; }
    /// <summary>
    /// The only property with a public setter; the constructor leaves it null.
    /// </summary>
    public string localized_price_string { get; set; }

    /// <summary>
    /// Indexes the dictionary directly, so an unknown idx throws KeyNotFoundException, whereas find
    /// returns null.
    /// </summary>
    public static int get_reward_gold( int idx)
    {
        return CSingletonMonobehaviour<CTableManager>.Instance.inapp_list[idx].reward_coin;
    }

    public static int get_reward_rune( int idx)
    {
        return CSingletonMonobehaviour<CTableManager>.Instance.inapp_list[idx].reward_rune;
    }

    /// <summary>
    /// Compares product_id, not the store-specific ids, and returns the idx of the first match in
    /// dictionary enumeration order, or 0 when nothing matches.
    /// </summary>
    public static int get_idx_by_id(string product_id)
    {
        foreach (KeyValuePair<int, RefInappList> pair in CSingletonMonobehaviour<CTableManager>.Instance.inapp_list)
        {
            if (pair.Value.product_id == product_id)
                return pair.Value.idx;
        }
        return 0;
    }

    /// <summary>
    /// Returns null for an unknown idx instead of throwing.
    /// </summary>
    public static RefInappList find( int idx)
    {
        if (CSingletonMonobehaviour<CTableManager>.Instance.inapp_list.ContainsKey(idx) == false)
            return null;
        return CSingletonMonobehaviour<CTableManager>.Instance.inapp_list[idx];
    }

    /// <summary>
    /// Yields the one_store value of every row, one entry per row, with no filtering of empty or
    /// repeated values.
    /// </summary>
    public static string[] get_product_ids_of_one_store()
    {
        List<string> ids = new List<string>();
        ids.Clear();

        foreach (KeyValuePair<int, RefInappList> pair in CSingletonMonobehaviour<CTableManager>.Instance.inapp_list)
        {
            ids.Add(pair.Value.one_store);
        }
        return ids.ToArray();
    }

    /// <summary>
    /// Like get_idx_by_id but matched against the one_store column, so a store purchase id maps
    /// back to its row; 0 again means no match.
    /// </summary>
    public static int get_idx_by_product_id_of_one_store(string product_id)
    {
        foreach (KeyValuePair<int, RefInappList> pair in CSingletonMonobehaviour<CTableManager>.Instance.inapp_list)
        {
            if (pair.Value.one_store == product_id)
                return pair.Value.idx;
        }
        return 0;
    }
}
