// Replacement for DOTween (DG.Tweening) written for this project: Tween, Tweener and Sequence, played on engine time.
using System;
using System.Collections.Generic;

namespace DG.Tweening
{
    /// <summary>Base of tweens and sequences. Settings and control are the extension methods (TweenSettingsExtensions,
    /// TweenExtensions), as in DOTween.</summary>
    public abstract class Tween
    {
        internal const float Eps = 0.0001f;

        public object target;
        public object id;
        public float timeScale = 1;
        public TweenCallback onPlay, onPause, onRewind, onUpdate, onStepComplete, onComplete, onKill;
        internal TweenCallback onStart;

        internal float delay, duration;
        internal int loops = 1;
        internal LoopType loopType = LoopType.Restart;
        internal Ease easeType = DOTween.defaultEaseType;
        internal float easeOvershootOrAmplitude = 1.70158f, easePeriod;
        internal bool autoKill = DOTween.defaultAutoKill, isRelative, isIndependentUpdate;
        internal bool active = true, isPlaying = true, isSequenced, isComplete;
        internal Sequence sequenceParent;
        internal bool startupDone, delayComplete, playFired;
        internal float elapsedDelay, position;
        internal int createdFrame;

        internal float FullDuration { get { return loops < 0 ? float.PositiveInfinity : duration * loops; } }
        /// <summary>Length inside a sequence: one loop when set to loop forever (as DOTween does).</summary>
        internal float SequencedSpan { get { return duration * Math.Max(1, loops); } }

        internal abstract void Startup();
        /// <summary>Puts the tween at pos (time after its delay, all loops, 0..FullDuration).</summary>
        internal abstract void ApplyAt(float pos);
        internal virtual void RewindNested() { }

        internal bool TargetDestroyed()
        {
            if (target is UnityEngine.Object uo && uo == null) return true;
            return NestedTargetDestroyed();
        }
        internal virtual bool NestedTargetDestroyed() { return false; }

        internal void DoStartup()
        {
            if (startupDone) return;
            startupDone = true;
            Startup();
            onStart?.Invoke();
        }

        /// <summary>One frame of a top-level tween.</summary>
        internal void Update(float dt)
        {
            dt *= timeScale;
            if (!delayComplete)
            {
                elapsedDelay += dt;
                if (elapsedDelay < delay - Eps) return;
                dt = Math.Max(0, elapsedDelay - delay);
                delayComplete = true;
            }
            DoStartup();
            if (!active) return;
            if (!playFired) { playFired = true; onPlay?.Invoke(); if (!active) return; }
            position += dt;
            bool done = loops >= 0 && position >= FullDuration - Eps;
            if (done) position = FullDuration;
            ApplyAt(position);
            if (!active) return;
            onUpdate?.Invoke();
            if (done && active) Finish();
        }

        internal void Finish()
        {
            if (isComplete) return;
            isComplete = true;
            onComplete?.Invoke();
            if (autoKill) DoKill(); else isPlaying = false;
        }

        /// <summary>Jumps to the end (the end of the current loop when looping forever) and completes.</summary>
        internal void DoComplete()
        {
            if (!active || isComplete) return;
            delayComplete = true;
            DoStartup();
            if (!active) return;
            if (loops < 0) loops = duration > 0 ? (int)(position / duration) + 1 : 1;
            position = FullDuration;
            ApplyAt(position);
            if (active) Finish();
        }

        internal void DoKill()
        {
            if (!active) return;
            active = false;
            isPlaying = false;
            if (this is Sequence s) s.KillChildren();
            onKill?.Invoke();
        }

        /// <summary>Kill by a sequence: the nested tween ends with it.</summary>
        internal void KillNested()
        {
            active = false;
            isPlaying = false;
        }
    }

    public abstract class Tweener : Tween
    {
        internal bool snapping;
        int lastLoop;

        internal override void ApplyAt(float pos)
        {
            if (!startupDone) DoStartup();
            float e;
            if (duration <= 0) e = 1;
            else
            {
                int loop; float local;
                if (loops >= 0 && pos >= duration * loops - Eps) { loop = Math.Max(loops, 1) - 1; local = duration; }
                else { loop = (int)(pos / duration); local = pos - loop * duration; }
                if (loop > lastLoop) onStepComplete?.Invoke();
                lastLoop = loop;
                if (loopType == LoopType.Yoyo && (loop & 1) == 1) local = duration - local;
                e = EaseManager.Evaluate(easeType, local, duration, easeOvershootOrAmplitude, easePeriod);
            }
            SetValue(e);
        }

        internal abstract void SetValue(float eased);
    }

    /// <summary>A tweener of one value of type T through a getter and a setter.</summary>
    public class TweenerCore<T> : Tweener
    {
        public T startValue, endValue;
        public DOGetter<T> getter;
        public DOSetter<T> setter;
        internal Func<T, T, float, T> lerp;
        internal Func<T, T, T> add;
        internal Func<T, T> snap;
        internal Action<TweenerCore<T>> onStartup;

        internal override void Startup()
        {
            startValue = getter();
            if (isRelative && add != null) endValue = add(startValue, endValue);
            onStartup?.Invoke(this);
        }

        internal override void SetValue(float eased)
        {
            T v = lerp(startValue, endValue, eased);
            if (snapping && snap != null) v = snap(v);
            setter(v);
        }
    }

    /// <summary>A timeline of tweens, intervals and callbacks. Nested tweens are controlled by their sequence.</summary>
    public sealed class Sequence : Tween
    {
        internal class Item { public float start; public Tween tween; public TweenCallback callback; }
        internal readonly List<Item> items = new List<Item>();
        internal float lastTweenInsertTime;
        int curLoop;
        float curTime = -1; // timeline time reached in the current loop; -1 = before the start

