/*
 * Starts the Vungle SDK, plays incentivized portrait videos and forwards pause state to the SDK;
 * each finished ad becomes a ShowResult passed to CVideoAdManager.on_ad_result.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Advertisements;

public class CVungleManager : CSingletonMonobehaviour<CVungleManager>
{
    #region runtime
    public void initialize()
    {
        // Hooked before init so finish events reach on_video_finished; each call to initialize
        // adds another subscription.
        Vungle.onAdFinishedEvent += on_video_finished;

        string app_id = "YOUR_VUNGLE_APP_ID";
        string placement_reward = "YOUR_VUNGLE_PLACEMENT_ID";
        Vungle.init( app_id, placement_reward, string.Empty);
    }

    public void show_video()
    {
        var options = new Dictionary<string, object>();
        options.Add("incentivized", "YES");
        options.Add("orientation", VungleAdOrientation.Portrait);
        Vungle.playAdWithOptions(options);
    }
    #endregion

    #region private
    private void on_video_finished(AdFinishedEventArgs args)
    {
        Debug.Log("[vungle] Ad Finished. result : " + args.IsCompletedView);
        // An incomplete view maps to Failed rather than Skipped, so a Vungle ad closed early also
        // sends every_no_ad.
        ShowResult result = (args.IsCompletedView) ? ShowResult.Finished : ShowResult.Failed;
        CSingletonMonobehaviour<CVideoAdManager>.Instance.on_ad_result(result);
    }

    void OnApplicationPause(bool pauseStatus)
    {
        if (pauseStatus)
        {
            Vungle.onPause();
        }
        else
        {
            Vungle.onResume();
        }
    }

    public bool is_ready()
    {
        return Vungle.isAdvertAvailable();
    }
    #endregion
}
