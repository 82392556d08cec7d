// Stand-in for DOTween (DG.Tweening): the tween shortcuts, written from the calls in src/.
using System;
using UnityEngine;

namespace DG.Tweening
{
    public static class ShortcutExtensions
    {
        private static Tweener Make(UnityEngine.Object target, float duration, Action capture, Action<float> apply, Action finish)
        {
            Tweener t = new Tweener();
            t.target = target;
            t.duration = duration;
            t.capture = capture;
            t.apply = apply;
            t.finish = finish;
            TweenManager.Add(t);
            return t;
        }

        private static Vector3 Lerp(Vector3 a, Vector3 b, float e)
        {
            return new Vector3(a.x + (b.x - a.x) * e, a.y + (b.y - a.y) * e, a.z + (b.z - a.z) * e);
        }

        // Kills the tweens made on this object (a Transform, RectTransform, Text or Image); returns how many.
        public static int DOKill(this Component target, bool complete = false)
        {
            return TweenManager.Kill(target, complete);
        }

        /// <summary>
        /// Takes no snapping argument, which DOTween's DOMove offers.
        /// </summary>
        public static Tweener DOMove(this Transform target, Vector3 endValue, float duration)
        {
            Vector3 start = Vector3.zero;
            return Make(target, duration, () => start = target.position,
                e => target.position = Lerp(start, endValue, e),
                () => target.position = endValue);
        }

        public static Tweener DOMoveY(this Transform target, float endValue, float duration, bool snapping = false)
        {
            float start = 0f;
            Action<float> setY = y =>
            {
                Vector3 p = target.position;
                target.position = new Vector3(p.x, y, p.z);
            };
            return Make(target, duration, () => start = target.position.y,
                e =>
                {
                    float y = start + (endValue - start) * e;
                    setY(snapping ? MathF.Round(y) : y);
                },
                () => setY(endValue));
        }

        public static Tweener DOScale(this Transform target, float endValue, float duration)
        {
            return target.DOScale(new Vector3(endValue, endValue, endValue), duration);
        }

        public static Tweener DOScale(this Transform target, Vector3 endValue, float duration)
        {
            Vector3 start = Vector3.zero;
            return Make(target, duration, () => start = target.localScale,
                e => target.localScale = Lerp(start, endValue, e),
                () => target.localScale = endValue);
        }

        public static Tweener DORotate(this Transform target, Vector3 endValue, float duration, RotateMode mode = RotateMode.Fast)
        {
            return Rotate(target, endValue, duration, mode, false);
        }

        public static Tweener DOLocalRotate(this Transform target, Vector3 endValue, float duration, RotateMode mode = RotateMode.Fast)
        {
            return Rotate(target, endValue, duration, mode, true);
        }

        private static Tweener Rotate(Transform target, Vector3 end, float duration, RotateMode mode, bool local)
        {
            Quaternion startRot = Quaternion.identity;
            Vector3 startEuler = Vector3.zero;
            Action capture = () =>
            {
                startRot = local ? target.localRotation : target.rotation;
                startEuler = local ? target.localEulerAngles : target.eulerAngles;
            };
            Action<Quaternion> setRot = local ? (Action<Quaternion>)(q => target.localRotation = q) : q => target.rotation = q;
            Action<Vector3> setEuler = local ? (Action<Vector3>)(v => target.localEulerAngles = v) : v => target.eulerAngles = v;
            switch (mode)
            {
                case RotateMode.FastBeyond360:
                    // The euler values go straight from the current ones to the end, turns beyond 360 included.
                    return Make(target, duration, capture, e => setEuler(Lerp(startEuler, end, e)), () => setEuler(end));
                case RotateMode.LocalAxisAdd:
                    // The end is an amount turned round the object's own axes.
                    return Make(target, duration, capture,
                        e => setRot(startRot * Quaternion.Euler(end * e)),
                        () => setRot(startRot * Quaternion.Euler(end)));
                default:
                    // Shortest way; the end goes through the euler setter so it reads back exactly.
                    Quaternion goal = Quaternion.Euler(end);
                    return Make(target, duration, capture, e => setRot(Quaternion.Slerp(startRot, goal, e)), () => setEuler(end));
            }
        }

