/*
 * Passes play, queued play and stop calls on to an animation component that Awake adds, which here
 * is always CCharacterNoneAnimation, so callers never handle the concrete type.
 */
using UnityEngine;

public class CPlayerAnimationController : MonoBehaviour
{
    IAnimation motion;

    private void Awake()
    {
        this.motion = this.gameObject.AddComponent<CCharacterNoneAnimation>();        
    }

    public void stop()
    {
        this.motion.stop();
    }
    public void play(ANIMATION_INDEX ani_index)
    {
        this.motion.play(ani_index);
    }
    public void play(string name)
    {
        this.motion.play(name);
    }
    public void play_queued(ANIMATION_INDEX ani_index, ANIMATION_INDEX next_ani_index)
    {
        this.motion.play_queued(ani_index, next_ani_index);
    }
}
