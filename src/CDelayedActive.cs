/*
 * On enable, hides all descendants of this object, waits delay seconds, shows them for hide_delay
 * seconds, then hides them again, repeating while is_loop is set.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class CDelayedActive : MonoBehaviour
{
	public float delay = 0f;
	public float hide_delay = 0f;
	public bool is_loop = false;

	private List<Transform> children;

	private void Awake()
	{
		Transform tr = this.gameObject.transform;

		this.children = new List<Transform>();
		// The list is gathered once, inactive objects included, so descendants added later are
		// never toggled. The root is left out so it never deactivates itself.
		Transform[] trs = this.gameObject.GetComponentsInChildren<Transform>(true);
		foreach (Transform t in trs)
		{
			if (t != tr)
				this.children.Add(t);
		}
	}

	private void OnEnable()
	{
		StartCoroutine(play());
	}

	IEnumerator play()
	{
		Action<Transform> hide_all = (tr) =>
		{
			tr.gameObject.SetActive(false);
		};

		Action<Transform> show_all = (tr) =>
		{
			tr.gameObject.SetActive(true);
		};

		while (true)
		{
			children.ForEach(hide_all);
			yield return new WaitForSeconds(delay);

			children.ForEach(show_all);
			yield return new WaitForSeconds(hide_delay);

			children.ForEach(hide_all);

			if (is_loop == false)
				break;
		}
	}
}
