// Stand-in for DOTween's shortcut extensions: the transform shake the game uses.
using UnityEngine;

namespace DG.Tweening
{
    public static class ShortcutExtensions
    {
        /// <summary>
        /// Shakes the local position around where it is now for duration seconds: vibrato moves a
        /// second, each to a point strength away (shrinking towards the end if fadeOut) in a
        /// direction up to randomness degrees off the reverse of the last; it ends where it began.
        /// </summary>
        public static Tweener DOShakePosition(this Transform target, float duration, float strength, int vibrato, float randomness, bool snapping, bool fadeOut)
        {
            return Tweener.Start(new Tweener(target, duration, strength, vibrato, randomness, fadeOut));
        }
    }
}
