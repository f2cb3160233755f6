// Stand-in for the DOTween package (namespace DG.Tweening), written from the game's calls.
using System;
using System.Collections.Generic;

namespace DG.Tweening
{
    /// <summary>
    /// Base of tweens and sequences. A tween registers itself as running when created and plays
    /// one pass per loop; a new pass captures its start values again.
    /// </summary>
    public abstract class Tween
    {
        // Multiplies the time a top-level tween advances by.
        public float timeScale = 1;

        internal Ease ease = Ease.Linear;
        internal TweenCallback onComplete;
        internal int loops = 1;
        internal bool isIndependentUpdate;
        internal bool killed;
        internal bool complete;
        internal bool inSequence;
        private int completedLoops;

        protected Tween()
        {
            DOTween.Add(this);
        }

        public void Kill()
        {
            killed = true;
            DOTween.Remove(this);
        }

        internal void DoPlay()
        {
            if (!killed && !complete && !inSequence)
            {
                DOTween.Add(this);
            }
        }

        // Advances by dt. Returns the time left over if the tween passed its end (all loops done,
        // OnComplete called), or -1 if it is still playing or was killed.
        internal float Run(float dt)
        {
            while (true)
            {
                if (killed) return -1;
                if (TargetDestroyed())
                {
                    Kill();
                    return -1;
                }
                float before = dt;
                float left = Pass(dt);
                if (left < 0 || killed) return -1;
                completedLoops++;
                if (loops >= 0 && completedLoops >= Math.Max(loops, 1))
                {
                    complete = true;
                    if (onComplete != null) onComplete();
                    return left;
                }
                Rewind();
                // A pass that took no time would loop forever; the next pass waits for the next step.
                if (left >= before) return -1;
                dt = left;
            }
        }

        // Makes the tween ready to play again from the start, as when a sequence passes it anew.
        internal void Reset()
        {
            completedLoops = 0;
            complete = false;
            Rewind();
        }

        // Advances one pass by dt; returns the left-over time once the pass ends, else -1.
        internal abstract float Pass(float dt);
        internal abstract void Rewind();
        internal abstract bool TargetDestroyed();
    }

    /// <summary>
    /// Tweens one value over a duration. The start value is captured at its first step.
    /// </summary>
    public class Tweener : Tween
    {
        private readonly UnityEngine.Object target;
        private readonly bool hasTarget;
        private readonly float duration;
        private readonly Action capture;
        private readonly Action<float> apply;
        private float position;
        private bool started;

        internal Tweener(UnityEngine.Object target, float duration, Action capture, Action<float> apply)
        {
            this.target = target;
            hasTarget = !ReferenceEquals(target, null);
            this.duration = duration;
            this.capture = capture;
            this.apply = apply;
        }

        internal override float Pass(float dt)
        {
            if (!started)
            {
                started = true;
                position = 0;
                if (capture != null) capture();
            }
            position += dt;
            if (position >= duration)
            {
                if (apply != null) apply(1);
                return position - duration;
            }
            if (apply != null) apply(DOTween.Evaluate(ease, position / duration));
            return -1;
        }

        internal override void Rewind()
        {
            started = false;
            position = 0;
        }

        internal override bool TargetDestroyed()
        {
            return hasTarget && target == null;
        }
    }

    /// <summary>
    /// Plays its parts one after another. Parts are driven only by the sequence.
    /// </summary>
    public class Sequence : Tween
    {
        private readonly List<Tween> parts = new List<Tween>();
        private int index;

        internal Sequence()
        {
        }

        public Sequence Append(Tween tween)
        {
            if (tween == null || tween == this) return this;
            DOTween.Remove(tween);
            tween.inSequence = true;
            tween.Reset();
            parts.Add(tween);
            return this;
        }

        public Sequence AppendInterval(float interval)
        {
            return Append(new Tweener(null, interval, null, null));
        }

        public Sequence AppendCallback(TweenCallback callback)
        {
            var call = new Tweener(null, 0, null, null);
            call.onComplete = callback;
            return Append(call);
        }

        internal override float Pass(float dt)
        {
            while (index < parts.Count)
            {
                var part = parts[index];
                if (!part.killed)
                {
                    float left = part.Run(dt);
                    if (killed) return -1;
                    if (left < 0 && !part.killed) return -1;
                    if (left >= 0) dt = left;
                }
                index++;
            }
            return dt;
        }

        internal override void Rewind()
        {
            index = 0;
            foreach (var part in parts)
            {
                part.Reset();
            }
        }

        // A sequence whose part lost its target stops as a whole.
        internal override bool TargetDestroyed()
        {
            foreach (var part in parts)
            {
                if (part.TargetDestroyed()) return true;
            }
            return false;
        }
    }
}
