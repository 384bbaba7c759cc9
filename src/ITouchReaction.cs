/// <summary>
/// How a traffic object reacts when it is tapped or pushed; power scales the reaction.
/// </summary>
public interface ITouchReaction
{
    void on_touch(float power);
}
