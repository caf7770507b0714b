// Stand-in of DOTween: the Transform and SpriteRenderer shortcuts the game calls.
using System;
using UnityEngine;

namespace DG.Tweening
{
    public static class ShortcutExtensions
    {
        static T Make<T>(T t, UnityEngine.Object target, float duration, Action capture, Action<float> apply) where T : Tween
        {
            t.target = target;
            t.duration = duration;
            t.capture = capture;
            t.apply = apply;
            return DOTween.Add(t);
        }

        static Tweener Make(UnityEngine.Object target, float duration, Action capture, Action<float> apply)
        {
            return Make(new Tweener(), target, duration, capture, apply);
        }

        static float Lerp(float a, float b, float t, bool snapping = false)
        {
            float v = a + (b - a) * t;
            return snapping ? MathF.Round(v) : v;
        }

        static Vector3 Lerp(Vector3 a, Vector3 b, float t, bool snapping = false)
        {
            return new Vector3(Lerp(a.x, b.x, t, snapping), Lerp(a.y, b.y, t, snapping), Lerp(a.z, b.z, t, snapping));
        }

        // RotateMode.Fast: each axis turns the shortest way.
        static Vector3 Shortest(Vector3 from, Vector3 to)
        {
            return new Vector3(from.x + Turn(from.x, to.x), from.y + Turn(from.y, to.y), from.z + Turn(from.z, to.z));
        }

        static float Turn(float from, float to)
        {
            float d = (to - from) % 360f;
            if (d > 180f)
            {
                d -= 360f;
            }
            else if (d < -180f)
            {
                d += 360f;
            }
            return d;
        }

        public static Tweener DOMove(this Transform target, Vector3 endValue, float duration, bool snapping = false)
        {
            Vector3 from = Vector3.zero;
            return Make(target, duration, () => from = target.position, t => target.position = Lerp(from, endValue, t, snapping));
        }

        public static Tweener DOMoveX(this Transform target, float endValue, float duration, bool snapping = false)
        {
            float from = 0f;
            return Make(target, duration, () => from = target.position.x, t =>
            {
                Vector3 p = target.position;
                p.x = Lerp(from, endValue, t, snapping);
                target.position = p;
            });
        }

        public static Tweener DOMoveY(this Transform target, float endValue, float duration, bool snapping = false)
        {
            float from = 0f;
            return Make(target, duration, () => from = target.position.y, t =>
            {
                Vector3 p = target.position;
                p.y = Lerp(from, endValue, t, snapping);
                target.position = p;
            });
        }

        public static Tweener DOLocalMove(this Transform target, Vector3 endValue, float duration, bool snapping = false)
        {
            Vector3 from = Vector3.zero;
            return Make(target, duration, () => from = target.localPosition, t => target.localPosition = Lerp(from, endValue, t, snapping));
        }

        public static Tweener DOLocalMoveY(this Transform target, float endValue, float duration)
        {
            float from = 0f;
            return Make(target, duration, () => from = target.localPosition.y, t =>
            {
                Vector3 p = target.localPosition;
                p.y = Lerp(from, endValue, t);
                target.localPosition = p;
            });
        }

        /// <summary>
        /// The mode argument is ignored, so every turn takes the shortest way on each axis (at most
        /// 180 degrees, through Shortest). DOTween's other rotate modes, such as FastBeyond360 and
        /// LocalAxisAdd, turn differently and are not defined in this stub.
        /// </summary>
        public static Tweener DORotate(this Transform target, Vector3 endValue, float duration, RotateMode mode = RotateMode.Fast)
        {
            Vector3 from = Vector3.zero;
            Vector3 to = endValue;
            return Make(target, duration, () =>
            {
                from = target.eulerAngles;
                to = Shortest(from, endValue);
            }, t => target.eulerAngles = Lerp(from, to, t));
        }

        public static Tweener DOLocalRotate(this Transform target, Vector3 endValue, float duration)
        {
            Vector3 from = Vector3.zero;
            Vector3 to = endValue;
            return Make(target, duration, () =>
            {
                from = target.localEulerAngles;
                to = Shortest(from, endValue);
            }, t => target.localEulerAngles = Lerp(from, to, t));
        }

        public static Tweener DOScale(this Transform target, Vector3 endValue, float duration)
        {
            Vector3 from = Vector3.zero;
            return Make(target, duration, () => from = target.localScale, t => target.localScale = Lerp(from, endValue, t));
        }

        public static Tweener DOScale(this Transform target, float endValue, float duration)
        {
            return target.DOScale(new Vector3(endValue, endValue, endValue), duration);
        }

        public static Tweener DOScaleX(this Transform target, float endValue, float duration)
        {
            float from = 0f;
            return Make(target, duration, () => from = target.localScale.x, t =>
            {
                Vector3 s = target.localScale;
                s.x = Lerp(from, endValue, t);
                target.localScale = s;
            });
        }

        public static Tweener DOScaleY(this Transform target, float endValue, float duration)
        {
            float from = 0f;
            return Make(target, duration, () => from = target.localScale.y, t =>
            {
                Vector3 s = target.localScale;
                s.y = Lerp(from, endValue, t);
                target.localScale = s;
            });
        }

        // Swings vibrato times around the start rotation, fading out; the swings back reach elasticity (0..1)
        // of the forward ones. Ends at the start rotation.
        public static Tweener DOPunchRotation(this Transform target, Vector3 punch, float duration, int vibrato = 10, float elasticity = 1f)
        {
            Vector3 from = Vector3.zero;
            float back = Math.Max(0f, Math.Min(1f, elasticity));
            return Make(target, duration, () => from = target.localEulerAngles, t =>
            {
                float k = MathF.Sin(t * MathF.PI * (vibrato + 1)) * (1f - t);
                if (k < 0f)
                {
                    k *= back;
                }
                target.localEulerAngles = Lerp(from, new Vector3(from.x + punch.x, from.y + punch.y, from.z + punch.z), k);
            });
        }

        // Moves to endValue in numJumps arcs (at least one) rising jumpPower above the straight line.
        public static Sequence DOJump(this Transform target, Vector3 endValue, float jumpPower, int numJumps, float duration)
        {
            int jumps = Math.Max(1, numJumps);
            Vector3 from = Vector3.zero;
            return Make(new Sequence(), target, duration, () => from = target.position, t =>
            {
                Vector3 p = Lerp(from, endValue, t);
                float f = t * jumps - MathF.Floor(t * jumps);
                p.y += jumpPower * 4f * f * (1f - f);
                target.position = p;
            });
        }

        public static int DOKill(this Component target)
        {
            return DOTween.Kill(target);
        }

        public static Tweener DOFade(this SpriteRenderer target, float endValue, float duration)
        {
            float from = 0f;
            return Make(target, duration, () => from = target.color.a, t =>
            {
                Color c = target.color;
                c.a = Lerp(from, endValue, t);
                target.color = c;
            });
        }

        public static Tweener DOColor(this SpriteRenderer target, Color endValue, float duration)
        {
            Color from = endValue;
            return Make(target, duration, () => from = target.color, t => target.color = new Color(
                Lerp(from.r, endValue.r, t), Lerp(from.g, endValue.g, t), Lerp(from.b, endValue.b, t), Lerp(from.a, endValue.a, t)));
        }
    }
}
