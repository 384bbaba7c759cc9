/*
 * Fills the upgrade stats panel for one character: life and siren slots, plus a speed bar scaled
 * against the fastest character. The static make_string helpers turn an ability value into display
 * text, such as "+1.5 sec" or "stage3".
 */
using UnityEngine;

public class CUpgradeStatusUI : MonoBehaviour
{
	private CPlayerStatUI life_slots;
	private CPlayerStatUI siren_slots;
	private CSpeedStatUI speed_slots;
	
	void Awake()
	{
		life_slots = transform.Find("life").gameObject.AddComponent<CPlayerStatUI>();
		siren_slots = transform.Find("siren").gameObject.AddComponent<CPlayerStatUI>();
		speed_slots = transform.Find("speed").gameObject.AddComponent<CSpeedStatUI>();
	}
	
	public void refresh( RefCharacter refchar )
	{
		life_slots.refresh(refchar.hp);
		siren_slots.refresh(refchar.max_siren);
		
		var top = RefCharacter.find_top_speed();
		
		// Speed is measured above 30. With max_speed 45 and a top speed of 60, this gives 15 / 30
		// * 100 = 50, which is two and a half icons.
		float cur = refchar.max_speed - 30f;
		float max = top.max_speed - 30f;
		float percentage = cur / max * 100;
		speed_slots.refresh(percentage);
	}
	

	
    public static string make_string( PLAYER_ABILITY ability, CPlayerAbility incremental_ability )
	{
		var inc_val = incremental_ability.get_value(ability);
		// An increment of zero or less yields an empty string, so no text shows for that ability.
		if( inc_val <= 0 )
		{
			return string.Empty;
		}
		
		return	make_string(ability, inc_val);
	}
	
	public static string make_string( PLAYER_ABILITY ability, float value )
	{
		switch( ability )
		{
		case PLAYER_ABILITY.booster_time:
			// Time and probability values show one decimal when CGameUtility.has_decimal_place
			// reports a fraction, for example "+1.5 sec", and are truncated to whole numbers
			// otherwise, for example "+2 sec".
			if(CGameUtility.has_decimal_place(value))
			{
				return string.Format("+{0:F1} sec", value);
			}
			else
			{
				return string.Format("+{0} sec", (int)value);
			}
		case PLAYER_ABILITY.start_from:
			return string.Format("stage{0}", (int)value);
		case PLAYER_ABILITY.combo_start:
			return string.Format("+{0}", (int)value);
		case PLAYER_ABILITY.bonus_time:
			if(CGameUtility.has_decimal_place(value))
			{
				return string.Format("+{0:F1}", value);
			}
			else
			{
				return string.Format("+{0}", (int)value);
			}
		case PLAYER_ABILITY.get_coin:
			return string.Format("+{0}", (int)value);
		case PLAYER_ABILITY.fuel_item_volume:
			return string.Format("+{0}", (int)value);
		case PLAYER_ABILITY.angel_save:
			return string.Format("+{0}", (int)value);
		case PLAYER_ABILITY.fuel_probability:
			if(CGameUtility.has_decimal_place(value))
			{
				return string.Format("+{0:F1}%", value);
			}
			else
			{
				return string.Format("+{0}%", (int)value);
			}
		}
		// Any ability without a case above shows no text.
		return string.Empty;		
	}
}
