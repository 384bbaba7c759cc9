/*
 * Handles the not-enough-coins popup: cancel closes it, and OK closes it and then opens the in-app
 * shop.
 */
using UnityEngine;

public class CPopupNotenoughCoin : MonoBehaviour
{
	void Awake()
	{
        CUIManager.add_button_event(transform.Find("exit/b_ok").gameObject, new EventDelegate(on_ok));
        CUIManager.add_button_event(transform.Find("exit/b_cancel").gameObject, new EventDelegate(on_backbutton));
	}

    private void on_backbutton()
    {
        CSingletonMonobehaviour<CUIManager>.Instance.hide(UI_STATE.POPUP_NOT_ENOUGH_COIN);
    }

    private void on_ok()
    {
        // The popup is hidden first, so the shop opens with it gone.
        CSingletonMonobehaviour<CUIManager>.Instance.hide(UI_STATE.POPUP_NOT_ENOUGH_COIN);
        CInappUI.show();
    }
}
