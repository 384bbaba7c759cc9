/*
 * Shows the current and total siren counts and animates an energy gauge slider.
 * force_refresh_energy sets the gauge at once, while refresh_energy eases it toward the new
 * fraction over 0.8 seconds with a coroutine.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class CSirenEnableUI : MonoBehaviour
{
	private COverlappedNumberUI current_number;
	private	COverlappedNumberUI total_number;
	private UISlider slider_energy;

	void  Awake()
	{
		current_number = transform.Find("no").gameObject.AddComponent<COverlappedNumberUI>();
		total_number = transform.Find("limit").gameObject.AddComponent<COverlappedNumberUI>();
		slider_energy = transform.Find("guage").GetComponent<UISlider>();
   }

	private void on_siren()
	{
		CSingletonMonobehaviour<CGameManager>.Instance.request_booster();
	}

	public void refresh( int current, int total )
	{
		current_number.refresh(current.ToString());
		total_number.refresh(total.ToString());
	}

	public void force_refresh_energy( int current, int total )
	{
		// A total of zero or less would divide by zero, so the gauge is set empty instead.
		if( total <= 0 )
		{
			slider_energy.value = 0;
			return;
		}

		slider_energy.value = (float)current / (float)total;
	}

	/// <summary>
	/// Animates the gauge; a total of zero or less counts as an empty target.
	/// </summary>
	public void refresh_energy( int current, int total )
	{
		float from = slider_energy.value;
		float to = total > 0 ? (float)current / (float)total : 0;

		// An empty target is animated up to almost full, and routine_energy then drops it to 0. A
		// drop to a lower non-zero fraction instead replays from 0, so 0.9 to 0.75 refills from
		// empty rather than draining.
		if( to <= 0 )
		{
			to = 0.999f;
		}
		else if( from > to )
		{
			from = 0;
		}

		// Stopping the earlier animation keeps two coroutines from writing the slider at once.
		StopAllCoroutines();
	    StartCoroutine(routine_energy(from,to));
	}
	
	private IEnumerator routine_energy( float from, float to )
	{
		var begin = Time.time;
		float duration = 0.8f;
		
		while (true)
		{
			// The duration is divided in here, so the loop ends once the ratio reaches 1.
			float elapsed = (Time.time - begin)/duration;

			if( elapsed >= 1f )
			{
			    break;
			}
			
			var val = EasingUtil.easeOutExpo(from, to , elapsed);
			
            slider_energy.value = val;
			
			yield return null;
		}

		// A target of 0.999 or above, which includes a full gauge of exactly 1, finishes at 0.
		// Anything lower finishes exactly on the target, since the last eased frame can stop short
		// of it.
		if( to >= 0.999f )
		{
			slider_energy.value = 0;
		}
		else
		{
			slider_energy.value = to;
		}
		
	}
}
