/*
 * Shows a 0 to 100 percentage as five partly filled icons, icon1 to icon5.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class CSpeedStatUI : MonoBehaviour
{
	List<UISprite> list;
	int MAX = 5;

	void Awake()
	{
		list = new List<UISprite>();
		for( int i = 0; i < MAX; i++ )
		{
			list.Add(transform.Find( string.Format("icon{0}",i+1)).GetComponent<UISprite>());
		}
	}

	public void refresh( float percentage )
	{
		// Each icon covers 100 / 5 = 20 points. For 47, index is 2 and remain is 0.35, so two
		// icons are full and the third is filled to 0.35.
		var step = 100 / MAX;
		int index = (int)(percentage / step);
		var remain = (percentage / step) - index;
		
		reset();
		fill(index, remain);
	}
	
	private void reset()
	{
		for( int i = 0; i < list.Count; i++ )
		{
			list[i].fillAmount = 0;
		}
	}
	
	private void fill( int n, float remain)
	{
		for( int i = 0; i < n; i++ )
		{
			list[i].fillAmount = 1f;
		}
		
		// At exactly 100 the index is 5, past the last icon, so no partial fill is made.
		if( n < list.Count)
		{
			list[n].fillAmount = remain;	
		}
	}
}
