/*
 * Casts a ray 1000 units straight down from this object that can hit only the obstacle layer, and
 * returns the first hit through hit.
 */
using UnityEngine;

public class CRaycastChecker : MonoBehaviour {
    public bool try_raycast(out RaycastHit hit)
    {
        Ray ray = new Ray(
            transform.position,
            Vector3.down);

        int layerMask = 1 << CLayerDefines.layer_obstacle;

        if (Physics.Raycast(ray, out hit, 1000.0f, layerMask))
            return true;

        return false;
    }
}
