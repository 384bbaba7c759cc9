/// <summary>
/// The saved sound options: an option value of 1 means on.
/// </summary>
public enum OPTION_SOUND
{
    OFF = 0,
    ON = 1,
}
