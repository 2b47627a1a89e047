// Stand-in for DOTween's Tweener (DG.Tweening): a real tween, stepped each frame by DOTween's driver.
using System;
using UnityEngine;

namespace DG.Tweening
{
    public delegate void TweenCallback();
    public delegate T DOGetter<out T>();
    public delegate void DOSetter<in T>(T pNewValue);

    public enum Ease { Linear, OutQuad, OutCirc }
    public enum LoopType { Restart, Incremental }
    public enum RotateMode { Fast }

    public class Tweener
    {
        readonly UnityEngine.Object target;
        readonly float duration;
        readonly Action startup;
        readonly Action<float> apply;
        Ease ease = Ease.OutQuad;
        int loops = 1;
        LoopType loopType = LoopType.Restart;
        bool autoKill = true, playing = true, started, complete;
        float elapsed;
        TweenCallback onUpdate, onComplete;

        // startup reads the start value when the tween first runs; apply sets the value at progress k
        // (0 at the start value, 1 at the end value, beyond 1 for incremental loops).
        internal Tweener(UnityEngine.Object target, float duration, Action startup, Action<float> apply)
        {
            this.target = target;
            this.duration = duration;
            this.startup = startup;
            this.apply = apply;
            DOTween.Add(this);
        }

        public Tweener SetEase(Ease ease) { this.ease = ease; return this; }
        public Tweener SetLoops(int loops, LoopType loopType) { this.loops = loops; this.loopType = loopType; return this; }
        public Tweener SetAutoKill(bool autoKillOnCompletion) { autoKill = autoKillOnCompletion; return this; }
        public Tweener OnComplete(TweenCallback action) { onComplete = action; return this; }
        public Tweener OnUpdate(TweenCallback action) { onUpdate = action; return this; }
        public void Pause() { playing = false; }
        public void Play() { playing = true; }

        // Returns false once the tween is done with: completed with auto-kill, or its target destroyed.
        internal bool Step(float dt)
        {
            if ((object)target != null && target == null) return false;
            if (!playing || complete) return true;
            if (!started)
            {
                started = true;
                startup();
            }
            elapsed += dt;
            int loop = (int)(elapsed / duration);
            complete = loops >= 0 && loop >= loops;
            float t = 1f;
            if (complete) loop = Math.Max(loops - 1, 0);
            else t = (elapsed - loop * duration) / duration;
            apply((loopType == LoopType.Incremental ? loop : 0) + Evaluate(t));
            if (onUpdate != null) onUpdate();
            if (!complete) return true;
            if (onComplete != null) onComplete();
            return !autoKill;
        }

        float Evaluate(float t)
        {
            switch (ease)
            {
                case Ease.Linear: return t;
                case Ease.OutCirc: return Mathf.Sqrt(1f - (t - 1f) * (t - 1f));
                default: return t * (2f - t);
            }
        }
    }
}
