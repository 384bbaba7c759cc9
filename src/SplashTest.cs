using UnityEngine;

public class SplashTest : MonoBehaviour {

    public GameObject SplashPrefab;

    // Use this for initialization
    void Start()
    {
        // The splash is added as a child of this object; the end-of-animation callback loads the
        // main scene.
        GameObject splash = NGUITools.AddChild(gameObject, SplashPrefab);
        if (splash != null)
        {
            D1F_SplashAnmation splashAnim = splash.GetComponent<D1F_SplashAnmation>();
            if (splashAnim != null)
            {
                // The handler is static on the animation class; ActionAnimationEnd removes it.
                D1F_SplashAnmation.OnActionSplashEnd += ActionAnimationEnd;
                splashAnim.StartSplash();
            }
        }
    }

    void ActionAnimationEnd()
    {
        D1F_SplashAnmation.OnActionSplashEnd -= ActionAnimationEnd;
        Application.LoadLevel("main");
    }
}
