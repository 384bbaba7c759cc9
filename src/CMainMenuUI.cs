/*
 * Runs the main menu. Awake caches the logo, start, booster and more-games objects and wires every
 * button to a screen or game-manager call. show turns the camera effect off, hides other screens,
 * shows the menu and calls refresh. refresh updates the booster button, coin bar, ad state and
 * banner, and stops all sounds.
 */
using UnityEngine;
using DG.Tweening;

public class CMainMenuUI : MonoBehaviour {
	UISprite sprite_logo;
	GameObject button_stage;
	GameObject obj_moregames;
	GameObject button_start;

	void Awake(){
		sprite_logo = transform.Find("logo").GetComponent<UISprite>();
		button_stage = transform.Find("b_stage").gameObject;
		CUIManager.add_button_event(transform.Find("b_start").gameObject, new EventDelegate(this.on_start));
		CUIManager.add_button_event(transform.Find("b_car").gameObject, new EventDelegate(this.on_car));

		button_start = transform.Find("b_start").gameObject;

		obj_moregames = transform.Find("b_more").gameObject;

		var top = transform.Find("top");
		CUIManager.add_button_event(top.Find("b_rank").gameObject, new EventDelegate(this.on_rank));
		CUIManager.add_button_event(top.Find("b_achive").gameObject, new EventDelegate(this.on_achieve));
		CUIManager.add_button_event(top.Find("b_option").gameObject, new EventDelegate(this.on_option));

		CUIManager.add_button_event(this.button_stage, new EventDelegate(this.on_starting_booster));
		CUIManager.add_button_event(this.obj_moregames, new EventDelegate(this.on_moregames));
	}

	void Update(){
		// This runs every frame, so any code that disables the start button's collider is undone
		// on the next frame.
		button_start.GetComponent<Collider>().enabled = true;
	}

	void on_start(){
		CSingletonMonobehaviour<CGameManager>.Instance.restart();
	}

	void on_moregames(){
		CPopupMoreGames.show();
	}

	void on_starting_booster(){
		CPopupJump.show();
	}

	void on_rank(){
		CSingletonMonobehaviour<CGameManager>.Instance.gamecenter.show_leaderboard();
	}

	void on_achieve(){
		CSingletonMonobehaviour<CGameManager>.Instance.gamecenter.show_achievement();
	}

	void on_option(){
		CGameOptionUI.show();
	}

	void on_car(){
		CUpgradeUI.show();
	}

	public void refresh(){
		this.sprite_logo.MakePixelPerfect();
		// The booster button is visible only when the owner can use the starting booster.
		bool can_use_starting_booster = CSingleton<CUserManager>.Instance.owner.can_use_starting_booster();
		button_stage.SetActive(can_use_starting_booster);
		refresh_coin();
		CSingletonMonobehaviour<CGameManager>.Instance.refresh_ad_state();
		CSingletonMonobehaviour<CAdMobManager>.Instance.ShowBanner();
		CSoundUtility.stop_all();
	}

	void refresh_coin(){
		// The coin bar is shown as well as refreshed, because hide_all in show has just hidden it.
		CSingletonMonobehaviour<CUIManager>.Instance.show(UI_STATE.COIN);
		CSingletonMonobehaviour<CUIManager>.Instance.get_component<CCoinUI>().refresh_coin();
	}

	void on_backbutton(){
		CExitUI.show();
	}

	public static void show(){
		CSingletonMonobehaviour<CGameManager>.Instance.show_camera_effect(false);
		// Hiding comes first so that refresh, which shows the coin bar, leaves the coin bar
		// visible.
		CSingletonMonobehaviour<CUIManager>.Instance.hide_all();
		CSingletonMonobehaviour<CUIManager>.Instance.show(UI_STATE.MAIN_MENU);
		CSingletonMonobehaviour<CUIManager>.Instance.get_component<CMainMenuUI>().refresh();
	}
}
