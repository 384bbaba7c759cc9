// Stand-in for the AdColony plug-in: the configured zones are ready at once; showing a video
// prints and reports a shown ad, unless a test sets another result or no video.
using System;
using System.Collections.Generic;
using UnityEngine;

public class AdColonyAd
{
    private readonly string zone_id;
    private readonly bool shown;

    public AdColonyAd(string zoneId, bool shown)
    {
        this.zone_id = zoneId;
        this.shown = shown;
    }

    public string toString()
    {
        return "AdColonyAd zone " + zone_id + ", shown " + shown;
    }
}

public static class AdColony
{
    /// <summary>Test hook: whether the next videos are reported as shown.</summary>
    public static bool TestAdShown = true;

    /// <summary>Test hook: false makes no video available.</summary>
    public static bool TestAvailable = true;

    public static Action OnVideoStarted;
    public static Action<bool> OnVideoFinished;
    public static Action<AdColonyAd> OnVideoFinishedWithInfo;

    private static readonly List<string> zones = new List<string>();

    public static void Configure(string appVersion, string appId, string[] zoneIds)
    {
        zones.Clear();
        zones.AddRange(zoneIds);
        Debug.Log("[AdColony] configured, app id " + appId + ", zones " + string.Join(", ", zoneIds));
    }

    public static bool IsVideoAvailable(string zoneId)
    {
        return TestAvailable && zones.Contains(zoneId);
    }

    public static void ShowVideoAd(string zoneId)
    {
        if (IsVideoAvailable(zoneId) == false)
        {
            Debug.Log("[AdColony] no video available in zone " + zoneId);
            return;
        }

        bool shown = TestAdShown;
        if (OnVideoStarted != null) OnVideoStarted();
        Debug.Log("[AdColony] showing a video in zone " + zoneId);
        if (OnVideoFinished != null) OnVideoFinished(shown);
        if (OnVideoFinishedWithInfo != null) OnVideoFinishedWithInfo(new AdColonyAd(zoneId, shown));
    }
}
