/*
 * Exit confirmation popup. The static show records which main screen is active, turns on the
 * camera effect, hides every UI and shows the popup. The popup's refresh pauses the game with
 * timeScale 0 and stores that screen. OK quits; cancel or the back button restores the time scale,
 * reopens the stored screen and then hides the popup.
 */
using UnityEngine;

public class CExitUI : MonoBehaviour 
{
    /// <summary>
    /// The screen that was active when the popup opened; set by refresh and read by
    /// restore_prev_ui.
    /// </summary>
    private UI_STATE prev_state;
	
    private void Awake()
    {
	Transform t = transform.Find("exit");
	CUIManager.add_button_event(t.Find("b_ok").gameObject, new EventDelegate(on_ok));
	CUIManager.add_button_event(t.Find("b_cancel").gameObject, new EventDelegate(on_cancel));
    }

    private void on_ok()
    {
	CGameUtility.quit();
    }

    private void on_cancel()
    {
	restore_prev_ui();
    }

    private void on_backbutton()
    {
	on_cancel();
    }

    private void restore_prev_ui()
    {
	Time.timeScale = 1.0f;  // 기존 원상 복구

	// For NONE or any other state no screen is reopened and only the popup is hidden; the camera
	// effect is switched off for the main menu and play, but not for the game result.
	switch(prev_state)
	{
	    case UI_STATE.MAIN_MENU:
		CMainMenuUI.show();
		CSingletonMonobehaviour<CGameManager>.Instance.show_camera_effect(false);
		break;

	    case UI_STATE.PLAY:
		CPlayUI.show();
		CSingletonMonobehaviour<CGameManager>.Instance.show_camera_effect(false);
		break;

	    case UI_STATE.GAME_RESULT:
		CGameOverUI.show();
		break;
	}
	
	CSingletonMonobehaviour<CUIManager>.Instance.hide(UI_STATE.POPUP_EXIT);
    }

    public void refresh(UI_STATE current_state)
    {
	Time.timeScale = 0.0f;
	prev_state = current_state;
    }

    /// <summary>
    /// Checks run in a fixed order, so MAIN_MENU wins if several screens are active; all three UI
    /// objects must exist, because get_object's result is used without a null check.
    /// </summary>
    private static UI_STATE get_current_ui_state()
    {
	if (CSingletonMonobehaviour<CUIManager>.Instance.get_object(UI_STATE.MAIN_MENU).activeSelf)
	    return UI_STATE.MAIN_MENU;
	
	if (CSingletonMonobehaviour<CUIManager>.Instance.get_object(UI_STATE.PLAY).activeSelf)
	    return UI_STATE.PLAY;

	if (CSingletonMonobehaviour<CUIManager>.Instance.get_object(UI_STATE.GAME_RESULT).activeSelf)
	    return UI_STATE.GAME_RESULT;
	
	return UI_STATE.NONE;
    }

    public static void show()
    {
	// Read before hide_all; after it every check would fail and the result would be NONE.
	UI_STATE current_state = get_current_ui_state();

	CSingletonMonobehaviour<CGameManager>.Instance.show_camera_effect(true);
	CSingletonMonobehaviour<CUIManager>.Instance.hide_all();
	CSingletonMonobehaviour<CUIManager>.Instance.show(UI_STATE.POPUP_EXIT);
	CSingletonMonobehaviour<CUIManager>.Instance.get_component<CExitUI>().refresh(current_state);
    }
}
