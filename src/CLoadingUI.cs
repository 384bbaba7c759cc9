/*
 * Defines a MonoBehaviour whose Start and Update are empty, so it adds no behaviour of its own.
 */
using UnityEngine;
using DG.Tweening;

public class CLoadingUI : MonoBehaviour {

	void Start () {
	}

	void Update () {
	}
}
