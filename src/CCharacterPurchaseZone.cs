/*
 * Shows the purchase controls for one character in the shop. refresh stores the character and,
 * from the owner's state for it, turns on one of the unlock, buy or play buttons and fills its
 * cost label. Buy opens a confirmation popup whose OK callback asks the contents engine to buy.
 * Play switches to the character and returns to the main menu. Both handlers use the stored
 * character, so refresh must run before either button is pressed.
 */
using UnityEngine;

public class CCharacterPurchaseZone : MonoBehaviour
{
    private GameObject button_unlock;
    private UILabel label_unlock_cost;
    
    private GameObject button_buy;
    private UILabel label_buy_cost;

    private GameObject button_play;

    private void Awake()
    {
	button_unlock = transform.Find("b_unlock").gameObject;
	label_unlock_cost = button_unlock.transform.Find("txt").GetComponent<UILabel>();

	button_buy = transform.Find("b_buy").gameObject;
	label_buy_cost = button_buy.transform.Find("txt").GetComponent<UILabel>();

	button_play = transform.Find("b_play").gameObject;

	CUIManager.add_button_event(button_buy, new EventDelegate(on_buy));
	CUIManager.add_button_event(button_play, new EventDelegate(on_play));
    }

    /// <summary>
    /// Set by refresh and read by on_buy's callback and on_play; null until the first refresh.
    /// </summary>
    private RefCharacter refcharacter = null;
    public void refresh(RefCharacter refchar)
    {
	refcharacter = refchar;

	SHOP_CHARACTER_STATE state = CCharacterStateChecker.get_state(CSingleton<CUserManager>.Instance.owner, refchar.refitem.idx);
	// A state not listed in the switch leaves the buttons as they were.
	switch(state)
	{
	    case SHOP_CHARACTER_STATE.HAVE:
		button_unlock.SetActive(false);
		button_buy.SetActive(false);
		button_play.SetActive(true);
		break;

	    case SHOP_CHARACTER_STATE.LOCK:
		button_unlock.SetActive(true);
		label_unlock_cost.text = CGameUtility.convert_to_comma(refchar.unlock_cost);
		
		button_buy.SetActive(false);
		button_play.SetActive(false);
		break;

	    case SHOP_CHARACTER_STATE.OPEN:
		button_unlock.SetActive(false);
		
		button_buy.SetActive(true);
		label_buy_cost.text = CGameUtility.convert_to_comma(refchar.buy_cost);
		
		button_play.SetActive(false);
		break;
	}
    }

    private void on_buy()
    {
	CPopupBuy.show();
	// The callback is set after show, on the popup component held by the UI manager; a false
	// result from request_buy shows the not-enough-coin popup, and a true one makes the upgrade UI
	// redraw this character's state.
	CSingletonMonobehaviour<CUIManager>.Instance.get_component<CPopupBuy>().callback_ok = () =>
	{
	    if (!CSingleton<CCharacterContentsEngine>.Instance.request_buy(refcharacter))
	    {
		CSingletonMonobehaviour<CUIManager>.Instance.show(UI_STATE.POPUP_NOT_ENOUGH_COIN);
	    }
	    else
	    {
		CSingletonMonobehaviour<CUIManager>.Instance.get_component<CUpgradeUI>().refresh_character_state(refcharacter);
	    }
	};
    }

    private void on_play()
    {
	CSingletonMonobehaviour<CGameManager>.Instance.on_change_character(refcharacter);
	// Every UI is hidden before the main menu is shown, so only the menu remains; it is then
	// refreshed to reflect the newly chosen character.
	CSingletonMonobehaviour<CUIManager>.Instance.hide_all();
	CSingletonMonobehaviour<CUIManager>.Instance.show(UI_STATE.MAIN_MENU);
	CSingletonMonobehaviour<CUIManager>.Instance.get_component<CMainMenuUI>().refresh();
    }
}
