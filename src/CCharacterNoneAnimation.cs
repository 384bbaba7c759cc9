using UnityEngine;

/// <summary>
/// The "none" animation: cars have no animation clips, so every call does nothing.
/// </summary>
public class CCharacterNoneAnimation : MonoBehaviour, IAnimation
{
    void IAnimation.stop()
    {
    }

    void IAnimation.play(ANIMATION_INDEX ani_index)
    {
    }

    void IAnimation.play(string name)
    {
    }

    void IAnimation.play_queued(ANIMATION_INDEX ani_index, ANIMATION_INDEX next_ani_index)
    {
    }
}
