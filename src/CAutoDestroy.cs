/*
 * Destroys its own GameObject once the serialized duration in seconds has passed after Start.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class CAutoDestroy : MonoBehaviour
{
    #region editor
    [SerializeField] float duration;
    #endregion

    #region runtime
    IEnumerator Start ()
    {
        yield return new WaitForSeconds( duration);
        Destroy(gameObject);
    }
    #endregion
}
