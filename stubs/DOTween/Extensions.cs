// Replacement for DOTween (DG.Tweening) written for this project: shortcut (DO...), settings and control extension methods.
using System;
using UnityEngine;
using UnityEngine.UI;

namespace DG.Tweening
{
    /// <summary>The DO... shortcuts. Each tween's target is the object the shortcut was called on.</summary>
    public static class ShortcutExtensions
    {
        static TweenerCore<float> F(object target, DOGetter<float> g, DOSetter<float> s, float end, float duration, bool snapping = false)
        { return DOTween.Make(g, s, end, duration, DOTween.Lerp, (a, b) => a + b, DOTween.Snap, target, snapping); }
        static TweenerCore<Vector2> V2(object target, DOGetter<Vector2> g, DOSetter<Vector2> s, Vector2 end, float duration, bool snapping = false)
        { return DOTween.Make(g, s, end, duration, DOTween.Lerp, (a, b) => new Vector2(a.x + b.x, a.y + b.y), DOTween.Snap, target, snapping); }
        static TweenerCore<Vector3> V3(object target, DOGetter<Vector3> g, DOSetter<Vector3> s, Vector3 end, float duration, bool snapping = false)
        { return DOTween.Make(g, s, end, duration, DOTween.Lerp, (a, b) => new Vector3(a.x + b.x, a.y + b.y, a.z + b.z), DOTween.Snap, target, snapping); }

        // ---- Transform: position ----
        public static TweenerCore<Vector3> DOMove(this Transform t, Vector3 endValue, float duration, bool snapping = false)
        { return V3(t, () => t.position, v => t.position = v, endValue, duration, snapping); }
        public static TweenerCore<float> DOMoveX(this Transform t, float endValue, float duration, bool snapping = false)
        { return F(t, () => t.position.x, x => { var p = t.position; p.x = x; t.position = p; }, endValue, duration, snapping); }
        public static TweenerCore<float> DOMoveY(this Transform t, float endValue, float duration, bool snapping = false)
        { return F(t, () => t.position.y, y => { var p = t.position; p.y = y; t.position = p; }, endValue, duration, snapping); }
        public static TweenerCore<float> DOMoveZ(this Transform t, float endValue, float duration, bool snapping = false)
        { return F(t, () => t.position.z, z => { var p = t.position; p.z = z; t.position = p; }, endValue, duration, snapping); }
        public static TweenerCore<Vector3> DOLocalMove(this Transform t, Vector3 endValue, float duration, bool snapping = false)
        { return V3(t, () => t.localPosition, v => t.localPosition = v, endValue, duration, snapping); }
        public static TweenerCore<float> DOLocalMoveX(this Transform t, float endValue, float duration, bool snapping = false)
        { return F(t, () => t.localPosition.x, x => { var p = t.localPosition; p.x = x; t.localPosition = p; }, endValue, duration, snapping); }
        public static TweenerCore<float> DOLocalMoveY(this Transform t, float endValue, float duration, bool snapping = false)
        { return F(t, () => t.localPosition.y, y => { var p = t.localPosition; p.y = y; t.localPosition = p; }, endValue, duration, snapping); }
        public static TweenerCore<float> DOLocalMoveZ(this Transform t, float endValue, float duration, bool snapping = false)
        { return F(t, () => t.localPosition.z, z => { var p = t.localPosition; p.z = z; t.localPosition = p; }, endValue, duration, snapping); }

        // ---- Transform: scale ----
        public static TweenerCore<Vector3> DOScale(this Transform t, Vector3 endValue, float duration)
        { return V3(t, () => t.localScale, v => t.localScale = v, endValue, duration); }
        public static TweenerCore<Vector3> DOScale(this Transform t, float endValue, float duration)
        { return V3(t, () => t.localScale, v => t.localScale = v, new Vector3(endValue, endValue, endValue), duration); }
        public static TweenerCore<float> DOScaleX(this Transform t, float endValue, float duration)
        { return F(t, () => t.localScale.x, x => { var s = t.localScale; s.x = x; t.localScale = s; }, endValue, duration); }
        public static TweenerCore<float> DOScaleY(this Transform t, float endValue, float duration)
        { return F(t, () => t.localScale.y, y => { var s = t.localScale; s.y = y; t.localScale = s; }, endValue, duration); }
        public static TweenerCore<float> DOScaleZ(this Transform t, float endValue, float duration)
        { return F(t, () => t.localScale.z, z => { var s = t.localScale; s.z = z; t.localScale = s; }, endValue, duration); }

