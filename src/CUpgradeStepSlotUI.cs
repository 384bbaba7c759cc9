/*
 * One milestone slot on the upgrade-step screen. It shows a character count, up to two ability
 * titles with their formatted values read from the table for that count, and a background tinted
 * by whether the player owns that many characters.
 */
using System.Collections.Generic;
using UnityEngine;

public class CUpgradeStepSlotUI : MonoBehaviour
{
	UISprite sprite_bg;
	List<UILabel> list_titles;
	List<UILabel> list_values;
	UILabel label_quantity;

	void Awake()
	{
		list_titles = new List<UILabel>();
		list_values = new List<UILabel>();
		
		// Exactly two title/info label pairs exist, so a table row for a count must hold at most
		// two abilities.
		for( int i = 0; i < 2; i++ )
		{
			list_titles.Add ( transform.Find(string.Format("title{0}",i+1)).GetComponent<UILabel>());
			list_values.Add ( transform.Find(string.Format("info{0}",i+1)).GetComponent<UILabel>());
		}
		
		label_quantity = transform.Find("no").GetComponent<UILabel>();
		
		sprite_bg = GetComponent<UISprite>();
	}
	
	public void refresh( int char_quantity )
	{
		label_quantity.text = char_quantity.ToString();
		var ability = RefPlayerAbility.calculate_incremental(char_quantity);
		var list = CSingletonMonobehaviour<CTableManager>.Instance.player_abilities[char_quantity];
		
		list.Count.times(( index)=>{
			// start_from에 대해서는 계산에 +1이 반드시 필요함.	
			float val = 0;
			// start_from is shown as the accumulated incremental value plus one, not as the row's
			// own value.
			if(list[index].ability == PLAYER_ABILITY.start_from )
			{
				val = ability.abilities[PLAYER_ABILITY.start_from] + 1f;
			}
			else
			{
				val = list[index].val;
			}
			
			list_titles[index].text = RefAbilityDefine.find(list[index].ability).text;
			list_values[index].text = CUpgradeStatusUI.make_string(list[index].ability, val);
		});
		
		
		// The slot is white once the owned character count reaches the milestone, for example 5
		// owned against a slot of 5, and takes the hex color otherwise.
		if( CSingleton<CUserManager>.Instance.owner.account.char_inventory.characters.Count >= char_quantity )
		{
			sprite_bg.color = Color.white;
		}
		else
		{
			sprite_bg.color = CGameUtility.HEX2COLOR("202239"); 
		}
	}
}
