/*
 * Keeps a label and its child "effect" label showing the same text, so the layered number always
 * matches.
 */
using UnityEngine;
using DG.Tweening;

public class COverlappedNumberUI : MonoBehaviour {
	UILabel label_main;
	UILabel label_back;

	void Awake(){
		label_main = GetComponent<UILabel>();
		label_back = transform.Find("effect").GetComponent<UILabel>();
	}

	public void refresh(string text){
		this.label_main.text = text;
		this.label_back.text = text;
	}
}
