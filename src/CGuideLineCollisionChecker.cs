/*
 * Asks each child CRaycastChecker in order and reports the first hit; if none hits, it returns
 * false and an empty RaycastHit.
 */
using UnityEngine;

public class CGuideLineCollisionChecker : MonoBehaviour
{
    private CRaycastChecker[] raycheckers;

    private void Awake()
    {
        this.raycheckers = this.GetComponentsInChildren<CRaycastChecker>();	
    }

    public bool check(out RaycastHit hit)
    {
        for (int i = 0; i < this.raycheckers.Length; ++i)
        {
            if (this.raycheckers[i].try_raycast(out hit))
            {
                return true;
            }
        }

        hit = new RaycastHit();			
        return false;
    }
}
