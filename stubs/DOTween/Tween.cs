// Stand-in of DOTween: tweens, their settings and the ease functions, written from the callers.
using System;
using UnityEngine;

namespace DG.Tweening
{
    public delegate void TweenCallback();

    /// <summary>
    /// Only these eases exist here. DOTween's Ease also has the sine, expo, elastic and other
    /// families.
    /// </summary>
    public enum Ease { Linear, InQuad, OutQuad, InOutQuad, OutCubic, OutBack, InOutBack, OutBounce }

    /// <summary>
    /// DOTween also has LoopType.Incremental, which this stub lacks.
    /// </summary>
    public enum LoopType { Restart, Yoyo }

    public enum RotateMode { Fast }

    public abstract class Tween
    {
        internal object id;
        internal UnityEngine.Object target;
        internal float duration;
        internal float delay;
        internal Ease ease = Ease.OutQuad;
        internal int loops = 1;
        internal LoopType loopType;
        internal TweenCallback onStart;
        internal TweenCallback onComplete;
        internal Action capture;
        internal Action<float> apply;
        internal bool active = true;
        internal bool playing = true;
        bool started;
        bool captured;
        double waited;
        double elapsed;
        int completedLoops;

        // Duration 0: the end value is applied at once; the tween completes on the next update.
        internal void Begin()
        {
            if (duration <= 0f)
            {
                capture();
                captured = true;
                apply(1f);
            }
        }

        internal void Update(float dt)
        {
            if (!active || !playing)
            {
                return;
            }
            if ((object)target != null && target == null)
            {
                DOTween.Remove(this);
                return;
            }
            if (!started)
            {
                waited += dt;
                if (waited < delay)
                {
                    return;
                }
                dt = (float)(waited - delay);
                Start();
                if (!active)
                {
                    return;
                }
            }
            elapsed += dt;
            while (elapsed >= duration - 1e-5)
            {
                completedLoops++;
                if (loops >= 0 && completedLoops >= loops)
                {
                    Finish();
                    return;
                }
                elapsed = Math.Max(0.0, elapsed - duration);
            }
            Apply();
        }

        void Start()
        {
            started = true;
            if (!captured)
            {
                capture();
                captured = true;
            }
            if (onStart != null)
            {
                onStart();
            }
        }

        void Apply()
        {
            float t = duration > 0f ? (float)(elapsed / duration) : 1f;
            bool back = loopType == LoopType.Yoyo && completedLoops % 2 == 1;
            apply(Evaluate(ease, back ? 1f - t : t));
        }

        void Finish()
        {
            bool back = loopType == LoopType.Yoyo && loops > 0 && loops % 2 == 0;
            apply(back ? 0f : 1f);
            DOTween.Remove(this);
            if (onComplete != null)
            {
                onComplete();
            }
        }

        public void Kill()
        {
            DOTween.Remove(this);
        }

        public float ElapsedPercentage(bool includeLoops = true)
        {
            if (!active)
            {
                Debug.LogWarning("DOTween: this tween has been killed and is now invalid");
                return 0f;
            }
            if (duration <= 0f)
            {
                return 1f;
            }
            if (includeLoops && loops > 0)
            {
                return (float)((completedLoops * duration + elapsed) / (loops * duration));
            }
            return (float)(elapsed / duration);
        }

        internal static float Evaluate(Ease ease, float t)
        {
            switch (ease)
            {
                case Ease.InQuad:
                    return t * t;
                case Ease.OutQuad:
                    return t * (2f - t);
                case Ease.InOutQuad:
                    return t < 0.5f ? 2f * t * t : -1f + (4f - 2f * t) * t;
                case Ease.OutCubic:
                    t -= 1f;
                    return t * t * t + 1f;
                case Ease.OutBack:
                    t -= 1f;
                    return t * t * (2.70158f * t + 1.70158f) + 1f;
                case Ease.InOutBack:
                    const float s = 1.70158f * 1.525f;
                    t *= 2f;
                    if (t < 1f)
                    {
                        return 0.5f * t * t * ((s + 1f) * t - s);
                    }
                    t -= 2f;
                    return 0.5f * (t * t * ((s + 1f) * t + s) + 2f);
                case Ease.OutBounce:
                    if (t < 1f / 2.75f)
                    {
                        return 7.5625f * t * t;
                    }
                    if (t < 2f / 2.75f)
                    {
                        t -= 1.5f / 2.75f;
                        return 7.5625f * t * t + 0.75f;
                    }
                    if (t < 2.5f / 2.75f)
                    {
                        t -= 2.25f / 2.75f;
                        return 7.5625f * t * t + 0.9375f;
                    }
                    t -= 2.625f / 2.75f;
                    return 7.5625f * t * t + 0.984375f;
                default:
                    return t;
            }
        }
    }

    public sealed class Tweener : Tween
    {
    }

    /// <summary>
    /// Here a Sequence is a single tween with its own capture and apply, as DOJump builds it.
    /// DOTween's Sequence instead groups other tweens that are added with Append, Join or Insert.
    /// </summary>
    public sealed class Sequence : Tween
    {
    }

    public static class TweenSettingsExtensions
    {
        public static T SetEase<T>(this T t, Ease ease) where T : Tween
        {
            t.ease = ease;
            return t;
        }

        public static T SetDelay<T>(this T t, float delay) where T : Tween
        {
            t.delay = delay;
            return t;
        }

        public static T SetLoops<T>(this T t, int loops, LoopType loopType) where T : Tween
        {
            t.loops = loops;
            t.loopType = loopType;
            return t;
        }

        public static T SetId<T>(this T t, object id) where T : Tween
        {
            t.id = id;
            return t;
        }

        public static T OnStart<T>(this T t, TweenCallback action) where T : Tween
        {
            t.onStart = action;
            return t;
        }

        public static T OnComplete<T>(this T t, TweenCallback action) where T : Tween
        {
            t.onComplete = action;
            return t;
        }

        public static T Pause<T>(this T t) where T : Tween
        {
            t.playing = false;
            return t;
        }

        public static T Play<T>(this T t) where T : Tween
        {
            t.playing = true;
            return t;
        }
    }
}
