/// <summary>
/// A character's animation player, driven by CPlayerAnimationController.
/// </summary>
public interface IAnimation
{
    void stop();
    void play(ANIMATION_INDEX ani_index);
    void play(string name);
    void play_queued(ANIMATION_INDEX ani_index, ANIMATION_INDEX next_ani_index);
}
