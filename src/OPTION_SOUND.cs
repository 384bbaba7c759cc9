/// <summary>
/// The saved sound options: an option value of 1 means on, 0 off.
/// </summary>
public enum OPTION_SOUND
{
    ON = 1,
}
