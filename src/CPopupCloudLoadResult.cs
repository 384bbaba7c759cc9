/*
 * Handles the result popup after a cloud load; closing it reloads the whole scene through the game
 * manager.
 */
using UnityEngine;

public class CPopupCloudLoadResult : MonoBehaviour {

	void Awake () {
		var popup = transform.Find("popup");
		CUIManager.add_button_event(popup.Find("b_cancel").gameObject, new EventDelegate(this.on_backbutton));
	}

	void on_backbutton(){
		CSingletonMonobehaviour<CGameManager>.Instance.reload_scene();
	}
}