        // ---- Transform: rotation (euler angles) ----
        /// <summary>Fast: shortest way on each axis. FastBeyond360: the whole given turn. *AxisAdd: endValue is added.</summary>
        public static TweenerCore<Vector3> DORotate(this Transform t, Vector3 endValue, float duration, RotateMode mode = RotateMode.Fast)
        { return Rotate(t, () => t.eulerAngles, v => t.eulerAngles = v, endValue, duration, mode); }
        public static TweenerCore<Vector3> DOLocalRotate(this Transform t, Vector3 endValue, float duration, RotateMode mode = RotateMode.Fast)
        { return Rotate(t, () => t.localEulerAngles, v => t.localEulerAngles = v, endValue, duration, mode); }

        static TweenerCore<Vector3> Rotate(Transform t, DOGetter<Vector3> g, DOSetter<Vector3> s, Vector3 end, float duration, RotateMode mode)
        {
            var tw = V3(t, g, s, end, duration);
            tw.onStartup = x =>
            {
                // Start angles read as Unity reports them (0..360), so a second full turn turns again.
                Vector3 a = x.startValue = new Vector3(Wrap(x.startValue.x), Wrap(x.startValue.y), Wrap(x.startValue.z));
                Vector3 b = x.endValue;
                if (mode == RotateMode.WorldAxisAdd || mode == RotateMode.LocalAxisAdd)
                    x.endValue = new Vector3(a.x + b.x, a.y + b.y, a.z + b.z);
                else if (mode == RotateMode.Fast)
                    x.endValue = new Vector3(a.x + Shortest(b.x - a.x), a.y + Shortest(b.y - a.y), a.z + Shortest(b.z - a.z));
            };
            return tw;
        }

        static float Wrap(float a) { a %= 360; if (a < 0) a += 360; return a >= 360 - 0.0001f ? 0 : a; }

        static float Shortest(float d)
        {
            d %= 360;
            if (d > 180) d -= 360; else if (d < -180) d += 360;
            return d;
        }

        // ---- RectTransform ----
        public static TweenerCore<Vector2> DOAnchorPos(this RectTransform t, Vector2 endValue, float duration, bool snapping = false)
        { return V2(t, () => t.anchoredPosition, v => t.anchoredPosition = v, endValue, duration, snapping); }
        public static TweenerCore<float> DOAnchorPosX(this RectTransform t, float endValue, float duration, bool snapping = false)
        { return F(t, () => t.anchoredPosition.x, x => { var p = t.anchoredPosition; p.x = x; t.anchoredPosition = p; }, endValue, duration, snapping); }
        public static TweenerCore<float> DOAnchorPosY(this RectTransform t, float endValue, float duration, bool snapping = false)
        { return F(t, () => t.anchoredPosition.y, y => { var p = t.anchoredPosition; p.y = y; t.anchoredPosition = p; }, endValue, duration, snapping); }
        public static TweenerCore<Vector2> DOSizeDelta(this RectTransform t, Vector2 endValue, float duration, bool snapping = false)
        { return V2(t, () => t.sizeDelta, v => t.sizeDelta = v, endValue, duration, snapping); }

        // ---- colour and alpha ----
        public static TweenerCore<float> DOFade(this Graphic g, float endValue, float duration)
        { return F(g, () => g.color.a, a => { var c = g.color; c.a = a; g.color = c; }, endValue, duration); }
        public static TweenerCore<Color> DOColor(this Graphic g, Color endValue, float duration)
        { return DOTween.Make(() => g.color, c => g.color = c, endValue, duration, DOTween.Lerp, null, null, g); }
        public static TweenerCore<float> DOFade(this SpriteRenderer r, float endValue, float duration)
        { return F(r, () => r.color.a, a => { var c = r.color; c.a = a; r.color = c; }, endValue, duration); }
        public static TweenerCore<Color> DOColor(this SpriteRenderer r, Color endValue, float duration)
        { return DOTween.Make(() => r.color, c => r.color = c, endValue, duration, DOTween.Lerp, null, null, r); }

