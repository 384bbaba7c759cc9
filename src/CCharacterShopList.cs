/*
 * Builds and drives the character carousel in the shop. make_list clones a template slot under the
 * grid for each character in table order; after a frame it hides the template and refreshes the
 * cover flow. refresh attaches each slot's 3D model, shrinks every slot except the active
 * character's, scrolls to the active one and tells the upgrade UI. As the cover flow's observer,
 * the class highlights the slot that becomes centred, unhighlights the previous one, and reports
 * the centred character to the upgrade UI.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class CCharacterShopList : MonoBehaviour, ICoverFlowOnCenterObserver
{
    /// <summary>
    /// Template slot in the grid; it is cloned once per character and deactivated after the clones
    /// exist.
    /// </summary>
    private GameObject original_slot;
    private CCoverFlow coverflow;
    private List<CCharacterShopSlot> slots;
    private CScrollViewController scroll_view_controller;
    private UIGrid grid;

    private void Awake()
    {
	Transform t = transform;
	grid = t.Find("UIGrid").GetComponent<UIGrid>();
	
	coverflow = t.GetComponentInChildren<CCoverFlow>();
	coverflow.register_observer(this);

	original_slot = grid.transform.Find("slot").gameObject;
	slots = new List<CCharacterShopSlot>();
	scroll_view_controller = gameObject.AddComponent<CScrollViewController>();
    }

    public void make_list(CHARACTER_FILTER_TYPE filter)
    {
	// Slots follow the order given by RefCharacter.get_ordered_list.
	List<RefCharacter> ref_chars = RefCharacter.get_ordered_list();
	update_ui_list(ref_chars);
    }

    public CCharacterShopSlot find_slot(RefCharacter refcharacter)
    {
	return slots.Find((CCharacterShopSlot obj) => { return obj.refcharacter == refcharacter; } );
    }

    private void update_ui_list(List<RefCharacter> characters)
    {
	for(int i=0; i<characters.Count; i++)
	{
	    GameObject slot = GameObject.Instantiate(original_slot) as GameObject;
	    // Assigning transform.parent keeps the world transform, so localScale is reset to one
	    // right after reparenting.
	    slot.transform.parent = original_slot.transform.parent;
	    slot.transform.localScale = Vector3.one;

	    // Each clone gets its own CCharacterShopSlot bound to one character and is added to slots,
	    // the list that refresh and find_slot work on.
	    CCharacterShopSlot s = slot.AddComponent<CCharacterShopSlot>();
	    s.set_character(characters[i]);
	    slots.Add(s);
	}
	
	// Hiding the template and refreshing the cover flow wait for the end of the frame, so the new
	// clones are in place first.
	StartCoroutine(routine_reposition());
    }
    
    private IEnumerator routine_reposition()
    {
	yield return new WaitForEndOfFrame();
	
	original_slot.SetActive(false);
	coverflow.refresh();
    }

    public void refresh()
    {
	// Stays 0, the first slot, if no slot holds the activated character; refresh needs at least
	// one slot because it indexes slots with this value.
	int current_show_slot_idx = 0;
	CUser user = CSingleton<CUserManager>.Instance.owner;
	for(int i=0; i<slots.Count; i++)
	{
	   slots[i].link_character();
	   slots[i].gameObject.SetActive(true);
	   slots[i].GetComponentInChildren<CPlayerAnimationController>().play("Idle");

	   // The slot of the activated character becomes the scroll target and is not shrunk here;
	   // every other slot is unhighlighted with its current shop state.
	   if (user.account.char_inventory.activated_character == slots[i].refcharacter.refitem.idx)
	   {
	       current_show_slot_idx = i;
	   }
	   else
	   {
	       SHOP_CHARACTER_STATE state = CCharacterStateChecker.get_state(user, slots[i].refcharacter.refitem.idx);
	       slots[i].GetComponent<CCharacterShopSlot>().highlight(false, state);
	   }
	}

	coverflow.refresh();
	grid.Reposition();
	scroll_view_controller.set_scroll_focus(current_show_slot_idx);
	// The upgrade UI shows the active character's details right away, without waiting for a
	// centring callback.
	CSingletonMonobehaviour<CUIManager>.Instance.get_component<CUpgradeUI>().on_character_highlighted(slots[current_show_slot_idx].refcharacter);
    }

    void ICoverFlowOnCenterObserver.on_centered(GameObject centered_object, GameObject prev_centered_object)
    {
	// CCoverFlow calls this when the centred object changes; prev_centered_object is null when
	// there was no earlier one.
	highlight(centered_object, prev_centered_object);
    }

    private void highlight(GameObject centered_object, GameObject prev_centered_object)
    {
	// Both the centred and the previous object are expected to carry a CCharacterShopSlot, because
	// its refcharacter is read without a null check.
	CCharacterShopSlot slot = centered_object.GetComponent<CCharacterShopSlot>();
	
	SHOP_CHARACTER_STATE state = CCharacterStateChecker.get_state(CSingleton<CUserManager>.Instance.owner, slot.refcharacter.refitem.idx);
	centered_object.GetComponent<CCharacterShopSlot>().highlight(true, state);
	
	if (prev_centered_object != null)
	{
	    CCharacterShopSlot prev_slot = prev_centered_object.GetComponent<CCharacterShopSlot>();
	
	    SHOP_CHARACTER_STATE prev_state = CCharacterStateChecker.get_state(CSingleton<CUserManager>.Instance.owner, prev_slot.refcharacter.refitem.idx);
	    prev_slot.highlight(false, prev_state);
	}
	
	// The upgrade UI follows whichever character is centred.
	CSingletonMonobehaviour<CUIManager>.Instance.get_component<CUpgradeUI>().on_character_highlighted(slot.refcharacter);
    }
}
