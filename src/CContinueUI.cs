/*
 * Continue prompt whose OK and cancel buttons are wired by child name through CGameUtility. Cancel
 * hides the CONTINUE UI and asks the game manager for the result screen.
 */
using UnityEngine;

public class CContinueUI : MonoBehaviour
{
    private void Awake()
    {
	CGameUtility.add_button_event(CGameUtility.find_in(gameObject, "button_ok"), gameObject, "on_ok");
	CGameUtility.add_button_event(CGameUtility.find_in(gameObject, "button_cancel"), gameObject, "on_cancel");
    }

    private void on_ok()
    {
    }

    private void on_cancel()
    {
	CSingletonMonobehaviour<CUIManager>.Instance.hide(UI_STATE.CONTINUE);
	CSingletonMonobehaviour<CGameManager>.Instance.show_gameresult_ui();
    }

    /// <summary>
    /// Lets an on_backbutton message act like the cancel button.
    /// </summary>
    private void on_backbutton()
    {
	on_cancel();
    }
}
