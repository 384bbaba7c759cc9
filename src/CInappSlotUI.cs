/*
 * Represents one purchase slot in the in-app shop: initialize caches its labels and wires the buy
 * button, and refresh fills them from a store entry. Buying asks for confirmation before the game
 * manager purchases that entry.
 */
using UnityEngine;
using DG.Tweening;

public class CInappSlotUI : MonoBehaviour {
	RefStoreInapp refinapp;
	UILabel label_text;
	UILabel label_reward_coin;
	UILabel label_price;
	int prev_coin;

	/// <summary>
	/// This must run before refresh, which writes to the labels found here.
	/// </summary>
	public void initialize(){
		this.label_text = GetComponent<UILabel>();
		this.label_reward_coin = transform.Find("Label").GetComponent<UILabel>();
		this.label_price = transform.Find("b_buy/no").GetComponent<UILabel>();
		CUIManager.add_button_event(transform.Find("b_buy").gameObject, new EventDelegate(this.on_buy));
	}

	void on_buy(){
		CPopupBuy.show();
		// The callback is set after the popup is shown, and it reads refinapp when OK is pressed.
		CSingletonMonobehaviour<CUIManager>.Instance.get_component<CPopupBuy>().callback_ok = () => {
			CSingletonMonobehaviour<CGameManager>.Instance.buy_inapp(this.refinapp);
		};
	}

	public void refresh(RefStoreInapp refinapp){
		this.refinapp = refinapp;

		// An entry with no description key gets an empty label; any other key is looked up through
		// Localization.
		if (string.IsNullOrEmpty(refinapp.description_text)) {
			this.label_text.text = string.Empty;
		} else {
			this.label_text.text = Localization.Get(refinapp.description_text);
		}

		this.label_reward_coin.text = CGameUtility.convert_to_comma(refinapp.reward_gold);
		this.label_price.text = refinapp.localized_price_string;
	}


}
