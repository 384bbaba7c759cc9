// Stand-in for DOTween's Tweener and TweenCallback, as a position shake: a hidden runner object
// moves every running tween each frame (scaled time) and calls its OnComplete callback when it ends.
using System.Collections.Generic;
using UnityEngine;

namespace DG.Tweening
{
    public delegate void TweenCallback();

    public class Tweener
    {
        static readonly List<Tweener> running = new List<Tweener>();
        static TweenRunner runner;

        readonly Transform target;
        readonly float duration;
        readonly float strength;
        readonly float step;
        readonly float randomness;
        readonly bool fadeOut;
        readonly Vector3 origin;

        TweenCallback on_complete;
        float elapsed;
        float step_end;
        Vector3 direction;
        Vector3 step_from;
        Vector3 step_to;

        internal Tweener(Transform target, float duration, float strength, int vibrato, float randomness, bool fadeOut)
        {
            this.target = target;
            this.duration = duration;
            this.strength = strength;
            this.step = 1f / Mathf.Max(1, vibrato);
            this.randomness = randomness;
            this.fadeOut = fadeOut;
            origin = target.localPosition;
            direction = RandomDirection();
            step_to = Vector3.zero;
        }

        public Tweener OnComplete(TweenCallback action)
        {
            on_complete = action;
            return this;
        }

        internal static Tweener Start(Tweener tween)
        {
            if (runner == null)
            {
                GameObject obj = new GameObject("[DOTween]");
                Object.DontDestroyOnLoad(obj);
                runner = obj.AddComponent<TweenRunner>();
            }
            running.Add(tween);
            return tween;
        }

        internal static void UpdateAll(float deltaTime)
        {
            foreach (Tweener tween in running.ToArray())
            {
                tween.Advance(deltaTime);
            }
        }

        /// <summary>
        /// A tween whose target is gone stops without calling back.
        /// </summary>
        void Advance(float deltaTime)
        {
            if (target == null)
            {
                running.Remove(this);
                return;
            }

            elapsed += deltaTime;
            while (elapsed >= step_end && step_end < duration)
            {
                NextStep();
            }

            if (elapsed >= duration)
            {
                target.localPosition = origin;
                running.Remove(this);
                if (on_complete != null)
                {
                    on_complete();
                }
                return;
            }

            Vector3 offset = Vector3.Lerp(step_from, step_to, 1f - (step_end - elapsed) / step);
            target.localPosition = origin + offset;
        }

        /// <summary>
        /// The next point turns up to randomness degrees off the reverse of the last direction; the
        /// last step goes back to the start.
        /// </summary>
        void NextStep()
        {
            step_from = step_to;
            step_end += step;
            if (step_end >= duration)
            {
                step_to = Vector3.zero;
                return;
            }

            Vector3 axis = Vector3.Cross(direction, RandomDirection());
            direction = Quaternion.AngleAxis(Random.Range(-randomness, randomness), axis) * -direction;
            float size = fadeOut ? strength * (1f - step_end / duration) : strength;
            step_to = direction * size;
        }

        static Vector3 RandomDirection()
        {
            return new Vector3(Random.Range(-1f, 1f), Random.Range(-1f, 1f), Random.Range(-1f, 1f)).normalized;
        }
    }

    // The hidden per-frame driver of the running tweens; kept across scene loads.
    class TweenRunner : MonoBehaviour
    {
        void Update()
        {
            Tweener.UpdateAll(Time.deltaTime);
        }
    }
}
