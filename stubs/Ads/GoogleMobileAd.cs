// Stand-in for the AdMob plug-in (GoogleMobileAd and its banners): a banner loads on the frame
// after it is created and shows then when ShowOnLoad is set; Show and Hide print and are kept for
// tests to read. An interstitial loads at once; showing it prints and closes it again.
using System;
using System.Collections.Generic;
using UnityEngine;

public enum GADBannerSize
{
    SMART_BANNER
}

public class GoogleMobileAdBanner
{
    public event Action<GoogleMobileAdBanner> OnLoadedAction;

    public int id { get; private set; }
    public bool ShowOnLoad { get; set; }
    public bool IsLoaded { get; private set; }

    /// <summary>For tests: whether the banner is on screen.</summary>
    public bool IsVisible { get; private set; }

    /// <summary>For tests: whether GoogleMobileAd.DestroyBanner removed it.</summary>
    public bool IsDestroyed { get; private set; }

    public GoogleMobileAdBanner(int id)
    {
        this.id = id;
    }

    public void Show()
    {
        if (IsDestroyed) return;
        IsVisible = true;
        Debug.Log("[AdMob] banner " + id + " shown");
    }

    public void Hide()
    {
        if (IsDestroyed) return;
        IsVisible = false;
        Debug.Log("[AdMob] banner " + id + " hidden");
    }

    public void Refresh()
    {
        if (IsDestroyed || IsLoaded == false) return;
        Debug.Log("[AdMob] banner " + id + " refreshed");
    }

    internal void load()
    {
        if (IsDestroyed || IsLoaded) return;
        IsLoaded = true;
        Debug.Log("[AdMob] banner " + id + " loaded");
        if (ShowOnLoad) Show();
        if (OnLoadedAction != null) OnLoadedAction(this);
    }

    internal void destroy()
    {
        IsVisible = false;
        IsDestroyed = true;
        Debug.Log("[AdMob] banner " + id + " destroyed");
    }
}

public static class GoogleMobileAd
{
    public static event Action OnInterstitialLoaded;
    public static event Action OnInterstitialFailedLoading;
    public static event Action OnInterstitialOpened;
    public static event Action OnInterstitialClosed;
    public static event Action OnInterstitialLeftApplication;

    /// <summary>For tests: every banner created, destroyed ones included.</summary>
    public static readonly List<GoogleMobileAdBanner> Banners = new List<GoogleMobileAdBanner>();

    /// <summary>For tests: how many interstitials have been shown.</summary>
    public static int InterstitialShownCount { get; private set; }

    public static bool IsInterstitialReady { get; private set; }

    private static readonly List<GoogleMobileAdBanner> loading = new List<GoogleMobileAdBanner>();
    private static GoogleMobileAdLoader loader;
    private static int next_banner_id = 1;

    public static void Init()
    {
        Debug.Log("[AdMob] initialized");
    }

    public static void AddTestDevices(string[] ids)
    {
        Debug.Log("[AdMob] test devices: " + string.Join(", ", ids));
    }

    public static GoogleMobileAdBanner CreateAdBanner(TextAnchor anchor, GADBannerSize size)
    {
        var banner = new GoogleMobileAdBanner(next_banner_id++);
        Banners.Add(banner);
        Debug.Log("[AdMob] banner " + banner.id + " (" + size + ") created at " + anchor);

        // The caller subscribes and sets ShowOnLoad after this returns, so the load completes on
        // the next frame.
        loading.Add(banner);
        if (loader == null)
        {
            var obj = new GameObject("GoogleMobileAd");
            UnityEngine.Object.DontDestroyOnLoad(obj);
            loader = obj.AddComponent<GoogleMobileAdLoader>();
        }
        return banner;
    }

    public static void DestroyBanner(int id)
    {
        GoogleMobileAdBanner banner = Banners.Find(b => b.id == id);
        if (banner == null || banner.IsDestroyed) return;
        loading.Remove(banner);
        banner.destroy();
    }

    /// <summary>
    /// Loads an interstitial and shows it as soon as it is loaded.
    /// </summary>
    public static void StartInterstitialAd()
    {
        LoadInterstitialAd();
        ShowInterstitialAd();
    }

    public static void LoadInterstitialAd()
    {
        if (IsInterstitialReady == false)
        {
            IsInterstitialReady = true;
            Debug.Log("[AdMob] interstitial loaded");
            if (OnInterstitialLoaded != null) OnInterstitialLoaded();
        }
    }

    public static void ShowInterstitialAd()
    {
        if (IsInterstitialReady == false)
        {
            Debug.Log("[AdMob] no interstitial loaded");
            return;
        }

        IsInterstitialReady = false;
        InterstitialShownCount++;
        if (OnInterstitialOpened != null) OnInterstitialOpened();
        Debug.Log("[AdMob] interstitial shown");
        if (OnInterstitialClosed != null) OnInterstitialClosed();
    }

    internal static void load_pending_banners()
    {
        var pending = new List<GoogleMobileAdBanner>(loading);
        loading.Clear();
        foreach (GoogleMobileAdBanner banner in pending)
        {
            banner.load();
        }
    }
}

/// <summary>
/// Finishes the banner loads on the frame after they start.
/// </summary>
internal class GoogleMobileAdLoader : MonoBehaviour
{
    void Update()
    {
        GoogleMobileAd.load_pending_banners();
    }
}
