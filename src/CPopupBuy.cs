/*
 * Implements a confirmation popup: OK hides the popup and then runs callback_ok, while cancel only
 * hides it.
 */
using UnityEngine;
using DG.Tweening;

public class CPopupBuy : MonoBehaviour {
	/// <summary>
	/// Defaults to a no-op so OK works before any caller sets it, and the last assigned action
	/// stays until it is replaced.
	/// </summary>
	public System.Action callback_ok = () => {};

	void Awake () {
		CUIManager.add_button_event(transform.Find("exit/b_ok").gameObject, new EventDelegate(this.on_ok));
		CUIManager.add_button_event(transform.Find("exit/b_cancel").gameObject, new EventDelegate(this.on_backbutton));
	}

	void on_ok(){
		CSingletonMonobehaviour<CUIManager>.Instance.hide(UI_STATE.POPUP_BUY);
		this.callback_ok();
	}

	void on_backbutton(){
		CSingletonMonobehaviour<CUIManager>.Instance.hide(UI_STATE.POPUP_BUY);
	}

	public static void show(){
		CSingletonMonobehaviour<CUIManager>.Instance.show(UI_STATE.POPUP_BUY);
	}

}
