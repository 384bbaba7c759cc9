/*
 * Keeps item stacks keyed by item index, with each stack capped at 9999. Adding creates or grows a
 * stack, removing takes one unit and drops the stack at zero, and the space checks compare totals
 * against the cap.
 */
using System.Collections.Generic;

public class CInventory
{
    public static readonly int MAX_ITEM_QUANTITY = 9999;

    public Dictionary<int, CItem> items { get; private set; }

    public CInventory()
    {
        this.items = new Dictionary<int, CItem>();
    }

    public void initialize()
    {
    }

    /// <summary>
    /// Negative quantities are refused. A new index gets a stack of exactly quantity, which is not
    /// clamped to the cap, while an existing stack grows and is clamped.
    /// </summary>
    public bool add(int idx, short quantity)
    {
        if (quantity < 0)
        {
            return false;
        }

        if (this.items.ContainsKey(idx) == false)
        {
            this.items.Add(idx, new CItem(RefItem.find(idx), quantity));
            return true;
        }

        this.items[idx].add(quantity);

        return true;
    }

    public bool have(int idx)
    {
        return this.items.ContainsKey(idx);
    }

    public bool remove(int idx)
    {
        if (this.items.ContainsKey(idx) == false)
        {
            return false; 
        }

        this.items[idx].remove_one();
        if (this.items[idx].quantity <= 0)
        {
            this.items.Remove(idx);
        }

        return true;
    }

    public void clear()
    {
        this.items.Clear();
    }

    /// <summary>
    /// An absent item always has room. A stack of 9998 has room, and one of 9999 has none.
    /// </summary>
    public bool is_enough_space(int idx)
    {
        if (this.items.ContainsKey(idx) == false)
        {
            return true;
        }

        return this.items[idx].quantity < MAX_ITEM_QUANTITY;
    }

    /// <summary>
    /// The limit is inclusive: 9990 + 9 fits, but 9990 + 10 does not.
    /// </summary>
    public bool is_enough_space(int idx, int quantity)
    {
        if (this.items.ContainsKey(idx) == false)
        {
            return true;
        }

        return (this.items[idx].quantity + quantity) <= MAX_ITEM_QUANTITY;
    }

    /// <summary>
    /// Counts the distinct stacks of BUFF or ITEM type, not their quantities.
    /// </summary>
    public int get_item_count()
    {
        int count = 0;

        foreach( KeyValuePair<int, CItem> kvp in items)
        {
            if (kvp.Value.refitem.item_type == ITEM_TYPE.BUFF || kvp.Value.refitem.item_type == ITEM_TYPE.ITEM)
            {
                ++count;
            }
        }

        return count;
    }
}

public class CItem
{
    public RefItem refitem { get; private set; }
    public short quantity { get; private set; }

    public CItem(RefItem refitem, short quantity)
    {
        this.refitem = refitem;
        this.quantity = quantity;
    }

    public void add(short val)
    {
        // The sum is computed as an int and then clamped to the cap, so 9995 + 10 becomes 9999.
        this.quantity = (short)System.Math.Min(this.quantity + val, CInventory.MAX_ITEM_QUANTITY);
    }

    public void remove_one()
    {
        this.quantity -= 1;
    }
}
