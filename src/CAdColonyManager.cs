/*
 * Wraps the AdColony video-ad plugin for a single zone. initialize stores the app and zone ids,
 * hooks the plugin's video callbacks and configures the plugin with that one zone. show_video and
 * is_available both query the stored zone, so they need initialize to have run first. A finished
 * video is passed on to CVideoAdManager as a Unity Advertisements ShowResult.
 */
using UnityEngine;
using UnityEngine.Advertisements;

public class CAdColonyManager : CSingletonMonobehaviour<CAdColonyManager>
{    
    private string app_id = string.Empty;
    private string zone_string = string.Empty;

    public void initialize()
    {
        app_id = "YOUR_ADCOLONY_APP_ID";
        zone_string = "YOUR_ADCOLONY_ZONE_ID";

        // The callbacks are assigned rather than added, so each initialize call replaces any
        // handlers set before.
        AdColony.OnVideoStarted = this.on_video_started;      
        AdColony.OnVideoFinished = this.on_video_finished;
        AdColony.OnVideoFinishedWithInfo = this.on_video_finished_with_info;

        AdColony.Configure("1.0", app_id, new string[] { zone_string });
    }

    private void on_video_started()
    {
        Debug.Log("[adcolony] Ad playing.");
    }

    private void on_video_finished(bool ad_shown)
    {
        Debug.Log("[adcolony] Ad Finished. result : " + ad_shown);

        // Turns the plugin's bool into the shared result type: true becomes Finished and false
        // becomes Failed, never Skipped.
        var res = ad_shown ? ShowResult.Finished : ShowResult.Failed;
        CSingletonMonobehaviour<CVideoAdManager>.Instance.on_ad_result(res);
    }

    private void on_video_finished_with_info(AdColonyAd result)
    {
        Debug.Log("[adcolony] on_video_finished_with_info : " + result.toString());
    }


    public void show_video()
    {
        if (AdColony.IsVideoAvailable(this.zone_string))
        {
            Debug.Log("[adcolony] " + this.name + " triggered playing a video ad.");

            AdColony.ShowVideoAd(this.zone_string);
        }
        else
        {
            Debug.Log("[adcolony] " + this.name + " tried to trigger playing an ad, but the video is not available yet.");
        }
    }

    public bool is_available()
    {
        return AdColony.IsVideoAvailable( this.zone_string);
    }

}
