/*
 * Debug keys: D deletes the save file and reloads the scene; G adds 10000 coins to the owner,
 * redraws the coin label and saves.
 */
using UnityEngine;

public class CCheatKey : MonoBehaviour
{
    private void Update()
    {
	if (Input.GetKeyUp(KeyCode.D))
	{
	    CSingleton<CSaveFileManager>.Instance.delete();
	    CSingletonMonobehaviour<CGameManager>.Instance.reload_scene();
	}

	if (Input.GetKeyUp(KeyCode.G))
	{
	    CSingleton<CUserManager>.Instance.owner.increase_coin(10000);

	    CSingletonMonobehaviour<CUIManager>.Instance.get_component<CCoinUI>().refresh_coin();
	    // Saving after the increase keeps the added coins after a restart.
	    CSingleton<CUserManager>.Instance.owner.save();
	}
    }
}
