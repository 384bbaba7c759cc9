/// <summary>
/// The services CUnityServiceManager can initialise.
/// </summary>
public enum UNITY_SERVICE
{
    ANALYTICS = 0,
    ADS = 1,
    IN_APP_PURCHASING = 2,
}
