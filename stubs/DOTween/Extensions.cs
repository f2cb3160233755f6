// Stand-in for the DOTween package (namespace DG.Tweening), written from the game's calls.
using System;
using UnityEngine;

namespace DG.Tweening
{
    /// <summary>
    /// Chainable settings; each returns the tween it was called on, keeping its type.
    /// </summary>
    public static class TweenSettingsExtensions
    {
        public static T SetEase<T>(this T t, Ease ease) where T : Tween
        {
            t.ease = ease;
            return t;
        }

        public static T OnComplete<T>(this T t, TweenCallback action) where T : Tween
        {
            t.onComplete = action;
            return t;
        }

        // -1 loops forever.
        public static T SetLoops<T>(this T t, int loops) where T : Tween
        {
            t.loops = loops;
            return t;
        }

        // true: the tween runs on unscaled time, so it plays while Time.timeScale is 0.
        public static T SetUpdate<T>(this T t, bool isIndependentUpdate) where T : Tween
        {
            t.isIndependentUpdate = isIndependentUpdate;
            return t;
        }

        // Tweens start by themselves; this only puts back one that is not running.
        public static T Play<T>(this T t) where T : Tween
        {
            t.DoPlay();
            return t;
        }
    }

    /// <summary>
    /// Tweens on engine components. Each sets the exact end value at its end.
    /// </summary>
    public static class ShortcutExtensions
    {
        public static Tweener DOScale(this Transform target, Vector3 endValue, float duration)
        {
            Vector3 start = Vector3.zero;
            return new Tweener(target, duration,
                () => start = target.localScale,
                e => target.localScale = Lerp(start, endValue, e));
        }

        public static Tweener DOMove(this Transform target, Vector3 endValue, float duration, bool snapping = false)
        {
            Vector3 start = Vector3.zero;
            return new Tweener(target, duration,
                () => start = target.position,
                e =>
                {
                    Vector3 v = Lerp(start, endValue, e);
                    if (snapping)
                    {
                        v = new Vector3((float)Math.Round(v.x), (float)Math.Round(v.y), (float)Math.Round(v.z));
                    }
                    target.position = v;
                });
        }

        // LocalAxisAdd adds endValue to the local euler angles; Fast turns to the absolute ones.
        public static Tweener DORotate(this Transform target, Vector3 endValue, float duration, RotateMode mode = RotateMode.Fast)
        {
            Vector3 start = Vector3.zero;
            Vector3 end = endValue;
            return new Tweener(target, duration,
                () => { start = target.localEulerAngles; end = mode == RotateMode.LocalAxisAdd ? start + endValue : endValue - target.eulerAngles + start; },
                e => target.localEulerAngles = Lerp(start, end, e));
        }

        public static Tweener DOColor(this SpriteRenderer target, Color endValue, float duration)
        {
            Color start = endValue;
            return new Tweener(target, duration,
                () => start = target.color,
                e => target.color = new Color(Lerp(start.r, endValue.r, e), Lerp(start.g, endValue.g, e),
                    Lerp(start.b, endValue.b, e), Lerp(start.a, endValue.a, e)));
        }

        private static float Lerp(float a, float b, float t)
        {
            return a * (1 - t) + b * t;
        }

        private static Vector3 Lerp(Vector3 a, Vector3 b, float t)
        {
            return new Vector3(Lerp(a.x, b.x, t), Lerp(a.y, b.y, t), Lerp(a.z, b.z, t));
        }
    }
}
