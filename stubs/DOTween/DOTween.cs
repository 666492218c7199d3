// Stand-in for DOTween (DG.Tweening): tweens move their target over their duration in game time,
// driven every frame by a hidden object kept across scenes, as DOTween does. Sequences play their
// tweens one after another; loops restart them; a tween whose target is destroyed ends.
using System;
using System.Collections.Generic;
using UnityEngine;
using Object = UnityEngine.Object;

namespace DG.Tweening
{
    public abstract class Tween
    {
        internal Object target;
        internal int loops = 1;
        internal bool killed;

        /// <summary>
        /// Moves the tween on by deltaTime; false once it has finished all its loops.
        /// </summary>
        internal abstract bool Advance(float deltaTime);

        internal abstract void Restart();
    }

    public class Tweener : Tween
    {
        internal float duration;
        internal float elapsed;
        internal bool begun;
        internal Action begin;
        internal Action<float> apply;
        private int loopsDone;

        internal override void Restart()
        {
            elapsed = 0;
            begun = false;
        }

        internal override bool Advance(float deltaTime)
        {
            if (!begun)
            {
                begun = true;
                if (begin != null)
                {
                    begin();
                }
            }
            elapsed += deltaTime;
            float t = duration > 0 ? Mathf.Clamp01(elapsed / duration) : 1f;
            // Progress is applied linearly here, whereas DOTween eases a tween with OutQuad by
            // default unless SetEase chooses another ease.
            apply(t);
            if (t < 1f)
            {
                return true;
            }
            loopsDone++;
            if (loops < 0 || loopsDone < loops)
            {
                float over = elapsed - duration;
                Restart();
                begun = true;
                elapsed = over;
                return true;
            }
            return false;
        }
    }

    public class Sequence : Tween
    {
        private readonly List<Tween> parts = new List<Tween>();
        private int index;
        private int loopsDone;

        public Sequence Append(Tween tween)
        {
            DOTween.active.Remove(tween);
            parts.Add(tween);
            return this;
        }

        internal override void Restart()
        {
            index = 0;
            foreach (Tween part in parts)
            {
                part.Restart();
            }
        }

        internal override bool Advance(float deltaTime)
        {
            while (index < parts.Count)
            {
                if (parts[index].Advance(deltaTime))
                {
                    return true;
                }
                // Time left over when a part finishes is dropped here, and the next part is begun
                // with a zero step, so it starts a frame late. DOTween places sequence parts on a
                // timeline, where the extra time carries into the next part.
                deltaTime = 0;
                index++;
            }
            loopsDone++;
            if (parts.Count > 0 && (loops < 0 || loopsDone < loops))
            {
                Restart();
                return true;
            }
            return false;
        }
    }

    public static class DOTween
    {
        internal static readonly List<Tween> active = new List<Tween>();
        private static GameObject driver;

        public static Sequence Sequence()
        {
            Sequence sequence = new Sequence();
            Add(sequence);
            return sequence;
        }

        internal static T Add<T>(T tween) where T : Tween
        {
            if (driver == null)
            {
                active.Clear();
                driver = new GameObject("[DOTween]");
                driver.AddComponent<DOTweenComponent>();
                Object.DontDestroyOnLoad(driver);
            }
            active.Add(tween);
            return tween;
        }

        internal static void Update(float deltaTime)
        {
            foreach (Tween tween in active.ToArray())
            {
                bool targetGone = !(tween.target is null) && tween.target == null;
                if (tween.killed || targetGone || !tween.Advance(deltaTime))
                {
                    active.Remove(tween);
                }
            }
        }

        internal static int Kill(Object target)
        {
            int count = 0;
            foreach (Tween tween in active.ToArray())
            {
                if (ReferenceEquals(tween.target, target))
                {
                    tween.killed = true;
                    active.Remove(tween);
                    count++;
                }
            }
            return count;
        }
    }

    /// <summary>
    /// The hidden object that drives every tween each frame.
    /// </summary>
    public class DOTweenComponent : MonoBehaviour
    {
        private void Update()
        {
            DOTween.Update(Time.deltaTime);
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

    public static class ShortcutExtensions
    {
        private static Tweener Make(Object target, float duration, Action begin, Action<float> apply)
        {
            return DOTween.Add(new Tweener { target = target, duration = duration, begin = begin, apply = apply });
        }

        private static Tweener MoveTween(Transform target, Func<Vector3> get, Action<Vector3> set, Func<Vector3, Vector3> end, float duration)
        {
            Vector3 start = Vector3.zero;
            Vector3 goal = Vector3.zero;
            return Make(target, duration, () => { start = get(); goal = end(start); }, t => set(Vector3.Lerp(start, goal, t)));
        }

        public static Tweener DOMove(this Transform target, Vector3 endValue, float duration)
        {
            return MoveTween(target, () => target.position, v => target.position = v, s => endValue, duration);
        }

        public static Tweener DOMoveZ(this Transform target, float endValue, float duration)
        {
            return MoveTween(target, () => target.position, v => target.position = v, s => new Vector3(s.x, s.y, endValue), duration);
        }

        public static Tweener DOLocalMove(this Transform target, Vector3 endValue, float duration)
        {
            return MoveTween(target, () => target.localPosition, v => target.localPosition = v, s => endValue, duration);
        }

        /// <summary>
        /// Moves by the given amount, adding only its own change each frame, so other moves blend.
        /// </summary>
        public static Tweener DOBlendableMoveBy(this Transform target, Vector3 byValue, float duration)
        {
            Vector3 done = Vector3.zero;
            return Make(target, duration, null, t =>
            {
                Vector3 now = byValue * t;
                target.position += now - done;
                done = now;
            });
        }

        public static Tweener DOScale(this Transform target, Vector3 endValue, float duration)
        {
            return MoveTween(target, () => target.localScale, v => target.localScale = v, s => endValue, duration);
        }

        /// <summary>
        /// Shakes the local rotation around its start with a strength that fades to nothing when
        /// fadeOut is set, and ends on the start rotation.
        /// </summary>
        public static Tweener DOShakeRotation(this Transform target, float duration, Vector3 strength, int vibrato, float randomness, bool fadeOut)
        {
            Quaternion start = Quaternion.identity;
            return Make(target, duration, () => start = target.localRotation, t =>
            {
                float fade = fadeOut ? 1f - t : 1f;
                // The randomness argument is ignored here and the shake follows one sine wave
                // along the strength axes, while DOTween shakes in random directions.
                float wave = (float)Math.Sin(t * vibrato * Math.PI) * fade;
                target.localRotation = t >= 1f ? start : start * Quaternion.Euler(strength.x * wave, strength.y * wave, strength.z * wave);
            });
        }

        public static Tweener DOFade(this SpriteRenderer target, float endValue, float duration)
        {
            float start = 0;
            return Make(target, duration, () => start = target.color.a, t =>
            {
                Color c = target.color;
                c.a = start + (endValue - start) * t;
                target.color = c;
            });
        }

        /// <summary>
        /// Puts the target's started tweens back on their start values. Unlike DOTween it does not
        /// pause them, so they play again from the start; the scripts kill them straight after.
        /// </summary>
        public static int DORewind(this Transform target)
        {
            int count = 0;
            foreach (Tween tween in DOTween.active)
            {
                Tweener tweener = tween as Tweener;
                if (tweener != null && tweener.begun && ReferenceEquals(tweener.target, target))
                {
                    tweener.apply(0);
                    tweener.Restart();
                    count++;
                }
            }
            return count;
        }

        public static int DOKill(this Transform target)
        {
            return DOTween.Kill(target);
        }
    }
}
