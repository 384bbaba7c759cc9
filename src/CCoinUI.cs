/*
 * Coin counter with a button that opens the in-app shop. refresh_coin writes either the owner's
 * coin total or a given value with comma grouping. increase_coin animates the label from one value
 * to another, cancelling any running animation first. The static show makes the COIN UI visible,
 * refreshes it and turns on the in-app button.
 */
using UnityEngine;
using System.Collections;

public class CCoinUI : MonoBehaviour
{
    private GameObject obj_inapp;
    private UILabel label_coin;
	
    private void Awake()
    {
	Transform t = transform.Find("coin");
	obj_inapp = t.Find("b_inapp").gameObject;
	label_coin = t.Find("no_coin").GetComponent<UILabel>();

	CUIManager.add_button_event(obj_inapp, new EventDelegate(on_inapp));
    }

    private void on_inapp()
    {
	CInappUI.show();
    }

    public void refresh_coin()
    {
	label_coin.text = CGameUtility.convert_to_comma(CSingleton<CUserManager>.Instance.owner.account.coin);
    }

    public void refresh_coin(int coin)
    {
	label_coin.text = CGameUtility.convert_to_comma(coin);
    }

    public void show_inapp_button(bool flag)
    {
	obj_inapp.SetActive(flag);
    }

    public void increase_coin(int from, int to)
    {
	// Stopping earlier coroutines keeps two count-ups from writing to the label at the same time.
	StopAllCoroutines();
	StartCoroutine(routine_coin_up(from, to));
    }

    private IEnumerator routine_coin_up(int from, int to)
    {
	float begin = Time.time;
	float duration = 1.0f;
	while (true)
	{
	    // Time since begin divided by duration; with duration 1 this equals seconds elapsed, so
	    // half a second gives 0.5 and the loop ends at 1.
	    float elapsed_time = (Time.time-begin)/duration;
	    if (elapsed_time >= duration)
		break;
	    
	    // Linear interpolation truncated to int: from 100 to 200 at 0.5 gives 150.
	    int coin = (int)EasingUtil.linear(from, to, elapsed_time);
	    label_coin.text = CGameUtility.convert_to_comma(coin);

	    yield return null;
	}

	// The final write makes the label end exactly on the target value.
	label_coin.text = CGameUtility.convert_to_comma(to);
    }
    
    private void Update()
    {
	// 터치 반응 속도 개선하려고 필요.
	obj_inapp.GetComponent<Collider>().enabled = true;
    }

    public static void show()
    {
	CSingletonMonobehaviour<CUIManager>.Instance.show(UI_STATE.COIN);
	CSingletonMonobehaviour<CUIManager>.Instance.get_component<CCoinUI>().refresh_coin();
	CSingletonMonobehaviour<CUIManager>.Instance.get_component<CCoinUI>().show_inapp_button(true);
    }
}
