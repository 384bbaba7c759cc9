/*
 * Shows HP as lit slots: update_slot hides all five children, light1 to light5, and then shows the
 * first count of them, capped at five. A count of 3 lights light1 to light3, and a count of 7
 * lights all five.
 */
using UnityEngine;
using System.Collections.Generic;

public class CPlayerHPUI : MonoBehaviour {

	List<GameObject> slots;

	void Awake(){
		var slot_count = 5;
		slots = new List<GameObject>();
		for (int i = 0; i < slot_count; i++) {
			slots.Add(transform.Find(string.Format("light{0}", i + 1)).gameObject);
		}
	}
		
	void hide_all(){
		for (int i = 0; i < slots.Count; i++) {
			slots[i].SetActive(false);
		}
	}

	void show(int count){
		count = Mathf.Min(slots.Count, count);
		for (int i = 0; i < count; i++) {
			slots[i].SetActive(true);
		}
	}

	public void update_slot(int count){
		hide_all();
		show(count);
	}
}
