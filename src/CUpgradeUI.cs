/*
 * Runs the character upgrade and shop screen. show hides every other screen, opens this one and
 * calls refresh. refresh updates the owned, total and fuel labels, rebuilds the character list
 * from a template, fills the stats panel for the active character and switches to the shop music.
 * Highlighting a character updates the purchase zone and the stats panel. Going back applies the
 * active character to the game manager before returning to the main menu.
 */
using UnityEngine;

public class CUpgradeUI : MonoBehaviour
{
	UILabel label_coin;
	UILabel label_cash;	
	UILabel label_have_quantity;
	UILabel label_total_quantity;	
	UILabel label_fuel; 
	
	CCharacterShopList character_list;
	CUpgradeStatusUI current_upgrade_status;
	CCharacterPurchaseZone purchase_zone;
	
	void Awake()
	{
		var no_text = transform.Find("no");
		label_have_quantity = no_text.Find("have").GetComponent<UILabel>();
		label_total_quantity = no_text.Find("all").GetComponent<UILabel>();
		
		current_upgrade_status = gameObject.AddComponent<CUpgradeStatusUI>();
		purchase_zone = gameObject.AddComponent<CCharacterPurchaseZone>();
		
		label_fuel = transform.Find("gas/Label").GetComponent<UILabel>();
		
		CUIManager.add_button_event( transform.Find("b_exit").gameObject, new EventDelegate(on_backbutton) );
	}
	
	private void destroy()
	{
		// With no list built yet there is nothing to release.
		if( character_list == null )
		{
			return;
		}
		
		CSingletonMonobehaviour<CCharacterResourceManager>.Instance.clear_all();
		// The list is destroyed at once, not at the end of the frame, so the new clone from
		// remake_list never sits beside the old one.
		DestroyImmediate(character_list.gameObject);
		character_list = null;
	}
	
	public void remake_list()
	{
		destroy();
		
		
		
		// The "Scroll View" child is a template that stays inactive. Each rebuild clones it and
		// points the drag zone at the clone.
		var list = transform.Find("character_view").Find("Scroll View").gameObject;
		var zone = transform.Find("character_view").Find("Scroll Zone").GetComponent<UIDragScrollView>();
		
		list.SetActive(true);
		var obj = Instantiate(list) as GameObject;
		obj.SetActive(true);
		// Setting the parent keeps the world transform, so scale and local position are reset
		// afterward to match the template's slot.
		obj.transform.parent = list.transform.parent;
		obj.transform.localScale = Vector3.one;
		obj.transform.localPosition = Vector3.zero;
		zone.scrollView = obj.GetComponent<UIScrollView>();
		character_list = obj.AddComponent<CCharacterShopList>();
		character_list.make_list(CHARACTER_FILTER_TYPE.ALL);
		list.SetActive(false);
	}
	
	public void refresh()
	{
		refresh_userinfo();
		// remake_list must run before character_list.refresh, because the list field is null until
		// it is built.
		remake_list();
		character_list.refresh();
		
		current_upgrade_status.refresh(CSingleton<CUserManager>.Instance.owner.account.char_inventory.get_activated_character());
		
		CSoundUtility.stop("bgm_main");
		CSoundUtility.play_keep("bgm_shop");
	}
	
	private void refresh_userinfo()
	{
		CCoinUI.show();

		var quantity = CSingleton<CUserManager>.Instance.owner.account.char_inventory.characters.Count;
		label_have_quantity.text = quantity.ToString();
        label_total_quantity.text = CSingletonMonobehaviour<CTableManager>.Instance.characters.Count.ToString();

        int begin_fuel = (int)RefGlobal.find("f_begin_fuel_b").val;
		// The fuel bonus is owned count times a table value, so 4 characters at 5 show "+20%".
		label_fuel.text = string.Format("+{0}%", quantity * begin_fuel );
     }
	
	
	
	private void on_backbutton()
	{
		CSingletonMonobehaviour<CGameManager>.Instance.on_change_character(
		   CSingleton<CUserManager>.Instance.owner.account.char_inventory.get_activated_character());
		CMainMenuUI.show();
	}
	
	public void on_character_highlighted( RefCharacter refchar )
	{
		purchase_zone.refresh(refchar);
		current_upgrade_status.refresh(refchar);
	}
	
	public void refresh_character_state( RefCharacter refchar )
	{
		refresh_userinfo();
		purchase_zone.refresh(refchar);
	}
	
	public static void show()
	{
		// hide_all runs first so only this screen stays open, and the list is rebuilt each time
		// the screen is shown.
		CSingletonMonobehaviour<CUIManager>.Instance.hide_all();
		CSingletonMonobehaviour<CUIManager>.Instance.show(UI_STATE.UPGRADE);
		CSingletonMonobehaviour<CUIManager>.Instance.get_component<CUpgradeUI>().refresh();
		
		CCoinUI.show();
	}
}
