/*
 * Holds a list of UI states created in Awake; on_visible checks whether a state is in that list.
 */
using System.Collections.Generic;
using UnityEngine;

public class CBannerUIManager : MonoBehaviour
{
    private List<UI_STATE> banner_states;
    
    private void Awake()
    {
	banner_states = new List<UI_STATE>();
    }

    public void on_visible(UI_STATE state)
    {
	if (banner_states.Contains(state))
	{
	    
	}
    }

    public void on_hide()
    {

    }
}
