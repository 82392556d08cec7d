// Stand-in for DOTween (DG.Tweening): small working replacement written from the calls in src/.
using System;
using System.Collections.Generic;

namespace DG.Tweening
{
    public delegate void TweenCallback();

    /// <summary>
    /// Only four eases exist in this stub, so any other DOTween ease name will not compile against
    /// it.
    /// </summary>
    public enum Ease
    {
        Linear,
        OutQuad,
        OutBack,
        OutElastic
    }

    /// <summary>
    /// DOTween's WorldAxisAdd mode is missing here.
    /// </summary>
    public enum RotateMode
    {
        Fast,
        FastBeyond360,
        LocalAxisAdd
    }

    public class Tween
    {
        internal UnityEngine.Object target;
        internal float duration, delay, elapsed;
        internal Ease ease = Ease.OutQuad;
        internal float amplitude = 1f;
        internal float period = 0.3f;
        internal TweenCallback onStart, onComplete;
        internal bool started, done;

        // Set by the shortcut that made the tween: read the start value, apply an eased time, set the exact end.
        internal Action capture;
        internal Action<float> apply;
        internal Action finish;

        // Reads the start values (once) and fires OnStart.
        internal void Begin()
        {
            if (started)
            {
                return;
            }
            started = true;
            capture?.Invoke();
            onStart?.Invoke();
        }

        // Sets the end value exactly, then fires OnComplete (the tween is already done, so it cannot fire twice).
        internal void Complete()
        {
            done = true;
            finish?.Invoke();
            onComplete?.Invoke();
        }
    }

    public class Tweener : Tween
    {
    }

    public static class TweenSettingsExtensions
    {
        public static T SetEase<T>(this T t, Ease ease) where T : Tween
        {
            t.ease = ease;
            return t;
        }

        public static T SetEase<T>(this T t, Ease ease, float amplitude, float period) where T : Tween
        {
            t.ease = ease;
            t.amplitude = amplitude;
            t.period = period;
            return t;
        }

        public static T SetDelay<T>(this T t, float delay) where T : Tween
        {
            t.delay = delay;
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
    }

    // Runs the tweens; the engine calls Update each frame (after coroutines, before LateUpdate) and Clear on reset.
    internal static class TweenManager
    {
        private static readonly List<Tween> active = new List<Tween>();
        private static readonly List<Tween> pending = new List<Tween>();

        internal static void Add(Tween t)
        {
            pending.Add(t);
        }

        internal static void Update(float deltaTime)
        {
            // Tweens made since the last call (in Update, coroutines...) run this frame; those made now wait.
            active.AddRange(pending);
            pending.Clear();
            int count = active.Count;
            for (int i = 0; i < count; i++)
            {
                Tween t = active[i];
                if (t.done)
                {
                    continue;
                }
                if (t.target == null)
                {
                    t.done = true;
                    continue;
                }
                Step(t, deltaTime);
            }
            active.RemoveAll(t => t.done);
        }

        private static void Step(Tween t, float deltaTime)
        {
            t.elapsed += deltaTime;
            if (t.elapsed < t.delay)
            {
                return;
            }
            t.Begin();
            if (t.done)
            {
                return;
            }
            float time = t.elapsed - t.delay;
            if (time >= t.duration)
            {
                t.Complete();
            }
            else
            {
                t.apply?.Invoke(Evaluate(t, time / t.duration));
            }
        }

        // Kills every live tween of the target; with complete, each first gets its end value and OnComplete.
        internal static int Kill(UnityEngine.Object target, bool complete)
        {
            List<Tween> hits = active.FindAll(t => !t.done && ReferenceEquals(t.target, target));
            hits.AddRange(pending.FindAll(t => !t.done && ReferenceEquals(t.target, target)));
            hits.ForEach(t => t.done = true);
            pending.RemoveAll(t => t.done);
            if (complete)
            {
                foreach (Tween t in hits)
                {
                    if (t.target != null)
                    {
                        t.Begin();
                        t.Complete();
                    }
                }
            }
            return hits.Count;
        }

        internal static void Clear()
        {
            active.ForEach(t => t.done = true);
            pending.ForEach(t => t.done = true);
            active.Clear();
            pending.Clear();
        }

        internal static float Evaluate(Tween tween, float t)
        {
            if (t <= 0f)
            {
                return 0f;
            }
            if (t >= 1f)
            {
                return 1f;
            }
            switch (tween.ease)
            {
                case Ease.Linear:
                    return t;
                case Ease.OutBack:
                    {
                        // The overshoot is fixed here. SetEase with an amplitude stores that
                        // value, but OutBack never reads it, while DOTween uses that argument as
                        // the Back overshoot.
                        const float s = 1.70158f;
                        float u = t - 1f;
                        return u * u * ((s + 1f) * u + s) + 1f;
                    }
                case Ease.OutElastic:
                    {
                        float p = tween.period > 0f ? tween.period : 0.3f;
                        float a = tween.amplitude;
                        float s;
                        if (a < 1f)
                        {
                            a = 1f;
                            s = p / 4f;
                        }
                        else
                        {
                            s = p / (2f * MathF.PI) * MathF.Asin(1f / a);
                        }
                        return a * MathF.Pow(2f, -10f * t) * MathF.Sin((t - s) * (2f * MathF.PI) / p) + 1f;
                    }
                default:
                    return t * (2f - t);
            }
        }
    }
}
