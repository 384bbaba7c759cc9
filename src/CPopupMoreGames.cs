/*
 * Runs the more-games screen: each button opens a store page in the browser, and the exit button
 * returns to the main menu. The static show is the entry point; it turns on the camera effect,
 * hides every screen registered with CUIManager and then opens the MORE_GAME screen.
 */
using UnityEngine;

public class CPopupMoreGames : MonoBehaviour
{
    private void Awake()
    {
        // Each child must exist under this exact name, or Find returns null and the gameObject
        // access throws.
        CUIManager.add_button_event(transform.Find("b_xfire").gameObject, new EventDelegate(on_xfire));
        CUIManager.add_button_event(transform.Find("b_mose").gameObject, new EventDelegate(on_mose));
        CUIManager.add_button_event(transform.Find("b_homerun").gameObject, new EventDelegate(on_homerunking));
        CUIManager.add_button_event(transform.Find("b_zombie").gameObject, new EventDelegate(on_lastzombie));
        CUIManager.add_button_event(transform.Find("b_exit").gameObject, new EventDelegate(on_backbutton));
    }

    private void on_backbutton()
    {
        CMainMenuUI.show();
    }

    /// <summary>
    /// Each store handler just hands a fixed link to the platform.
    /// </summary>
    private void on_xfire()
    {
        Application.OpenURL("https://play.google.com/store/apps/details?id=com.ixdara.xfire");
    }

    private void on_mose()
    {
        Application.OpenURL("https://play.google.com/store/apps/details?id=com.ixdara.mosesmiracle");
    }

    private void on_homerunking()
    {
        Application.OpenURL("https://play.google.com/store/apps/details?id=com.ixdara.homerunking");
    }

    private void on_lastzombie()
    {
        Application.OpenURL("https://play.google.com/store/apps/details?id=com.ixdara.lastzombies");
    }

    /// <summary>
    /// hide_all comes before show, so only this screen is left open.
    /// </summary>
    public static void show()
    {
        CSingletonMonobehaviour<CGameManager>.Instance.show_camera_effect(true);
        CSingletonMonobehaviour<CUIManager>.Instance.hide_all();
        CSingletonMonobehaviour<CUIManager>.Instance.show(UI_STATE.MORE_GAME);
    }
}
