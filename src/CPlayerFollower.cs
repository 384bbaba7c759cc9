/*
 * Copies the target's position each frame, after Update movement has run.
 */
using UnityEngine;

public class CPlayerFollower : MonoBehaviour {

    [SerializeField]
    Transform target;

    private void LateUpdate()
    {
        transform.position = target.position;
    }
}
