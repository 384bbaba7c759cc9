/*
 * Flashes one judgment label (fantastic, perfect, good or bad) at a time. Each handler cancels the
 * running flash and starts a coroutine that hides all four, shows the chosen one and hides it
 * again after a delay. Fantastic stays up 0.5 seconds and the others 0.2.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class CTalentEffectUI : MonoBehaviour
{
	private GameObject obj_fantastic;
	private GameObject obj_perfect;
	private GameObject obj_good;
	private GameObject obj_bad;
	
	private	void  Awake()
	{
		obj_fantastic = transform.Find("fantastic").gameObject;
		obj_perfect = transform.Find("perfect").gameObject;
		obj_good = transform.Find("good").gameObject;
		obj_bad = transform.Find("bad").gameObject;
		hide_all();
	}
	
	private void on_fantastic( GameObject target)
	{
		// Stopping first keeps an earlier flash's pending hide from switching off a label that was
		// just shown again.
		StopAllCoroutines();
		StartCoroutine(routine_effect( obj_fantastic, 0.5f ));
	}
	
	private void on_perfect( GameObject target)
	{
		StopAllCoroutines();
		StartCoroutine(routine_effect( obj_perfect ));
	}
	
	private void on_good( GameObject target)
	{
		StopAllCoroutines();
		StartCoroutine(routine_effect( obj_good ));
	}
	
	private void on_bad( GameObject target)
	{
		StopAllCoroutines();
		StartCoroutine(routine_effect( obj_bad ));
	}
	
	private void hide_all()
	{
		obj_fantastic.SetActive(false);
		obj_perfect.SetActive(false);
		obj_good.SetActive(false);
		obj_bad.SetActive(false);
	}
	
	private IEnumerator routine_effect( GameObject target, float duration = 0.2f )
	{
		hide_all();
		target.SetActive(true);
		yield return new WaitForSeconds(duration);
		target.SetActive(false);
	}
}
