/*
 * Finds the help close button by name and binds it to the on_backbutton handler by method name.
 */
using UnityEngine;

public class CUIHelp : MonoBehaviour
{
	private GameObject button_close;
	
	void Start()
	{
		button_close = CGameUtility.find_in(gameObject,"button_help_close");
		CGameUtility.add_button_event( button_close, gameObject, "on_backbutton");
	}
	
	private void on_backbutton()
	{
	}	
}
