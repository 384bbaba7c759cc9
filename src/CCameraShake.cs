/*
 * Shakes a target transform with a DOTween tween, then snaps it back to the local position
 * recorded in Awake; the static Instance and the S key in Update both start the default shake.
 */
using UnityEngine;
using DG.Tweening;

public class CCameraShake : MonoBehaviour {
	public static CCameraShake Instance;

	[SerializeField]
	private Transform target;

	private Vector3 initial_position;

	[SerializeField]
	private float duration = 0.5f;

	[SerializeField]
	private float strength = 1f;

	[SerializeField]
	private int vibrato = 10;

	void Awake() {
		Instance = this;
		initial_position = target.transform.localPosition;
	}

	public void shake() {
		shake(duration, strength, vibrato);
	}

	public void shake(float duration, float strength, int vibrato) {
		// Randomness is 90 and fade-out is on, and completion restores the Awake position exactly.
		target.DOShakePosition(duration, strength, vibrato, 90, false, true).OnComplete(() =>{
			target.transform.localPosition = initial_position;
		});
	}

	void Update() {


		if (Input.GetKeyDown(KeyCode.S)) {
			shake();
		}
	}
}
