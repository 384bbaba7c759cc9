// Stand-in for the splash animation D1F_SplashAnmation: draws nothing; StartSplash raises
// OnActionSplashEnd once the animation time has passed.
using System;
using System.Collections;
using UnityEngine;

public class D1F_SplashAnmation : MonoBehaviour
{
    public static event Action OnActionSplashEnd;

    [SerializeField]
    private float animationTime = 2.0f;

    public void StartSplash()
    {
        StartCoroutine(PlaySplash());
    }

    private IEnumerator PlaySplash()
    {
        yield return new WaitForSeconds(animationTime);
        if (OnActionSplashEnd != null)
        {
            OnActionSplashEnd();
        }
    }
}
