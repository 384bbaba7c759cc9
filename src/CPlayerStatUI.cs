/*
 * Shows a value as icons: refresh turns on the first count of the five children and turns the rest
 * off, so 2 shows icon1 and icon2.
 */
using UnityEngine;
using System.Collections.Generic;
using DG.Tweening;

public class CPlayerStatUI : MonoBehaviour {
	List<GameObject> list;

	void Awake(){
		var count = 5;
		this.list = new List<GameObject>();
		for (int i = 0; i < count; i++) {
			list.Add (transform.Find(string.Format("icon{0}", i + 1)).gameObject);
		}
	}

	public void refresh(int count){
		for (int i = 0; i < list.Count; i++) {
			if (i < count) {
				list[i].gameObject.SetActive(true);
			} else {
				list[i].gameObject.SetActive(false);
			}
		}
	}
}
