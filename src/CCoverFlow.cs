/*
 * Polls an NGUI UICenterOnChild every frame and tells registered observers whenever the centred
 * grid child changes, passing the new object and the previous one. refresh runs on each enable: it
 * reloads the grid's children, forgets the remembered object and restarts the polling coroutine.
 * Because the remembered object is cleared, the first poll after a refresh always notifies, with a
 * null previous object.
 */
using UnityEngine;
using UnityEngine.Events;
using System.Collections;
using System.Collections.Generic;

[RequireComponent(typeof(UICenterOnChild))]
public class CCoverFlow : MonoBehaviour {
	List<Transform>					children;
	Transform						prev_centered_object;
	UICenterOnChild					center_on_child;

	List<ICoverFlowOnCenterObserver> observers;


	void Awake() {
		observers = new List<ICoverFlowOnCenterObserver>();
	}

	void OnEnable() {
		refresh();
	}

	public void refresh() {
		prev_centered_object = null;
		children = GetComponent<UIGrid>().GetChildList();
		center_on_child = GetComponent<UICenterOnChild>();

		StopAllCoroutines();
		StartCoroutine(routine_check_center ());
	}

	IEnumerator routine_check_center() {
		// Waiting until the end of the frame defers Recenter until after this frame's updates have
		// run.
		yield return new WaitForEndOfFrame();

		center_on_child.Recenter();
		while (true)
		{
			Transform tr = center_on_child.centeredObject.transform;
			Transform centered_object = children.Find((obj) => obj == tr);

			// 가운데에 오른쪽 객체 처리
			if (prev_centered_object != centered_object)
			{
				GameObject prev_object = null;
				if (prev_centered_object != null)
					prev_object = prev_centered_object.gameObject;
				notify(centered_object.gameObject, prev_object);
				prev_centered_object = centered_object;
			}
			yield return null;
		}		
	}


	/// <summary>
	/// There is no duplicate check, so an observer registered twice is called twice per change.
	/// </summary>
	public void register_observer(ICoverFlowOnCenterObserver observer) {
		observers.Add(observer);
	}

	void notify(GameObject centered_object, GameObject prev_object) {
		for (int i = 0; i < observers.Count; i++)
		{
			observers[i].on_centered(centered_object, prev_object);
		}
	}
}
