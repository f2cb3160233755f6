// Stand-in for the DOTween package (namespace DG.Tweening), written from the game's calls.
using System;
using System.Collections.Generic;

namespace DG.Tweening
{
    public delegate T DOGetter<out T>();
    public delegate void DOSetter<in T>(T pNewValue);
    public delegate void TweenCallback();

    public enum Ease { Linear, InSine, OutSine, InOutSine, OutQuart }

    public enum RotateMode { Fast, LocalAxisAdd }

    /// <summary>
    /// Keeps the list of running top-level tweens; the engine advances them once a frame.
    /// </summary>
    public static class DOTween
    {
        private static readonly List<Tween> running = new List<Tween>();

        public static Sequence Sequence()
        {
            return new Sequence();
        }

        public static Tweener To(DOGetter<float> getter, DOSetter<float> setter, float endValue, float duration)
        {
            float start = 0;
            return new Tweener(null, duration,
                () => start = getter(),
                e => setter(start * (1 - e) + endValue * e));
        }

        internal static void Add(Tween tween)
        {
            if (!running.Contains(tween))
            {
                running.Add(tween);
            }
        }

        internal static void Remove(Tween tween)
        {
            running.Remove(tween);
        }

        // Callbacks may create or kill tweens, so a copy is iterated. New tweens start next step.
        internal static void Step(float deltaTime, float unscaledDeltaTime)
        {
            foreach (var tween in running.ToArray())
            {
                if (tween.killed || tween.inSequence)
                {
                    continue;
                }
                float dt = (tween.isIndependentUpdate ? unscaledDeltaTime : deltaTime) * tween.timeScale;
                if (tween.Run(dt) >= 0 || tween.killed)
                {
                    running.Remove(tween);
                }
            }
        }

        internal static void Clear()
        {
            foreach (var tween in running.ToArray())
            {
                tween.killed = true;
            }
            running.Clear();
        }

        internal static float Evaluate(Ease ease, float t)
        {
            if (t <= 0) return 0;
            if (t >= 1) return 1;
            switch (ease)
            {
                case Ease.InSine: return (float)(1 - Math.Cos(t * Math.PI / 2));
                case Ease.OutSine: return (float)Math.Sin(t * Math.PI / 2);
                case Ease.InOutSine: return (float)(-(Math.Cos(Math.PI * t) - 1) / 2);
                case Ease.OutQuart: return (float)(1 - Math.Pow(1 - t, 4));
                default: return t;
            }
        }
    }
}