        internal Sequence() { easeType = Ease.Linear; }

        internal override void Startup() { }

        internal override bool NestedTargetDestroyed()
        {
            foreach (var it in items) if (it.tween != null && it.tween.TargetDestroyed()) return true;
            return false;
        }

        internal void Insert(float at, Tween t)
        {
            if (t == null || t.isSequenced) return;
            TweenManager.Detach(t);
            t.isSequenced = true;
            t.sequenceParent = this;
            if (t.loops < 0) t.loops = 1;
            at = Math.Max(0, at);
            lastTweenInsertTime = at;
            items.Add(new Item { start = at + t.delay, tween = t });
            duration = Math.Max(duration, at + t.delay + t.SequencedSpan);
        }

        internal void InsertCallback(float at, TweenCallback cb)
        {
            at = Math.Max(0, at);
            items.Add(new Item { start = at, callback = cb });
            duration = Math.Max(duration, at);
        }

        internal void Shift(float interval)
        {
            foreach (var it in items) it.start += interval;
            duration += interval;
            lastTweenInsertTime += interval;
        }

        float TimelineTime(int loop, float local)
        {
            if (loopType == LoopType.Yoyo && (loop & 1) == 1) local = duration - local;
            if (easeType == Ease.Linear || duration <= 0) return local;
            return EaseManager.Evaluate(easeType, local, duration, easeOvershootOrAmplitude, easePeriod) * duration;
        }

        internal override void ApplyAt(float pos)
        {
            if (duration <= 0) { MoveTo(0); return; }
            int loop; float local;
            if (loops >= 0 && pos >= duration * loops - Eps) { loop = Math.Max(loops, 1) - 1; local = duration; }
            else { loop = (int)(pos / duration); local = pos - loop * duration; }
            while (curLoop < loop)
            {
                MoveTo(TimelineTime(curLoop, duration));
                if (!active) return;
                onStepComplete?.Invoke();
                if (!active) return;
                curLoop++;
                if (loopType != LoopType.Yoyo) RewindNested();
            }
            MoveTo(TimelineTime(loop, local));
        }

        /// <summary>Back to the start for the next loop: nested tweens to their start values, last first.</summary>
        internal override void RewindNested()
        {
            for (int i = items.Count - 1; i >= 0; i--)
            {
                var t = items[i].tween;
                if (t == null || !t.startupDone) continue;
                t.isComplete = false;
                t.RewindNested();
                if (t is Sequence s) { s.curLoop = 0; s.curTime = -1; }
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
                    if (t == null) continue;
                    float span = t.SequencedSpan, end = it.start + span;
                    if (b < it.start || a >= end) continue;
                    if (t.target is UnityEngine.Object uo && uo == null) continue;
                    float lt = Math.Min(b - it.start, span);
                    if (!t.startupDone) t.DoStartup();
                    if (!t.playFired) { t.playFired = true; t.onPlay?.Invoke(); }
                    t.ApplyAt(lt);
                    t.onUpdate?.Invoke();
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
                    t.onUpdate?.Invoke();
                }
            }
        }

        internal void KillChildren()
        {
            foreach (var it in items)
                if (it.tween != null) { if (it.tween is Sequence s) s.KillChildren(); it.tween.KillNested(); }
        }
    }

    /// <summary>Hidden driver: advances every tween by Time.deltaTime in its Update.</summary>
    public class DOTweenComponent : UnityEngine.MonoBehaviour
    {
        void Update() { TweenManager.Update(UnityEngine.Time.deltaTime); }
        void OnDestroy() { TweenManager.DriverDestroyed(this); }
    }

    internal static class TweenManager
    {
        internal static readonly List<Tween> tweens = new List<Tween>();
        static DOTweenComponent driver;
        static bool driverMade;

        // Engine.Reset destroys every object: the tweens of the old world go with the driver.
        static TweenManager() { UnityEngine.Engine.onReset += Clear; }

        internal static void Add(Tween t)
        {
            EnsureDriver();
            t.createdFrame = UnityEngine.Time.frameCount;
            tweens.Add(t);
        }

        internal static void Detach(Tween t) { tweens.Remove(t); }

        static void EnsureDriver()
        {
            if (driver != null) return;
            // The driver was destroyed (the engine was reset): the tweens it drove belong to the old world.
            if (driverMade) Clear();
            var go = new UnityEngine.GameObject("[DOTween]");
            UnityEngine.Object.DontDestroyOnLoad(go);
            driver = go.AddComponent<DOTweenComponent>();
            driverMade = true;
        }

        internal static void DriverDestroyed(DOTweenComponent c)
        {
            if (c != driver && driver != null) return;
            Clear();
            driver = null;
        }

        internal static void Clear()
        {
            foreach (var t in tweens) { if (t is Sequence s) s.KillChildren(); t.KillNested(); }
            tweens.Clear();
        }

        internal static void Update(float dt)
        {
            int frame = UnityEngine.Time.frameCount;
            var list = tweens.ToArray();
            foreach (var t in list)
            {
                if (!t.active || t.isSequenced || !t.isPlaying || t.createdFrame >= frame) continue;
                if (t.TargetDestroyed()) { Kill(t, false, false); continue; }
                t.Update(dt);
            }
            tweens.RemoveAll(t => !t.active || t.isSequenced);
        }

        internal static void Kill(Tween t, bool complete, bool callbacks = true)
        {
            if (t == null || !t.active || t.isSequenced) return;
            if (complete) t.DoComplete();
            if (callbacks) t.DoKill();
            else { if (t is Sequence s) s.KillChildren(); t.KillNested(); }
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
