/// <summary>
/// Event names sent to the analytics service; first_ names are sent once per saved state, every_
/// names on each occurrence.
/// </summary>
public sealed class AnalyticsDefine
{
    public static readonly string first_enter = "first_enter";
    public static readonly string first_clear = "first_clear";
    public static readonly string first_watch_ad = "first_watch_ad";
    public static readonly string every_watch_ad = "every_watch_ad";
    public static readonly string every_no_ad = "every_no_ad";
}
