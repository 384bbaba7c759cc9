/*
 * Chooses a rewarded video network and turns its outcome into one static callback. show_video_ad
 * tries Unity Ads, then Vungle, then AdColony, and uses the first that is ready; owners who pass
 * video skip ads entirely. Network results funnel into on_ad_result, which records analytics and
 * invokes OnRewardedVideoFinished with true only for a finished view.
 */
using UnityEngine;
using UnityEngine.Advertisements;

public class CVideoAdManager : CSingletonMonobehaviour<CVideoAdManager>
{
    public delegate void RewardedVideoDelegate( bool is_success);
    public static RewardedVideoDelegate OnRewardedVideoFinished;

    #region runtime
    public void initialize()
    {
        CSingletonMonobehaviour<CUnityServiceManager>.Instance.initialize(UNITY_SERVICE.ADS);
        CSingletonMonobehaviour<CAdColonyManager>.Instance.initialize();

        CSingletonMonobehaviour<CVungleManager>.Instance.initialize();
    }

    public void show_video_ad()
    {
        // This path reports success immediately, without showing an ad or sending any analytics
        // event.
        if (CSingleton<CUserManager>.Instance.owner.is_pass_video() == true)
        {
            if (OnRewardedVideoFinished != null) OnRewardedVideoFinished.Invoke(true);
            return;
        }
        // If none of the three networks below is ready, nothing is shown and
        // OnRewardedVideoFinished is not invoked for this call.
        if (CSingletonMonobehaviour<CUnityServiceManager>.Instance.ads.is_ready())
        {
            CSingletonMonobehaviour<CUnityServiceManager>.Instance.ads.ShowRewardedAd();
        }
        else if (CSingletonMonobehaviour<CVungleManager>.Instance.is_ready())
        {
            CSingletonMonobehaviour<CVungleManager>.Instance.show_video();
        }
        else if (CSingletonMonobehaviour<CAdColonyManager>.Instance.is_available())
        {
            CSingletonMonobehaviour<CAdColonyManager>.Instance.show_video();
        }
    }

    public bool is_ready()
    {
        if (CSingletonMonobehaviour<CUnityServiceManager>.Instance.ads.is_ready()) return true;
        else if (CSingletonMonobehaviour<CVungleManager>.Instance.is_ready()) return true;
        else if (CSingletonMonobehaviour<CAdColonyManager>.Instance.is_available()) return true;

        // Each false result also sends an every_no_ad event, so every call that finds no network
        // adds one event.
        CAnalyticsManager.no_ad();
        return false;
    }

    public void on_ad_result( ShowResult result)
    {
        switch (result)
        {
            case ShowResult.Finished:
                Debug.Log("The ad was successfully shown.");
                CAnalyticsManager.watch_ad();

                if (OnRewardedVideoFinished != null) OnRewardedVideoFinished.Invoke(true);
                break;
            // A skip sends no analytics event, unlike Failed.
            case ShowResult.Skipped:
                Debug.Log("The ad was skipped before reaching the end.");

                if (OnRewardedVideoFinished != null) OnRewardedVideoFinished.Invoke(false);
                break;
            case ShowResult.Failed:
                Debug.Log("The ad failed to be shown.");
                CAnalyticsManager.no_ad();

                if (OnRewardedVideoFinished != null) OnRewardedVideoFinished.Invoke(false);
                break;
        }
    }
    #endregion
}