        // ---- control by target ----
        /// <summary>Kills the tweens whose target is this component (completing them first if complete). Returns how many.</summary>
        public static int DOKill(this Component target, bool complete = false) { return DOTween.Kill(target, complete); }
        public static int DOComplete(this Component target) { return DOTween.Kill(target, true); }
    }

    /// <summary>Settings (chainable; they return the same tween) and Sequence building.</summary>
    public static class TweenSettingsExtensions
    {
        public static T SetEase<T>(this T t, Ease ease) where T : Tween
        { if (t != null) t.easeType = ease == Ease.Unset ? DOTween.defaultEaseType : ease; return t; }
        public static T SetEase<T>(this T t, Ease ease, float overshoot) where T : Tween
        { if (t != null) { t.SetEase(ease); t.easeOvershootOrAmplitude = overshoot; } return t; }
        public static T SetEase<T>(this T t, Ease ease, float amplitude, float period) where T : Tween
        { if (t != null) { t.SetEase(ease); t.easeOvershootOrAmplitude = amplitude; t.easePeriod = period; } return t; }
        /// <summary>loops: how many times to play; -1 = forever.</summary>
        public static T SetLoops<T>(this T t, int loops) where T : Tween
        { return t.SetLoops(loops, DOTween.defaultLoopType); }
        public static T SetLoops<T>(this T t, int loops, LoopType loopType) where T : Tween
        {
            if (t == null || t.startupDone || t.isSequenced) return t;
            t.loops = loops < 0 ? -1 : loops == 0 ? 1 : loops;
            t.loopType = loopType;
            return t;
        }
        /// <summary>Waits delay seconds before starting (a sequence too, even if already Play()ed).</summary>
        public static T SetDelay<T>(this T t, float delay) where T : Tween
        { if (t != null && !t.delayComplete && !t.isSequenced) t.delay = Math.Max(0, delay); return t; }
        public static T SetAutoKill<T>(this T t, bool autoKillOnCompletion = true) where T : Tween
        { if (t != null) t.autoKill = autoKillOnCompletion; return t; }
        public static T SetId<T>(this T t, object id) where T : Tween { if (t != null) t.id = id; return t; }
        public static T SetTarget<T>(this T t, object target) where T : Tween { if (t != null) t.target = target; return t; }
        public static T SetRelative<T>(this T t, bool isRelative = true) where T : Tween
        { if (t != null && !t.startupDone) t.isRelative = isRelative; return t; }
        public static T SetUpdate<T>(this T t, bool isIndependentUpdate) where T : Tween
        { if (t != null) t.isIndependentUpdate = isIndependentUpdate; return t; }
        public static T SetUpdate<T>(this T t, UpdateType updateType, bool isIndependentUpdate = false) where T : Tween
        { if (t != null) t.isIndependentUpdate = isIndependentUpdate; return t; }

        public static T OnStart<T>(this T t, TweenCallback action) where T : Tween { if (t != null) t.onStart = action; return t; }
        public static T OnPlay<T>(this T t, TweenCallback action) where T : Tween { if (t != null) t.onPlay = action; return t; }
        public static T OnPause<T>(this T t, TweenCallback action) where T : Tween { if (t != null) t.onPause = action; return t; }
        public static T OnRewind<T>(this T t, TweenCallback action) where T : Tween { if (t != null) t.onRewind = action; return t; }
        public static T OnUpdate<T>(this T t, TweenCallback action) where T : Tween { if (t != null) t.onUpdate = action; return t; }
        public static T OnStepComplete<T>(this T t, TweenCallback action) where T : Tween { if (t != null) t.onStepComplete = action; return t; }
        public static T OnComplete<T>(this T t, TweenCallback action) where T : Tween { if (t != null) t.onComplete = action; return t; }
        public static T OnKill<T>(this T t, TweenCallback action) where T : Tween { if (t != null) t.onKill = action; return t; }

