// Stand-in for DOTween (not available here): tweens run over the engine stand-in's simulated time. A tween moves
// its value each frame (eased), fires its callbacks, loops and is killed as DOTween does; nothing is drawn.
using System;
using System.Collections.Generic;

namespace DG.Tweening
{
    public enum Ease { Linear, OutQuad, InOutQuart }
    public enum LoopType { Restart }
    public enum PathType { Linear }

    public abstract class Tween
    {
        internal float duration, elapsed;
        internal int loops = 1, completedLoops;
        internal bool autoKill = true, active = true, playing = true, started, complete;
        internal Ease ease = Ease.OutQuad;
        internal Sequence parent;
        internal Action onStart, onComplete;

        protected Tween() { DOTween.Add(this); }

        internal float FullDuration { get { return duration * Math.Max(loops, 1); } }
        internal virtual bool TargetGone { get { return false; } }

        internal abstract void Startup();
        internal abstract void Render(float position);
        internal virtual void RewindValues() { }
        internal virtual void KillNested() { }

        // Moves the tween to time t since its start, firing the callbacks crossed on the way.
        internal void Goto(float t)
        {
            if (!active || complete || t < 0) return;
            if (!started) { started = true; Startup(); if (onStart != null) onStart(); }
            int total = loops < 0 ? int.MaxValue : Math.Max(loops, 1);
            // A small allowance, so that a child ending where its sequence ends is not left short by float rounding.
            int loop = duration > 0 ? (int)Math.Min((t + 1e-4f) / duration, total) : (loops < 0 ? completedLoops + 1 : total);
            while (completedLoops < loop)
            {
                Render(duration);
                completedLoops++;
                if (completedLoops >= total)
                {
                    complete = true;
                    playing = false;
                    if (onComplete != null) onComplete();
                    if (autoKill && parent == null) Kill();
                    return;
                }
                RewindValues();
            }
            Render(duration > 0 ? Math.Max(0, t - loop * duration) : 0);
        }

        internal void Advance(float dt)
        {
            if (!playing || complete) return;
            elapsed += dt;
            Goto(elapsed);
        }

        internal void Rewind()
        {
            if (started) RewindValues();
            started = complete = false;
            completedLoops = 0;
            elapsed = 0;
        }

        /// <summary>
        /// Kill takes no complete argument here, so killing never jumps the tween to its end values
        /// the way DOTween's Kill(true) does.
        /// </summary>
        public void Kill()
        {
            if (!active) return;
            active = playing = false;
            DOTween.Remove(this);
            KillNested();
        }

        public void Restart()
        {
            if (!active) return;
            Rewind();
            playing = true;
        }

        public bool IsPlaying() { return active && playing && !complete; }

        internal static float Eased(Ease ease, float t)
        {
            if (t >= 1) return 1;
            switch (ease)
            {
                case Ease.Linear: return t;
                case Ease.InOutQuart: return t < 0.5f ? 8 * t * t * t * t : 1 - 8 * (1 - t) * (1 - t) * (1 - t) * (1 - t);
                default: return 1 - (1 - t) * (1 - t);
            }
        }
    }

    public class Tweener : Tween
    {
        private readonly UnityEngine.Object target;
        private readonly Func<Action<float>> setup;
        private Action<float> apply;

        // setup reads the start value when the tween starts and returns what applies an eased progress (0..1).
        internal Tweener(float duration, UnityEngine.Object target, Func<Action<float>> setup)
        {
            this.duration = duration;
            this.target = target;
            this.setup = setup;
        }

        internal override bool TargetGone { get { return (object)target != null && target == null; } }
        internal override void Startup() { if (apply == null) apply = setup(); }
        internal override void Render(float position)
        {
            if (!TargetGone) apply(Eased(ease, duration > 0 ? position / duration : 1));
        }
        internal override void RewindValues() { if (apply != null && !TargetGone) apply(0); }
    }

    public class Sequence : Tween
    {
        private class Item { public float at; public Tween tween; public Action callback; public bool fired; }
        private readonly List<Item> items = new List<Item>();

        internal Sequence() { }

        public Sequence Append(Tween t) { return Insert(duration, t); }
        public Sequence AppendInterval(float interval) { duration += interval; return this; }
        public Sequence AppendCallback(Action callback) { items.Add(new Item { at = duration, callback = callback }); return this; }

        public Sequence Insert(float atPosition, Tween t)
        {
            DOTween.Remove(t);
            t.parent = this;
            items.Add(new Item { at = atPosition, tween = t });
            duration = Math.Max(duration, atPosition + t.FullDuration);
            return this;
        }

        internal override void Startup() { }

        internal override void Render(float position)
        {
            foreach (var item in items)
            {
                if (item.callback != null)
                {
                    if (!item.fired && position >= item.at) { item.fired = true; item.callback(); }
                }
                else if (!item.tween.TargetGone) item.tween.Goto(position - item.at);
            }
        }

        internal override void RewindValues()
        {
            for (int i = items.Count - 1; i >= 0; i--)
            {
                if (items[i].tween != null) items[i].tween.Rewind();
                items[i].fired = false;
            }
        }

        internal override void KillNested() { foreach (var item in items) if (item.tween != null) item.tween.active = false; }
    }
}
