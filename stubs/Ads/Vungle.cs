// Stand-in for the Vungle plug-in: ready once initialised; playing an ad prints and raises
// onAdFinishedEvent with a completed view, unless a test sets another result or no ad.
using System;
using System.Collections.Generic;
using UnityEngine;

public enum VungleAdOrientation
{
    Portrait
}

public class AdFinishedEventArgs
{
    public bool IsCompletedView { get; set; }
}

public static class Vungle
{
    /// <summary>Test hook: whether the next views are reported as completed.</summary>
    public static bool TestCompletedView = true;

    /// <summary>Test hook: false makes no advert available.</summary>
    public static bool TestAvailable = true;

    public static event Action<AdFinishedEventArgs> onAdFinishedEvent;

    private static bool initialized;

    public static void init(string appId, string placementId, string otherId)
    {
        initialized = true;
        Debug.Log("[Vungle] initialized, app id " + appId + ", placement " + placementId);
    }

    public static bool isAdvertAvailable()
    {
        return initialized && TestAvailable;
    }

    public static void playAdWithOptions(Dictionary<string, object> options)
    {
        if (isAdvertAvailable() == false)
        {
            Debug.Log("[Vungle] no advert available");
            return;
        }

        var shown = new List<string>();
        foreach (KeyValuePair<string, object> pair in options)
        {
            shown.Add(pair.Key + "=" + pair.Value);
        }
        Debug.Log("[Vungle] playing an ad (" + string.Join(", ", shown) + ")");

        var args = new AdFinishedEventArgs();
        args.IsCompletedView = TestCompletedView;
        if (onAdFinishedEvent != null)
        {
            onAdFinishedEvent(args);
        }
    }

    public static void onPause()
    {
        Debug.Log("[Vungle] paused");
    }

    public static void onResume()
    {
        Debug.Log("[Vungle] resumed");
    }
}