        // ---- Sequence ----
        public static Sequence Append(this Sequence s, Tween t) { if (s != null) s.Insert(s.duration, t); return s; }
        public static Sequence Join(this Sequence s, Tween t) { if (s != null) s.Insert(s.lastTweenInsertTime, t); return s; }
        public static Sequence Insert(this Sequence s, float atPosition, Tween t) { if (s != null) s.Insert(atPosition, t); return s; }
        public static Sequence Prepend(this Sequence s, Tween t)
        {
            if (s == null || t == null || t.isSequenced) return s;
            s.Shift(t.delay + t.SequencedSpan);
            s.Insert(0, t);
            s.items.Insert(0, s.items[s.items.Count - 1]);
            s.items.RemoveAt(s.items.Count - 1);
            return s;
        }
        public static Sequence AppendInterval(this Sequence s, float interval)
        { if (s != null) s.duration += Math.Max(0, interval); return s; }
        public static Sequence PrependInterval(this Sequence s, float interval)
        { if (s != null) s.Shift(Math.Max(0, interval)); return s; }
        public static Sequence AppendCallback(this Sequence s, TweenCallback callback)
        { if (s != null && callback != null) s.InsertCallback(s.duration, callback); return s; }
        public static Sequence InsertCallback(this Sequence s, float atPosition, TweenCallback callback)
        { if (s != null && callback != null) s.InsertCallback(atPosition, callback); return s; }
        public static Sequence PrependCallback(this Sequence s, TweenCallback callback)
        {
            if (s != null && callback != null) { s.InsertCallback(0, callback); s.items.Insert(0, s.items[s.items.Count - 1]); s.items.RemoveAt(s.items.Count - 1); }
            return s;
        }
    }

    /// <summary>Control of a tween. All are safe on a null or killed tween.</summary>
    public static class TweenExtensions
    {
        public static T Play<T>(this T t) where T : Tween
        {
            if (t == null || !t.active || t.isSequenced || t.isPlaying) return t;
            t.isPlaying = true;
            if (t.playFired) t.onPlay?.Invoke();
            return t;
        }
        public static T Pause<T>(this T t) where T : Tween
        {
            if (t == null || !t.active || t.isSequenced || !t.isPlaying) return t;
            t.isPlaying = false;
            t.onPause?.Invoke();
            return t;
        }
        public static void TogglePause(this Tween t) { if (t == null) return; if (t.isPlaying) t.Pause(); else t.Play(); }
        /// <summary>Kills the tween; with complete it first jumps to its end and calls OnComplete.</summary>
        public static void Kill(this Tween t, bool complete = false) { TweenManager.Kill(t, complete); }
        public static void Complete(this Tween t) { if (t != null && !t.isSequenced) t.DoComplete(); }
        public static void Complete(this Tween t, bool withCallbacks) { t.Complete(); }
        public static bool IsActive(this Tween t) { return t != null && t.active; }
        public static bool IsPlaying(this Tween t) { return t != null && t.active && t.isPlaying; }
        public static bool IsComplete(this Tween t) { return t != null && t.isComplete; }
        public static float Duration(this Tween t, bool includeLoops = true)
        { return t == null ? 0 : includeLoops ? (t.loops < 0 ? float.PositiveInfinity : t.duration * t.loops) : t.duration; }
        public static float Elapsed(this Tween t, bool includeLoops = true)
        { return t == null ? 0 : includeLoops || t.duration <= 0 ? t.position : t.position % t.duration; }
        public static float ElapsedPercentage(this Tween t, bool includeLoops = true)
        {
            if (t == null) return 0;
            float d = t.Duration(includeLoops);
            return d <= 0 || float.IsInfinity(d) ? 1 : t.Elapsed(includeLoops) / d;
        }

        /// <summary>For coroutines: yield return tween.WaitForCompletion() waits until it completes or is killed.</summary>
        public static CustomYieldInstruction WaitForCompletion(this Tween t) { return new TweenWait(t, false); }
        public static CustomYieldInstruction WaitForKill(this Tween t) { return new TweenWait(t, true); }

        class TweenWait : CustomYieldInstruction
        {
            readonly Tween tween; readonly bool untilKill;
            public TweenWait(Tween t, bool untilKill) { tween = t; this.untilKill = untilKill; }
            public override bool keepWaiting { get { return tween != null && tween.active && (untilKill || !tween.isComplete); } }
        }
    }
}
