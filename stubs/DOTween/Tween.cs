// Replacement for DOTween (DG.Tweening) written for this project: Tween, Tweener and Sequence, played on engine time.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace DG.Tweening
{
    /// <summary>Base of tweens and sequences: registered when made, played from the next frame.</summary>
    public abstract class Tween
    {
        internal const float Eps = 0.0001f;

        internal object target;
        /// <summary>
        /// Only these two callbacks exist here. DOTween also has OnKill, OnUpdate, OnStepComplete
        /// and others, which have no counterpart in this stub, so DoKill by itself calls nothing.
        /// </summary>
        internal TweenCallback onPlay, onComplete;
        internal float delay, duration;
        internal int loops = 1;
        internal LoopType loopType;
        internal Ease easeType = Ease.OutQuad;
        internal bool active = true, isSequenced, isComplete;
        internal bool startupDone, delayComplete, playFired;
        internal float elapsedDelay, position;
        internal readonly int createdFrame = Time.frameCount;

        internal Tween() { TweenManager.Add(this); }

        internal float FullDuration { get { return loops < 0 ? float.PositiveInfinity : duration * loops; } }
        /// <summary>Length inside a sequence: one loop when set to loop forever (as DOTween does).</summary>
        internal float SequencedSpan { get { return duration * Math.Max(1, loops); } }

        internal virtual void Startup() { }
        /// <summary>Puts the tween at pos (time after its delay, all loops, 0..FullDuration).</summary>
        internal abstract void ApplyAt(float pos);

        internal virtual bool TargetDestroyed() { return target is UnityEngine.Object o && o == null; }

        /// <summary>Which loop pos falls in, and the time inside that loop.</summary>
        internal void LoopAt(float pos, out int loop, out float local)
        {
            if (loops >= 0 && pos >= duration * loops - Eps) { loop = Math.Max(loops, 1) - 1; local = duration; }
            else { loop = (int)(pos / duration); local = pos - loop * duration; }
        }

        internal void DoStartup()
        {
            if (startupDone) return;
            startupDone = true;
            Startup();
        }

        /// <summary>One frame of a top-level tween.</summary>
        internal void Update(float dt)
        {
            if (!delayComplete)
            {
                elapsedDelay += dt;
                if (elapsedDelay < delay - Eps) return;
                dt = Math.Max(0, elapsedDelay - delay);
                delayComplete = true;
            }
            DoStartup();
            if (!playFired) { playFired = true; onPlay?.Invoke(); if (!active) return; }
            position += dt;
            bool done = loops >= 0 && position >= FullDuration - Eps;
            if (done) position = FullDuration;
            ApplyAt(position);
            if (done && active) Finish();
        }

        void Finish()
        {
            isComplete = true;
            onComplete?.Invoke();
            DoKill();
        }

        /// <summary>Jumps to the end (the end of the current loop when looping forever) and completes.</summary>
        internal void DoComplete()
        {
            if (!active || isComplete) return;
            delayComplete = true;
            DoStartup();
            if (loops < 0) loops = duration > 0 ? (int)(position / duration) + 1 : 1;
            position = FullDuration;
            ApplyAt(position);
            if (active) Finish();
        }

        internal virtual void DoKill() { active = false; }
    }

    /// <summary>A tween of one value through a getter and a setter; a float or Vector2 travels as a Vector3.</summary>
    public sealed class Tweener : Tween
    {
        internal Vector3 startValue, endValue;
        readonly Func<Vector3> getter;
        readonly Action<Vector3> setter;
        /// <summary>Runs once the start value is read (rotations adjust start and end there).</summary>
        internal Action<Tweener> onStartup;

        internal Tweener(object target, Func<Vector3> getter, Action<Vector3> setter, Vector3 endValue, float duration)
        {
            this.target = target;
            this.getter = getter;
            this.setter = setter;
            this.endValue = endValue;
            this.duration = Math.Max(0, duration);
        }

        internal override void Startup()
        {
            startValue = getter();
            onStartup?.Invoke(this);
        }

        internal override void ApplyAt(float pos)
        {
            float e;
            if (duration <= 0) e = 1;
            else
            {
                LoopAt(pos, out int loop, out float local);
                if (loopType == LoopType.Yoyo && (loop & 1) == 1) local = duration - local;
                e = EaseManager.Evaluate(easeType, local, duration);
            }
            Vector3 a = startValue, b = endValue;
            setter(new Vector3(a.x + (b.x - a.x) * e, a.y + (b.y - a.y) * e, a.z + (b.z - a.z) * e));
        }
    }

    /// <summary>A timeline of tweens, intervals and callbacks; it drives the tweens appended to it.</summary>
    public sealed class Sequence : Tween
    {
        internal class Item { public float start; public Tween tween; public TweenCallback callback; }
        internal readonly List<Item> items = new List<Item>();
        int curLoop;
        float curTime = -1; // timeline time reached in the current loop; -1 = before the start

        internal Sequence() { easeType = Ease.Linear; }

        internal override bool TargetDestroyed()
        {
            foreach (var it in items) if (it.tween?.TargetDestroyed() == true) return true;
            return false;
        }

        internal override void DoKill()
        {
            active = false;
            foreach (var it in items) it.tween?.DoKill();
        }

        float TimelineTime(int loop, float local)
        {
            if (loopType == LoopType.Yoyo && (loop & 1) == 1) local = duration - local;
            if (easeType == Ease.Linear) return local;
            return EaseManager.Evaluate(easeType, local, duration) * duration;
        }

        internal override void ApplyAt(float pos)
        {
            if (duration <= 0) { MoveTo(0); return; }
            LoopAt(pos, out int loop, out float local);
            while (curLoop < loop)
            {
                MoveTo(TimelineTime(curLoop, duration));
                if (!active) return;
                curLoop++;
                if (loopType != LoopType.Yoyo) Rewind();
            }
            MoveTo(TimelineTime(loop, local));
        }

        /// <summary>Back to the start for the next loop: nested tweens to their start values, last first.</summary>
        void Rewind()
        {
            for (int i = items.Count - 1; i >= 0; i--)
            {
                var t = items[i].tween;
                if (t == null || !t.startupDone) continue;
                t.isComplete = false;
                if (t is Sequence s) { s.Rewind(); s.curLoop = 0; }
                t.ApplyAt(0);
            }
            curTime = -1;
        }

        void MoveTo(float b)
        {
            float a = curTime;
            curTime = b;
            if (b > a)
            {
                for (int i = 0; i < items.Count && active; i++)
                {
                    var it = items[i];
                    if (it.callback != null) { if (it.start > a && it.start <= b) it.callback(); continue; }
                    var t = it.tween;
                    float span = t.SequencedSpan, end = it.start + span;
                    if (b < it.start || a >= end) continue;
                    if (t.target is UnityEngine.Object uo && uo == null) continue;
                    float lt = Math.Min(b - it.start, span);
                    t.DoStartup();
                    if (!t.playFired) { t.playFired = true; t.onPlay?.Invoke(); }
                    t.ApplyAt(lt);
                    if (lt >= span && !t.isComplete) { t.isComplete = true; t.onComplete?.Invoke(); }
                }
            }
            else if (b < a)
            {
                for (int i = items.Count - 1; i >= 0 && active; i--)
                {
                    var it = items[i];
                    var t = it.tween;
                    if (t == null || !t.startupDone) continue;
                    float span = t.SequencedSpan, end = it.start + span;
                    if (a <= it.start || b >= end) continue;
                    if (t.target is UnityEngine.Object uo && uo == null) continue;
                    t.isComplete = false;
                    t.ApplyAt(Math.Max(0, b - it.start));
                }
            }
        }
    }

    /// <summary>Hidden driver: advances every tween by Time.deltaTime in its Update.</summary>
    internal sealed class DOTweenComponent : MonoBehaviour
    {
        /// <summary>
        /// Every tween advances by the scaled Time.deltaTime in this one Update. DOTween's
        /// SetUpdate can run a tween on unscaled time or in LateUpdate or FixedUpdate instead, but
        /// this stub offers no such choice.
        /// </summary>
        void Update() { TweenManager.Update(Time.deltaTime); }
    }

    internal static class TweenManager
    {
        internal static readonly List<Tween> tweens = new List<Tween>();
        static DOTweenComponent driver;

        // Engine.Reset destroys every object, the driver too: the tweens of the old world go with it.
        static TweenManager() { Engine.onReset += Clear; }

        internal static void Add(Tween t)
        {
            if (driver == null)
            {
                var go = new GameObject("[DOTween]");
                UnityEngine.Object.DontDestroyOnLoad(go);
                driver = go.AddComponent<DOTweenComponent>();
            }
            tweens.Add(t);
        }

        static void Clear()
        {
            foreach (var t in tweens) t.DoKill();
            tweens.Clear();
        }

        internal static void Update(float dt)
        {
            int frame = Time.frameCount;
            foreach (var t in tweens.ToArray())
            {
                if (!t.active || t.isSequenced || t.createdFrame >= frame) continue;
                if (t.TargetDestroyed()) t.DoKill(); else t.Update(dt);
            }
            tweens.RemoveAll(t => !t.active);
        }

        internal static void Kill(Tween t, bool complete)
        {
            if (t == null || !t.active || t.isSequenced) return;
            if (complete) t.DoComplete();
            t.DoKill();
        }

        internal static int KillWhere(Func<Tween, bool> match, bool complete)
        {
            int n = 0;
            foreach (var t in tweens.ToArray())
                if (t.active && !t.isSequenced && match(t)) { Kill(t, complete); n++; }
            return n;
        }
    }
}
