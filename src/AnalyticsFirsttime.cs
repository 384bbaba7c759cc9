
/// <summary>
/// Sends each first-time analytics event at most once. It keeps one flag per event and saves the
/// whole object as JSON in PlayerPrefs, and CAnalyticsManager reloads that JSON at startup.
/// </summary>
public class AnalyticsFirsttime
{
    #region Constructor
    public bool first_loading_time;
    public bool first_enter;
    public bool first_clear;
    public bool first_watch_ad;
    #endregion

    public AnalyticsFirsttime()
    {
    }

    public void watch_ad()
    {
        if (first_watch_ad == true)
            return;
        CSingletonMonobehaviour<CUnityServiceManager>.Instance.analytics.send_event(AnalyticsDefine.first_watch_ad);
        // The flag is set before save_data, so the stored JSON already marks the event as sent,
        // and later calls return at the check above.
        first_watch_ad = true;
        save_data();
    }

    public void stage_clear()
    {
        if (first_clear == true)
            return;
        CSingletonMonobehaviour<CUnityServiceManager>.Instance.analytics.send_event(AnalyticsDefine.first_clear);
        first_clear = true;
        save_data();
    }

    public void stage_enter()
    {
        if (first_enter == true)
            return;
        CSingletonMonobehaviour<CUnityServiceManager>.Instance.analytics.send_event(AnalyticsDefine.first_enter);
        first_enter = true;
        save_data();
    }

    private void save_data()
    {
        string json = JsonFx.Json.JsonWriter.Serialize(this);
        UnityEngine.PlayerPrefs.SetString(CAnalyticsManager.key_analytics, json);
        UnityEngine.PlayerPrefs.Save();
    }
}
