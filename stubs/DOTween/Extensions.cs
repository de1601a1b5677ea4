// Replacement for DOTween (DG.Tweening) written for this project: shortcut (DO...), settings and control extension methods.
using System;
using UnityEngine;
using UnityEngine.UI;

namespace DG.Tweening
{
    /// <summary>The DO... shortcuts. Each tween's target is the object the shortcut was called on.</summary>
    public static class ShortcutExtensions
    {
        static Tweener Float(object target, Func<float> getter, Action<float> setter, float endValue, float duration)
        { return new Tweener(target, () => new Vector3(getter(), 0, 0), v => setter(v.x), new Vector3(endValue, 0, 0), duration); }

        public static Tweener DOMove(this Transform t, Vector3 endValue, float duration)
        { return new Tweener(t, () => t.position, v => t.position = v, endValue, duration); }
        public static Tweener DOLocalMove(this Transform t, Vector3 endValue, float duration)
        { return new Tweener(t, () => t.localPosition, v => t.localPosition = v, endValue, duration); }
        public static Tweener DOLocalMoveX(this Transform t, float endValue, float duration)
        { return Float(t, () => t.localPosition.x, x => { var p = t.localPosition; p.x = x; t.localPosition = p; }, endValue, duration); }
        public static Tweener DOLocalMoveY(this Transform t, float endValue, float duration, bool snapping = false)
        { return Float(t, () => t.localPosition.y, y => { var p = t.localPosition; p.y = snapping ? (float)Math.Round(y) : y; t.localPosition = p; }, endValue, duration); }
        public static Tweener DOScale(this Transform t, Vector3 endValue, float duration)
        { return new Tweener(t, () => t.localScale, v => t.localScale = v, endValue, duration); }
        public static Tweener DOScale(this Transform t, float endValue, float duration)
        { return t.DOScale(new Vector3(endValue, endValue, endValue), duration); }

        /// <summary>Fast: shortest way on each axis. FastBeyond360: the whole given turn.</summary>
        public static Tweener DORotate(this Transform t, Vector3 endValue, float duration, RotateMode mode)
        { return Rotate(new Tweener(t, () => t.eulerAngles, v => t.eulerAngles = v, endValue, duration), mode); }
        public static Tweener DOLocalRotate(this Transform t, Vector3 endValue, float duration, RotateMode mode = RotateMode.Fast)
        { return Rotate(new Tweener(t, () => t.localEulerAngles, v => t.localEulerAngles = v, endValue, duration), mode); }

        static Tweener Rotate(Tweener tween, RotateMode mode)
        {
            tween.onStartup = x =>
            {
                // Start angles read as Unity reports them (0..360), so a second full turn turns again.
                Vector3 a = x.startValue = new Vector3(Wrap(x.startValue.x), Wrap(x.startValue.y), Wrap(x.startValue.z));
                Vector3 b = x.endValue;
                if (mode == RotateMode.Fast)
                    x.endValue = new Vector3(a.x + Shortest(b.x - a.x), a.y + Shortest(b.y - a.y), a.z + Shortest(b.z - a.z));
            };
            return tween;
        }

        static float Wrap(float a) { a %= 360; if (a < 0) a += 360; return a >= 360 - 0.0001f ? 0 : a; }

        static float Shortest(float d)
        {
            d %= 360;
            if (d > 180) d -= 360; else if (d < -180) d += 360;
            return d;
        }

        public static Tweener DOAnchorPos(this RectTransform t, Vector2 endValue, float duration)
        { return new Tweener(t, () => t.anchoredPosition, v => t.anchoredPosition = v, endValue, duration); }
        public static Tweener DOAnchorPosX(this RectTransform t, float endValue, float duration)
        { return Float(t, () => t.anchoredPosition.x, x => { var p = t.anchoredPosition; p.x = x; t.anchoredPosition = p; }, endValue, duration); }
        public static Tweener DOAnchorPosY(this RectTransform t, float endValue, float duration)
        { return Float(t, () => t.anchoredPosition.y, y => { var p = t.anchoredPosition; p.y = y; t.anchoredPosition = p; }, endValue, duration); }

        public static Tweener DOFade(this Graphic g, float endValue, float duration)
        { return Float(g, () => g.color.a, a => { var c = g.color; c.a = a; g.color = c; }, endValue, duration); }
        public static Tweener DOFade(this SpriteRenderer r, float endValue, float duration)
        { return Float(r, () => r.color.a, a => { var c = r.color; c.a = a; r.color = c; }, endValue, duration); }

        /// <summary>Kills (completing first if complete) the tweens of this component; returns how many.</summary>
        public static int DOKill(this Component target, bool complete = false)
        { return target is null ? 0 : TweenManager.KillWhere(t => Equals(t.target, target), complete); }
    }

    /// <summary>Settings (chainable; they return the same tween) and Sequence building.</summary>
    public static class TweenSettingsExtensions
    {
        public static T SetEase<T>(this T t, Ease ease) where T : Tween { if (t != null) t.easeType = ease; return t; }
        /// <summary>loops: how many times to play; -1 = forever.</summary>
        public static T SetLoops<T>(this T t, int loops) where T : Tween { return t.SetLoops(loops, LoopType.Restart); }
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
        public static T OnPlay<T>(this T t, TweenCallback action) where T : Tween { if (t != null) t.onPlay = action; return t; }
        public static T OnComplete<T>(this T t, TweenCallback action) where T : Tween { if (t != null) t.onComplete = action; return t; }

        public static Sequence Append(this Sequence s, Tween t)
        {
            if (s == null || t == null || t.isSequenced) return s;
            TweenManager.tweens.Remove(t);
            t.isSequenced = true;
            if (t.loops < 0) t.loops = 1;
            float start = s.duration + t.delay;
            s.items.Add(new Sequence.Item { start = start, tween = t });
            s.duration = start + t.SequencedSpan;
            return s;
        }
        public static Sequence AppendInterval(this Sequence s, float interval)
        { if (s != null) s.duration += Math.Max(0, interval); return s; }
        public static Sequence AppendCallback(this Sequence s, TweenCallback callback)
        { if (s != null && callback != null) s.items.Add(new Sequence.Item { start = s.duration, callback = callback }); return s; }
    }

    /// <summary>Control of a tween. All are safe on a null or killed tween.</summary>
    public static class TweenExtensions
    {
        /// <summary>Tweens play as soon as they are made and nothing pauses them, so this only returns the tween.</summary>
        public static T Play<T>(this T t) where T : Tween { return t; }
        /// <summary>Kills the tween; with complete it first jumps to its end and calls OnComplete.</summary>
        public static void Kill(this Tween t, bool complete = false) { TweenManager.Kill(t, complete); }
        /// <summary>For coroutines: yield return tween.WaitForCompletion() waits until it completes or is killed.</summary>
        public static CustomYieldInstruction WaitForCompletion(this Tween t)
        { return new WaitWhile(() => t != null && t.active && !t.isComplete); }
    }
}
