/*
 * Drives the options screen, which offers three toggle settings, cloud upload and download, and a
 * back button. Each setting has a coloured button and a gray button, and both are wired to the
 * same handler. That handler calls the game manager's toggle and then refresh_buttons, which reads
 * the account's option fields and shows exactly one button of each pair. Upload and download hide
 * this screen, register result callbacks on the cloud save manager and then start the operation;
 * success opens a result popup and failure returns to the main menu. show is the entry point and
 * refreshes the buttons after the screen is shown.
 */
using UnityEngine;
using DG.Tweening;

public class CGameOptionUI : MonoBehaviour {

	/// <summary>
	/// Each setting has a pair of objects: the plain one is visible when the option is on and the
	/// gray one when it is off.
	/// </summary>
	GameObject obj_bgm;
	GameObject obj_bgm_gray;
	GameObject obj_effect_sound;
	GameObject obj_effect_sound_gray;
	GameObject obj_quality;
	GameObject obj_quality_gray;

	void Awake(){
		var exit = transform.Find("exit");
		this.obj_bgm = exit.Find("b_bgm").gameObject;
		this.obj_bgm_gray = exit.Find("b_bgm_gray").gameObject;
		this.obj_effect_sound = exit.Find("b_effect").gameObject;
		this.obj_effect_sound_gray = exit.Find("b_effect_gray").gameObject;
		this.obj_quality = exit.Find("b_quality").gameObject;
		this.obj_quality_gray = exit.Find("b_quality_gray").gameObject;

		// Both buttons of a pair call the same toggle, so whichever one is visible flips the
		// setting.
		CUIManager.add_button_event(exit.Find("b_bgm").gameObject, new EventDelegate(this.on_bgm));
		CUIManager.add_button_event(exit.Find("b_bgm_gray").gameObject, new EventDelegate(this.on_bgm));

		CUIManager.add_button_event(exit.Find("b_effect").gameObject, new EventDelegate(this.on_effect_sound));
		CUIManager.add_button_event(exit.Find("b_effect_gray").gameObject, new EventDelegate(this.on_effect_sound));

		CUIManager.add_button_event(exit.Find("b_quality").gameObject, new EventDelegate(this.on_quality));
		CUIManager.add_button_event(exit.Find("b_quality_gray").gameObject, new EventDelegate(this.on_quality));

		CUIManager.add_button_event(exit.Find("b_upload").gameObject, new EventDelegate(this.on_upload));
		CUIManager.add_button_event(exit.Find("b_download").gameObject, new EventDelegate(this.on_download));
		CUIManager.add_button_event(transform.Find("b_exit").gameObject, new EventDelegate(this.on_backbutton));
	}

	void on_bgm(){
		// The toggle runs before refresh_buttons so that the refresh reads the account after the
		// change.
		CSingletonMonobehaviour<CGameManager>.Instance.toggle_bgm();
		refresh_buttons();
	}

	void on_effect_sound(){
		CSingletonMonobehaviour<CGameManager>.Instance.toggle_effect_sound();
		refresh_buttons();
	}

	void on_quality(){
		CSingletonMonobehaviour<CGameManager>.Instance.toggle_quality();
		refresh_buttons();
	}

	void refresh_buttons(){
		// Only the value 1 counts as on; 0 or any other value shows the gray button.
		var is_bgm_on = CSingleton<CUserManager>.Instance.owner.account.option_bgm == 1;
		var is_effect_on = CSingleton<CUserManager>.Instance.owner.account.option_effect_sound == 1;
		var is_quality_on = CSingleton<CUserManager>.Instance.owner.account.option_quality == 1;

		this.obj_bgm.SetActive(is_bgm_on);
		this.obj_bgm_gray.SetActive(!is_bgm_on);

		this.obj_effect_sound.SetActive(is_effect_on);
		this.obj_effect_sound_gray.SetActive(!is_effect_on);

		this.obj_quality.SetActive(is_quality_on);
		this.obj_quality_gray.SetActive(!is_quality_on);
	}

	void on_close(){
		CSingletonMonobehaviour<CUIManager>.Instance.hide(UI_STATE.OPTION);
		CMainMenuUI.show();
	}

	void on_backbutton(){
		this.on_close();
	}

	void on_upload(){
		// This is assigned before save so the manager can show or hide the loading screen while
		// the upload runs.
		CSingletonMonobehaviour<CCloudSaveManager>.Instance.callback_visible_loading_ui = (flag) => {
			if (flag) {
				CSingletonMonobehaviour<CUIManager>.Instance.show(UI_STATE.LOADING);
			} else {
				CSingletonMonobehaviour<CUIManager>.Instance.hide(UI_STATE.LOADING);
			}
		};

		CSingletonMonobehaviour<CUIManager>.Instance.hide(UI_STATE.OPTION);
		// The result callback is set before save is called so it is in place when the save reports
		// back.
		CSingletonMonobehaviour<CCloudSaveManager>.Instance.on_callback_saved = this.on_callback_saved;
		CSingletonMonobehaviour<CCloudSaveManager>.Instance.save();
	}

	void on_callback_saved(bool result){
		if (result) {
			CSingletonMonobehaviour<CUIManager>.Instance.show(UI_STATE.POPUP_UPLOAD);
		} else {
			// On failure no popup is shown and the player goes straight back to the main menu.
			this.on_close();
		}
	}

	void on_download(){
		CSingletonMonobehaviour<CUIManager>.Instance.hide(UI_STATE.OPTION);
		CSingletonMonobehaviour<CCloudSaveManager>.Instance.on_callback_loaded = this.on_callback_loaded;
		CSingletonMonobehaviour<CCloudSaveManager>.Instance.load();
	}

	void on_callback_loaded(bool result){
		if (result) {
			CSingletonMonobehaviour<CUIManager>.Instance.show(UI_STATE.POPUP_DOWNLOAD);
		} else {
			this.on_close();
		}
	}

	public void refresh(){
		this.refresh_buttons();
	}

	public static void show(){
		// Other screens are cleared first, and refresh runs after show so the button pairs match
		// the current account values.
		CSingletonMonobehaviour<CUIManager>.Instance.hide_all();
		CSingletonMonobehaviour<CGameManager>.Instance.show_camera_effect(true);

		CSingletonMonobehaviour<CUIManager>.Instance.show(UI_STATE.OPTION);
		CSingletonMonobehaviour<CUIManager>.Instance.get_component<CGameOptionUI>().refresh();
	}
}
