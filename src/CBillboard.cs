/*
 * Turns this object every frame to face the main camera, which is cached once in Start.
 */
using UnityEngine;

public class CBillboard : MonoBehaviour 
{
	private Transform camera_tr;

	private void Start()
	{
		this.camera_tr = Camera.main.transform;
	}

	private void Update () 
	{
		this.gameObject.transform.LookAt(this.camera_tr);
	}
}
