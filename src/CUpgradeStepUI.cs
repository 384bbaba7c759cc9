/*
 * Builds ten milestone slots from the children quest1 to quest10 and refreshes them with character
 * counts 5 to 50 in steps of 5.
 */
using System.Collections.Generic;
using UnityEngine;

public class CUpgradeStepUI : MonoBehaviour
{
	List<CUpgradeStepSlotUI> slots;
	
	void Awake()
	{
		slots = new List<CUpgradeStepSlotUI>();
		
		10.times((index) =>
        {
         	var obj = transform.Find(string.Format("quest{0}",index+1)).gameObject.AddComponent<CUpgradeStepSlotUI>();
			slots.Add(obj);
        });
	}
	
	public void refresh()
	{
		int[] char_quantity_array = new int[]{5,10,15,20,25,30,35,40,45,50};
		
		for( int i = 0; i < slots.Count; i++ )
		{
			// Slot i gets (i + 1) * 5, so quest1 shows 5 and quest10 shows 50.
			slots[i].refresh(char_quantity_array[i]);
		}
	}
}
