
/// <summary>
/// Static front for analytics events: per-occurrence events go straight to the analytics service,
/// while first-time events go through one shared AnalyticsFirsttime whose flags are restored from
/// PlayerPrefs.
/// </summary>
public static class CAnalyticsManager
{
    static public readonly string key_analytics = "analytics";
    static private AnalyticsFirsttime first_time = new AnalyticsFirsttime();

    static public void initialize()
    {
        // Without a saved entry, the default all-false object stays, so every first-time event can
        // still fire.
        if (UnityEngine.PlayerPrefs.HasKey(key_analytics) == true)
        {
            var json = UnityEngine.PlayerPrefs.GetString(key_analytics);
            first_time = JsonFx.Json.JsonReader.Deserialize< AnalyticsFirsttime>(json);
        }
    }

    static public void no_ad()
    {
        CSingletonMonobehaviour<CUnityServiceManager>.Instance.analytics.send_event(AnalyticsDefine.every_no_ad);
    }

    static public void watch_ad()
    {
        CSingletonMonobehaviour<CUnityServiceManager>.Instance.analytics.send_event(AnalyticsDefine.every_watch_ad);
        first_time.watch_ad();
    }

    static public void stage_enter()
    {
        first_time.stage_enter();
    }
}
