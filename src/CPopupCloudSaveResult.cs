/*
 * Handles the result popup after a cloud save; closing it returns to the main menu.
 */
using UnityEngine;

public class CPopupCloudSaveResult : MonoBehaviour {

	void Awake () {
		var popup = transform.Find("popup");
		CUIManager.add_button_event(popup.Find("b_cancel").gameObject, new EventDelegate(this.on_backbutton));
	}

	void on_backbutton(){
		CMainMenuUI.show();
	}
}
