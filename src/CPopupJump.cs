/*
 * Implements the starting-booster popup. The player either pays the booster cost in coins or
 * watches a rewarded video, and either path restarts the game and then requests the starting
 * booster. show clears other screens, shows the coin bar and the popup, and refresh writes the
 * current cost to the coin button. Cancel and back both return to the main menu.
 */
using UnityEngine;

public class CPopupJump : MonoBehaviour {
	UILabel label_cost;

	void Awake () {
		var jump = transform.Find("jump");
		this.label_cost = jump.Find("b_coin/Label").GetComponent<UILabel>();
		CUIManager.add_button_event(jump.Find("b_cancel").gameObject, new EventDelegate(this.on_cancel));
		CUIManager.add_button_event(jump.Find("b_coin").gameObject, new EventDelegate(this.on_coin));
		CUIManager.add_button_event(jump.Find("b_ad").gameObject, new EventDelegate(this.on_ad));
	}

	void on_backbutton(){
		this.on_cancel();
	}

	void on_cancel(){
		CSingletonMonobehaviour<CUIManager>.Instance.hide(UI_STATE.POPUP_JUMP);
		CMainMenuUI.show();
	}

	void on_coin(){
		// The cost is computed again here rather than taken from the label.
		var cost = CSingleton<CUserManager>.Instance.owner.calculate_booster_cost();
		CSingleton<CUserManager>.Instance.owner.decrease_coin(cost);
		this.on_start();
	}

	void on_ad(){
		CVideoAdManager.OnRewardedVideoFinished = this.on_video_result;
		CSingletonMonobehaviour<CVideoAdManager>.Instance.show_video_ad();
	}

	void on_video_result(bool is_success){
		// A failed or skipped video leaves the popup open with nothing charged.
		if (is_success) {
			this.on_start();
		}
	}

	void on_start(){
		// restart comes first, and then the booster is requested for the new run.
		CSingletonMonobehaviour<CGameManager>.Instance.restart();
		CSingletonMonobehaviour<CGameManager>.Instance.request_starting_booster();
	}

	public void refresh(){
		var cost = CSingleton<CUserManager>.Instance.owner.calculate_booster_cost();
		this.label_cost.text = CGameUtility.convert_to_comma(cost);
	}

	public static void show(){
		CSingletonMonobehaviour<CUIManager>.Instance.hide_all();
		CSingletonMonobehaviour<CGameManager>.Instance.show_camera_effect(true);
		CSingletonMonobehaviour<CUIManager>.Instance.show(UI_STATE.COIN);
		CSingletonMonobehaviour<CUIManager>.Instance.get_component<CCoinUI>().refresh_coin();
		CSingletonMonobehaviour<CUIManager>.Instance.show(UI_STATE.POPUP_JUMP);
		CSingletonMonobehaviour<CUIManager>.Instance.get_component<CPopupJump>().refresh();
	}
}