        /// <summary>
        /// Gives a Tweener here, with the arcs added to y inside one position tween, whereas
        /// DOTween's DOJump returns a Sequence.
        /// </summary>
        public static Tweener DOJump(this Transform target, Vector3 endValue, float jumpPower, int numJumps, float duration)
        {
            return Jump(target, endValue, jumpPower, numJumps, duration, false);
        }

        public static Tweener DOLocalJump(this Transform target, Vector3 endValue, float jumpPower, int numJumps, float duration)
        {
            return Jump(target, endValue, jumpPower, numJumps, duration, true);
        }

        // Moves straight to the end while y gets numJumps arcs, each jumpPower high.
        private static Tweener Jump(Transform target, Vector3 end, float power, int numJumps, float duration, bool local)
        {
            Vector3 start = Vector3.zero;
            int jumps = numJumps < 1 ? 1 : numJumps;
            Action<Vector3> set = local ? (Action<Vector3>)(v => target.localPosition = v) : v => target.position = v;
            return Make(target, duration, () => start = local ? target.localPosition : target.position,
                e =>
                {
                    Vector3 p = Lerp(start, end, e);
                    float f = e * jumps;
                    f -= MathF.Floor(f);
                    set(new Vector3(p.x, p.y + power * 4f * f * (1f - f), p.z));
                },
                () => set(end));
        }

        // Deterministic wobble: a sine per axis (phase-shifted), fading out when asked.
        private static Vector3 Wobble(float t, float strength, int vibrato, bool fadeOut)
        {
            float k = strength * (fadeOut ? 1f - t : 1f);
            float w = t * Math.Max(vibrato, 1) * 2f * MathF.PI;
            return new Vector3(k * MathF.Sin(w), k * MathF.Sin(w + 2.1f), k * MathF.Sin(w + 4.2f));
        }

        /// <summary>
        /// The randomness argument is ignored: Wobble makes the same fixed sine shake on every run,
        /// whereas DOTween shakes by random offsets that randomness spreads.
        /// </summary>
        public static Tweener DOShakeScale(this Transform target, float duration, float strength, int vibrato = 10, float randomness = 90, bool fadeOut = true)
        {
            Vector3 start = Vector3.zero;
            Tweener t = Make(target, duration, () => start = target.localScale,
                e => target.localScale = start + Wobble(e, strength, vibrato, fadeOut),
                () => target.localScale = start);
            t.ease = Ease.Linear;
            return t;
        }

        /// <summary>
        /// As in DOShakeScale, randomness is unused and the shake repeats exactly each time, unlike
        /// DOTween's random rotation shake.
        /// </summary>
        public static Tweener DOShakeRotation(this Transform target, float duration, float strength, int vibrato = 10, float randomness = 90, bool fadeOut = true)
        {
            Vector3 start = Vector3.zero;
            Tweener t = Make(target, duration, () => start = target.localEulerAngles,
                e => target.localEulerAngles = start + Wobble(e, strength, vibrato, fadeOut),
                () => target.localEulerAngles = start);
            t.ease = Ease.Linear;
            return t;
        }

        public static Tweener DOColor(this Material target, Color endValue, float duration)
        {
            Color s = endValue;
            return Make(target, duration, () => s = target.color,
                e => target.color = new Color(s.r + (endValue.r - s.r) * e, s.g + (endValue.g - s.g) * e,
                    s.b + (endValue.b - s.b) * e, s.a + (endValue.a - s.a) * e),
                () => target.color = endValue);
        }

        public static Tweener DOAnchorPos(this RectTransform target, Vector2 endValue, float duration)
        {
            Vector2 s = new Vector2(0f, 0f);
            return Make(target, duration, () => s = target.anchoredPosition,
                e => target.anchoredPosition = new Vector2(s.x + (endValue.x - s.x) * e, s.y + (endValue.y - s.y) * e),
                () => target.anchoredPosition = endValue);
        }

        public static Tweener DOAnchorPosX(this RectTransform target, float endValue, float duration)
        {
            float s = 0f;
            Action<float> setX = x => target.anchoredPosition = new Vector2(x, target.anchoredPosition.y);
            return Make(target, duration, () => s = target.anchoredPosition.x,
                e => setX(s + (endValue - s) * e),
                () => setX(endValue));
        }
    }
}
