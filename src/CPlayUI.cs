/*
 * Runs the in-game HUD. initialize caches the distance, speed, fuel, HP and siren widgets, adds
 * helper components to them, wires the siren and left/right touch buttons, and subscribes handlers
 * to game event notifier events. Those handlers then update the labels and widgets as the game
 * raises events. show hides other screens, shows the HUD and coin bar, and hides the coin bar's
 * in-app button during play.
 */
using UnityEngine;
using DG.Tweening;

public class CPlayUI : MonoBehaviour {
	COverlappedNumberUI current_distance;
	UILabel best_distance;
	COverlappedNumberUI current_speed;
	GameObject obj_newrecord;
	GameObject obj_newrecord_sprite;
	CPlayerFuelUI fuel;
	CPlayerHPUI hp_slot;
	CSirenEnableUI siren_enabled;
	GameObject obj_siren_on;

	/// <summary>
	/// This is called explicitly rather than from Awake, so events raised before it runs do not
	/// reach this HUD.
	/// </summary>
	public void initialize(){
		current_distance = transform.Find("distance").gameObject.AddComponent<COverlappedNumberUI>();
		best_distance = transform.Find("best_no").gameObject.GetComponent<UILabel>();
		current_speed = transform.Find("speed").gameObject.AddComponent<COverlappedNumberUI>();
		obj_newrecord = transform.Find("new_record").gameObject;
		// The record markers start hidden and appear only through on_new_record.
		obj_newrecord.SetActive(false);
		obj_newrecord_sprite = transform.Find("Sprite").gameObject;
		obj_newrecord_sprite.SetActive(false);
		fuel = transform.Find("fuel").gameObject.AddComponent<CPlayerFuelUI>();
		hp_slot = transform.Find("light").gameObject.AddComponent<CPlayerHPUI>();
		siren_enabled = transform.Find("siren").gameObject.AddComponent<CSirenEnableUI>();
		obj_siren_on = siren_enabled.transform.Find("siren_on").gameObject;

		CUIManager.add_button_event(obj_siren_on, new EventDelegate(this.on_siren));
		CUIManager.add_button_event(transform.Find("left").gameObject, new EventDelegate(this.on_left));
		CUIManager.add_button_event(transform.Find("right").gameObject, new EventDelegate(this.on_right));

		CGameEventNotifier.update_best_distance += this.refresh_best_distance;
		CGameEventNotifier.update_distance += this.update_distance;
		CGameEventNotifier.update_stage += this.update_stage;
		CGameEventNotifier.update_mileage_progress += this.update_progress;
		CGameEventNotifier.update_coin += this.update_coin;
		CGameEventNotifier.on_new_record += this.on_new_record;
		CGameEventNotifier.update_combo_count += this.update_combo_count;
		CGameEventNotifier.update_player_current_speed += this.update_current_speed;
		CGameEventNotifier.update_player_hp += update_player_hp;
		CGameEventNotifier.update_energy_siren += update_energy_siren;
	}

	void on_siren(){
		CSingletonMonobehaviour<CGameManager>.Instance.request_booster();
	}

	public void refresh(){
	}

	public void refresh_best_distance(int no, bool is_new){
		best_distance.text = CGameUtility.convert_to_comma(no);
	}

	void update_energy_siren(int current_energy, int total_energy, int current_siren, int total_siren, bool is_tweening){
		UnityEngine.Debug.LogFormat("update energy siren : {0}, {1}", current_energy, total_energy);
		// Zero or negative sirens hide the activate button and set the energy without a tween,
		// then return.
		if (current_siren <= 0) {
			this.obj_siren_on.SetActive(false);
			this.siren_enabled.refresh(current_siren, total_siren);
			this.siren_enabled.force_refresh_energy(current_energy, total_energy);
			return;
		}

		this.obj_siren_on.SetActive(true);
		// The siren widget is activated only here; the zero-siren branch leaves its active state
		// unchanged.
		this.siren_enabled.gameObject.SetActive(true);

		// is_tweening chooses between an animated and an immediate energy update.
		if (is_tweening) {
			this.siren_enabled.refresh_energy(current_energy, total_energy);
		} else {
			this.siren_enabled.force_refresh_energy(current_energy, total_energy);
		}

		this.siren_enabled.refresh(current_siren, total_siren);
	}

	void update_player_hp(int current, int total){
		 hp_slot.update_slot(current);
	}

	void update_current_speed(float speed){
		// The cast truncates, so 87.9 shows as "87".
		this.current_speed.refresh(string.Format("{0}", (int)speed));
	}

	void update_distance(int distance){
		current_distance.refresh(CGameUtility.convert_to_comma(distance));
	}

	void update_stage(int stage){

	}

	void update_progress(float amount){
	}

	void update_coin(long coin){
	}

	void on_new_record(){
		// Turning each object off and on again re-runs Unity's OnDisable and OnEnable, so effects
		// on these objects restart on every new record.
		obj_newrecord.SetActive(false);
		obj_newrecord.SetActive(true);
		obj_newrecord_sprite.SetActive(false);
		obj_newrecord_sprite.SetActive(true);
	}

	void hide_all_combo(){

	}

	void update_combo_count(int step, int count){
	}

	void on_backbutton(){
		CExitUI.show();
	}

	void on_left(){
		// The two flags mark which side was touched: left passes true, false and right passes
		// false, true.
		CSingletonMonobehaviour<CGameManager>.Instance.on_touch(true, false);
	}

	void on_right(){
		CSingletonMonobehaviour<CGameManager>.Instance.on_touch(false, true);
	}

	public static void show(){
		CSingletonMonobehaviour<CUIManager>.Instance.hide_all();
		CSingletonMonobehaviour<CUIManager>.Instance.show(UI_STATE.PLAY);
		CSingletonMonobehaviour<CUIManager>.Instance.get_component<CPlayUI>().refresh();
		CCoinUI.show();
		CSingletonMonobehaviour<CUIManager>.Instance.get_component<CCoinUI>().show_inapp_button(false);
	}
}
