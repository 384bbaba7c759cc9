using UnityEngine;

public class CScaleModifier : MonoBehaviour {

	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
        // Spins 40 degrees per second around world-up, independent of frame rate.
        transform.Rotate(new Vector3(0.0f, 1.0f, 0.0f), Time.deltaTime * 40);
    }
}
