/*
 * Builds the in-app shop from the store table and handles leaving it. Awake creates one slot
 * component per table entry. show records which screen was open before, and the back button uses
 * that to either return to the main menu or just hide the shop over the upgrade screen.
 */
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;

public class CInappUI : MonoBehaviour {

	List<CInappSlotUI> slots;
	UI_STATE prev_state = UI_STATE.NONE;

	void Awake () {
		initialize_slots();	
		CUIManager.add_button_event(transform.Find("b_exit").gameObject, new EventDelegate(this.on_backbutton));
	}

	void initialize_slots(){
		slots = new List<CInappSlotUI>();

		var index = 0;
		// Entries fill the children slot1, slot2 and so on in the table's enumeration order. The
		// first missing child logs an error and stops the loop, so later entries get no slot.
		foreach (var one in CSingletonMonobehaviour<CTableManager>.Instance.store_inapp) {
			var reftable = one.Value;
			var obj_slot = this.transform.Find(string.Format("slot{0}", index + 1));
			if (obj_slot == null) {
				Debug.LogErrorFormat("Cannot find ui slot. index : {0}", index);
				break;
			}
			var ui = obj_slot.gameObject.AddComponent<CInappSlotUI>();
			ui.initialize();
			ui.refresh(reftable);
			slots.Add(ui);
			index++;
		}
	}

	public void close(){
		this.on_backbutton();
	}

	void on_backbutton(){
		switch (this.prev_state) {

			case UI_STATE.MAIN_MENU:
				// Main menu show hides everything else, which closes the shop too.
				CMainMenuUI.show();
				break;

			case UI_STATE.UPGRADE:
				CSingletonMonobehaviour<CUIManager>.Instance.hide(UI_STATE.INAPP_SHOP);
				break;

			default:
				CSingletonMonobehaviour<CUIManager>.Instance.hide(UI_STATE.INAPP_SHOP);
				break;
		}
	}

	public void refresh(UI_STATE prev_state){
		this.prev_state =  prev_state;
	}

	public static void show(){
		var prev_state = UI_STATE.NONE;
		// The main menu is checked first, and only in that case are other screens hidden, so an
		// open upgrade screen stays beneath the shop.
		if (CSingletonMonobehaviour<CUIManager>.Instance.get_object(UI_STATE.MAIN_MENU).activeSelf) {
			prev_state = UI_STATE.MAIN_MENU;
			CSingletonMonobehaviour<CUIManager>.Instance.hide_all();
		} else if (CSingletonMonobehaviour<CUIManager>.Instance.get_object(UI_STATE.UPGRADE).activeSelf) {
			prev_state = UI_STATE.UPGRADE;
		}

		CSingletonMonobehaviour<CGameManager>.Instance.show_camera_effect(true);

		CCoinUI.show();
		CSingletonMonobehaviour<CUIManager>.Instance.show(UI_STATE.INAPP_SHOP);
		CSingletonMonobehaviour<CUIManager>.Instance.get_component<CInappUI>().refresh(prev_state);
	}
}
