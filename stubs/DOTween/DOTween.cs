// Stand-in for DOTween (DG.Tweening): tweens of a transform's place and size, sequences and loops,
// stepped each frame by a behaviour of its own with a plain linear ease. Not DOTween's code.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace DG.Tweening
{
    public static class DOTween
    {
        internal static readonly List<Tween> playing = new List<Tween>();
        private static GameObject runner;

        public static void Init()
        {
            if (runner == null)
            {
                runner = new GameObject("[DOTween]");
                runner.AddComponent<DOTweenComponent>();
            }
        }

        public static Sequence Sequence()
        {
            return Play(new Sequence());
        }

        internal static T Play<T>(T tween) where T : Tween
        {
            Init();
            playing.Add(tween);
            return tween;
        }
    }

    /// <summary>Steps every playing tween by Time.deltaTime once a frame.</summary>
    public class DOTweenComponent : MonoBehaviour
    {
        private void Update()
        {
            foreach (Tween tween in DOTween.playing.ToList())
            {
                if (tween.Step(Time.deltaTime))
                {
                    DOTween.playing.Remove(tween);
                }
            }
        }
    }

    /// <summary>
    /// Reads its start value when it first steps, then moves from there to the end over its
    /// duration; loops of -1 repeat for ever.
    /// </summary>
    public class Tween
    {
        internal int loops = 1;
        private readonly float duration;
        private readonly Func<Action<float>> begin;
        private Action<float> apply;
        private float elapsed;
        private int loopsDone;

        internal Tween(float duration, Func<Action<float>> begin)
        {
            this.duration = duration;
            this.begin = begin;
        }

        /// <summary>Advances by dt; true once every loop has ended.</summary>
        internal virtual bool Step(float dt)
        {
            apply ??= begin();
            elapsed += dt;
            // The fraction is applied as it is, a linear ease, where DOTween's default ease is
            // OutQuad.
            apply(duration > 0f ? Math.Min(elapsed / duration, 1f) : 1f);
            if (elapsed < duration - 1e-4f)
            {
                return false;
            }
            if (loops != -1 && ++loopsDone >= loops)
            {
                return true;
            }
            elapsed = 0f;
            return false;
        }
    }

    /// <summary>Plays its steps one after another; a joined tween plays with the step before it.</summary>
    public sealed class Sequence : Tween
    {
        private readonly List<List<Tween>> steps = new List<List<Tween>>();
        private int current;

        internal Sequence() : base(0f, null)
        {
        }

        public Sequence Append(Tween tween)
        {
            DOTween.playing.Remove(tween);
            steps.Add(new List<Tween> { tween });
            return this;
        }

        public Sequence Join(Tween tween)
        {
            DOTween.playing.Remove(tween);
            steps[steps.Count - 1].Add(tween);
            return this;
        }

        public Sequence AppendInterval(float interval)
        {
            return Append(new Tween(interval, () => t => { }));
        }

        public Sequence AppendCallback(Action callback)
        {
            return Append(new Tween(0f, () =>
            {
                callback();
                return t => { };
            }));
        }

        /// <summary>
        /// Unlike DOTween, a sequence here ignores its own loops and keeps no shared timeline: time
        /// left over when a step ends mid-frame is dropped, and the next step starts with none.
        /// </summary>
        internal override bool Step(float dt)
        {
            for (; current < steps.Count; current++, dt = 0f)
            {
                bool done = true;
                foreach (Tween tween in steps[current])
                {
                    done &= tween.Step(dt);
                }
                if (!done)
                {
                    return false;
                }
            }
            return true;
        }
    }

    public static class ShortcutExtensions
    {
        public static Tween DOMove(this Transform target, Vector3 endValue, float duration)
        {
            return DOTween.Play(new Tween(duration, () =>
            {
                Vector3 from = target.position;
                return t => target.position = from + (endValue - from) * t;
            }));
        }

        public static Tween DOScale(this Transform target, Vector3 endValue, float duration)
        {
            return DOTween.Play(new Tween(duration, () =>
            {
                Vector3 from = target.localScale;
                return t => target.localScale = from + (endValue - from) * t;
            }));
        }

        public static Tween DOLocalMoveY(this Transform target, float endValue, float duration)
        {
            return DOTween.Play(new Tween(duration, () =>
            {
                float from = target.localPosition.y;
                return t => target.localPosition.y = from + (endValue - from) * t;
            }));
        }
    }

    public static class TweenSettingsExtensions
    {
        public static T SetLoops<T>(this T tween, int loops) where T : Tween
        {
            tween.loops = loops;
            return tween;
        }
    }
}
