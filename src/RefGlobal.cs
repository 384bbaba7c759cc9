/*
 * Named numeric setting from the global table, parsed as a float; find returns null for a name
 * that was not loaded.
 */
using System.Collections;
using UnityEngine;

public class RefGlobal
{
    public RefGlobal(Hashtable row)
    {
        name = CTableManager.get_data(row, "name").ToString();
        val = float.Parse(CTableManager.get_data(row, "value").ToString());
    }

    public string name { get; private set; }

    public float val { get; private set; }

    public static RefGlobal find(string name)
    {
        if (CTableManager.Instance.global.ContainsKey(name) == false)
            return null;

        return CTableManager.Instance.global[name];
    }
}
