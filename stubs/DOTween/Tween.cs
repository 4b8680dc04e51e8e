// Part of the working replacement of the DOTween tween library: tweens, tweeners, sequences and their settings.
using System.Collections.Generic;
using UnityEngine;

namespace DG.Tweening
{
    public delegate void TweenCallback();

    public enum Ease { Linear, OutQuad, InCubic, InBack, OutBack, InOutBack }

    public enum LoopType { Restart, Yoyo }

    /// <summary>Something that plays over time: a tweener or a sequence.</summary>
    public abstract class Tween
    {
        internal object target, id;
        internal float duration, delay, elapsed;
        internal int loops = 1, loop;
        internal LoopType loopType;
        internal Ease ease = Ease.OutQuad;
        internal bool relative, paused, killed, begun;
        internal TweenCallback onComplete;

        internal Tween(object target, float duration)
        {
            this.target = target;
            this.duration = duration;
            DOTween.Add(this);
        }

        /// <summary>Length of the whole run: delay plus every loop (infinite for endless loops).</summary>
        internal float Full { get { return loops < 0 ? float.PositiveInfinity : delay + duration * loops; } }

        internal abstract void Begin();
        internal abstract void Apply(float p);
        internal virtual void NewLoop() { }
        internal virtual bool Has(object o) { return ReferenceEquals(target, o); }

        internal virtual bool Gone()
        {
            return target is Object u && (u == null || u is Component c && c.gameObject == null);
        }

        /// <summary>Shows the tween at time t of its whole run; it takes its start values when first reached.</summary>
        internal void Render(float t)
        {
            if (t < delay) return;
            if (!begun)
            {
                begun = true;
                Begin();
            }
            float pos = t - delay;
            int l = 0;
            if (duration > 0)
            {
                l = (int)(pos / duration);
                pos -= l * duration;
            }
            if (loops >= 0 && l >= loops)
            {
                l = loops - 1;
                pos = duration;
            }
            if (l != loop)
            {
                At(loop, duration);
                loop = l;
                NewLoop();
            }
            At(l, pos);
        }

        void At(int l, float pos)
        {
            float p = duration > 0 ? pos / duration : 1f;
            Apply(loopType == LoopType.Yoyo && l % 2 == 1 ? 1f - p : p);
        }

        /// <summary>One frame of a tween that is not inside a sequence.</summary>
        internal void Update(float dt)
        {
            if (paused) return;
            elapsed += dt;
            Render(elapsed);
            if (elapsed >= Full)
            {
                killed = true;
                if (onComplete != null) onComplete();
            }
        }

        internal void Kill(bool complete)
        {
            if (killed) return;
            killed = true;
            if (complete && loops >= 0)
            {
                Render(Full);
                if (onComplete != null) onComplete();
            }
        }

        /// <summary>Yield it in a coroutine to wait until the tween has completed or was killed.</summary>
        public CustomYieldInstruction WaitForCompletion()
        {
            return new Wait(this);
        }

        sealed class Wait : CustomYieldInstruction
        {
            readonly Tween t;
            public Wait(Tween t) { this.t = t; }
            public override bool keepWaiting { get { return !t.killed; } }
        }
    }

    /// <summary>A tween of one value; <c>setup</c> reads the start value when the tween begins and returns the setter of the eased progress.</summary>
    public sealed class Tweener : Tween
    {
        readonly System.Func<bool, System.Action<float>> setup;
        System.Action<float> set;

        internal Tweener(object target, float duration, System.Func<bool, System.Action<float>> setup) : base(target, duration)
        {
            this.setup = setup;
        }

        internal override void Begin() { set = setup(relative); }

        internal override void Apply(float p) { set(p <= 0f ? 0f : p >= 1f ? 1f : Eval(ease, p)); }

        static float Eval(Ease e, float t)
        {
            const float s = 1.70158f, s2 = s * 1.525f;
            switch (e)
            {
                case Ease.Linear: return t;
                case Ease.InCubic: return t * t * t;
                case Ease.InBack: return t * t * ((s + 1) * t - s);
                case Ease.OutBack: t -= 1; return t * t * ((s + 1) * t + s) + 1;
                case Ease.InOutBack:
                    t *= 2;
                    if (t < 1) return 0.5f * t * t * ((s2 + 1) * t - s2);
                    t -= 2;
                    return 0.5f * (t * t * ((s2 + 1) * t + s2) + 2);
                default: return t * (2 - t);
            }
        }
    }

    /// <summary>Tweens and callbacks placed on one timeline.</summary>
    public sealed class Sequence : Tween
    {
        readonly List<Tween> parts = new List<Tween>();
        readonly List<float> at = new List<float>();
        float last, prev = -1f;

        internal Sequence() : base(null, 0f) { }

        public Sequence Append(Tween t) { return Put(t, duration); }

        public Sequence Join(Tween t) { return Put(t, last); }

        public Sequence AppendCallback(TweenCallback callback)
        {
            Tween t = new Tweener(null, 0f, r => p => { });
            t.onComplete = callback;
            return Put(t, duration);
        }

        Sequence Put(Tween t, float start)
        {
            DOTween.Remove(t);
            parts.Add(t);
            at.Add(start);
            last = start;
            duration = System.Math.Max(duration, start + t.Full);
            return this;
        }

        internal override void Begin() { }

        internal override void NewLoop()
        {
            if (loopType == LoopType.Restart) prev = -1f;
        }

        internal override bool Has(object o) { return parts.Exists(p => p.Has(o)); }

        internal override bool Gone() { return parts.Exists(p => p.Gone()); }

        // Renders every part the time between the last render and now went through, in the order
        // of play; a part whose end was crossed going forward runs its OnComplete.
        internal override void Apply(float p)
        {
            float now = p * duration;
            bool back = now < prev;
            float lo = back ? now : prev, hi = back ? prev : now;
            for (int k = 0; k < parts.Count; k++)
            {
                int i = back ? parts.Count - 1 - k : k;
                Tween t = parts[i];
                float s = at[i], full = t.Full;
                if (hi < s || lo > s + full) continue;
                t.Render(System.Math.Clamp(now - s, 0f, full));
                if (!back && prev - s < full && now - s >= full && t.onComplete != null) t.onComplete();
            }
            prev = now;
        }
    }

    public static class TweenSettingsExtensions
    {
        public static T SetEase<T>(this T t, Ease ease) where T : Tween { t.ease = ease; return t; }

        public static T SetDelay<T>(this T t, float delay) where T : Tween { t.delay = delay; return t; }

        /// <summary>-1 loops forever.</summary>
        public static T SetLoops<T>(this T t, int loops, LoopType loopType = LoopType.Restart) where T : Tween
        {
            t.loops = loops;
            t.loopType = loopType;
            return t;
        }

        /// <summary>The end value is taken as an offset from the start value.</summary>
        public static T SetRelative<T>(this T t, bool isRelative = true) where T : Tween { t.relative = isRelative; return t; }

        public static T SetId<T>(this T t, object id) where T : Tween { t.id = id; return t; }

        public static T OnComplete<T>(this T t, TweenCallback action) where T : Tween { t.onComplete = action; return t; }

        public static T Pause<T>(this T t) where T : Tween { t.paused = true; return t; }
    }
}
