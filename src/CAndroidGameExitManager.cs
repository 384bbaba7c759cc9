/*
 * Routes the Escape key, which is the Android back button, to whichever UI should react.
 * initialize fills two lists once: states that handle back themselves, and states where back opens
 * the exit popup. Update polls the key and calls backbutton_touched. That method first tries the
 * UI manager's most recently opened UI, then the first created and active BACK state in list
 * order, and finally the exit popup when an EXIT state is showing. initialize must run before the
 * first key release, because backbutton_touched reads the dictionary without a null check.
 */
using UnityEngine;
using System.Collections.Generic;

public class CAndroidGameExitManager : MonoBehaviour
{
    private enum BEHAVIOUR_TYPE
    {
	BACK,
	EXIT
    }
    
    /// <summary>
    /// Maps each behaviour to the UI states it covers; stays null until initialize runs.
    /// </summary>
    private Dictionary<BEHAVIOUR_TYPE, List<UI_STATE>> behaviours;
    private List<UI_STATE> ignored_back_button;

    public void initialize()
    {
	// Repeated initialize calls return here, so the lists are never filled twice.
	if (behaviours != null)
	    return;
	
	behaviours = new Dictionary<BEHAVIOUR_TYPE, List<UI_STATE>>();

	behaviours.Add(BEHAVIOUR_TYPE.EXIT, new List<UI_STATE>());
	behaviours[BEHAVIOUR_TYPE.EXIT].Add(UI_STATE.PLAY);
	
	behaviours.Add(BEHAVIOUR_TYPE.BACK, new List<UI_STATE>());

	// The order added here is the priority order of the fallback scan in backbutton_touched: if
	// OPTION and MAIN_MENU are both active, OPTION receives the message.
	List<UI_STATE> states = behaviours[BEHAVIOUR_TYPE.BACK];
	states.Add(UI_STATE.INAPP_SHOP);
	states.Add(UI_STATE.POPUP_JUMP);
	states.Add(UI_STATE.OPTION);
	states.Add(UI_STATE.POPUP_EXIT);
	states.Add(UI_STATE.MAIN_MENU);
	states.Add(UI_STATE.GAME_RESULT);
	states.Add(UI_STATE.UPGRADE);
	states.Add(UI_STATE.POPUP_NOT_ENOUGH_COIN);
	states.Add(UI_STATE.POPUP_DOWNLOAD);
	states.Add(UI_STATE.POPUP_UPLOAD);
	states.Add(UI_STATE.MORE_GAME);
	states.Add(UI_STATE.POPUP_BUY);
    }

    private void Update()
    {
	if (Input.GetKeyUp(KeyCode.Escape))
	{
	    backbutton_touched();
	}
    }

    public void backbutton_touched()
    {
	// True when the UI manager's most recently opened UI is one of the BACK states.
	bool has_latest_opened = behaviours[BEHAVIOUR_TYPE.BACK].Exists( (UI_STATE obj) => 
	    { return (obj == CSingletonMonobehaviour<CUIManager>.Instance.latest_opened_ui); });
	
	if (has_latest_opened)
	{
	    GameObject latest_ui_object = CSingletonMonobehaviour<CUIManager>.Instance.get_object(CSingletonMonobehaviour<CUIManager>.Instance.latest_opened_ui);
	    // SendMessage calls an on_backbutton method on any component of that object, such as the
	    // private handlers in CExitUI.
	    latest_ui_object.SendMessage("on_backbutton");
	}
	else
	{
	    // Reached when the latest UI is not a BACK state; states never created are skipped so
	    // get_object is only asked for created ones.
	    foreach(UI_STATE state in behaviours[BEHAVIOUR_TYPE.BACK])
	    {
		if (!CSingletonMonobehaviour<CUIManager>.Instance.has_created(state))
		    continue;
		
		GameObject ui_game_object = CSingletonMonobehaviour<CUIManager>.Instance.get_object(state);
		if (ui_game_object.activeSelf)
		{	
		    ui_game_object.SendMessage("on_backbutton");
		    return;
		}
	    }

	    // back 버튼으로 반응하지 않으며 존재하지 않을 경우
	    foreach(UI_STATE state in behaviours[BEHAVIOUR_TYPE.EXIT])
	    {
		if (!CSingletonMonobehaviour<CUIManager>.Instance.has_created(state))
		    continue;
		
		GameObject ui_game_object = CSingletonMonobehaviour<CUIManager>.Instance.get_object(state);
		if (ui_game_object.activeSelf)
		{	
		    // PLAY is the only EXIT state, so during play back opens the exit popup; if nothing
		    // matched, the key press does nothing.
		    show_exit_ui();
		    return;
		}
	    }
	}
    }

    private void show_exit_ui()
    {
	CExitUI.show();
    }
}
