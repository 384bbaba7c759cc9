/// <summary>
/// Animation slots for IAnimation.play by index. No caller names a slot yet, so it has no values.
/// </summary>
public enum ANIMATION_INDEX
{
}
