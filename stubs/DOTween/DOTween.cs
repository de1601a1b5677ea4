// Replacement for DOTween (DG.Tweening) written for this project: the DOTween and DOVirtual entry points.
using System;
using UnityEngine;

namespace DG.Tweening
{
    public static class DOTween
    {
        public static Ease defaultEaseType = Ease.OutQuad;
        public static LoopType defaultLoopType = LoopType.Restart;
        public static bool defaultAutoKill = true;
        public static float timeScale = 1;

        public static void Init(bool? recycleAllByDefault = null, bool? useSafeMode = null) { }

        public static Sequence Sequence()
        {
            var s = new Sequence();
            TweenManager.Add(s);
            return s;
        }

        public static TweenerCore<float> To(DOGetter<float> getter, DOSetter<float> setter, float endValue, float duration)
        { return Make(getter, setter, endValue, duration, Lerp, (a, b) => a + b, Snap); }
        public static TweenerCore<Vector2> To(DOGetter<Vector2> getter, DOSetter<Vector2> setter, Vector2 endValue, float duration)
        { return Make(getter, setter, endValue, duration, Lerp, (a, b) => new Vector2(a.x + b.x, a.y + b.y), Snap); }
        public static TweenerCore<Vector3> To(DOGetter<Vector3> getter, DOSetter<Vector3> setter, Vector3 endValue, float duration)
        { return Make(getter, setter, endValue, duration, Lerp, (a, b) => new Vector3(a.x + b.x, a.y + b.y, a.z + b.z), Snap); }
        public static TweenerCore<Color> To(DOGetter<Color> getter, DOSetter<Color> setter, Color endValue, float duration)
        { return Make(getter, setter, endValue, duration, Lerp, (a, b) => new Color(a.r + b.r, a.g + b.g, a.b + b.b, a.a + b.a), null); }

        public static int KillAll(bool complete = false) { return TweenManager.KillWhere(t => true, complete); }
        public static int Kill(object targetOrId, bool complete = false)
        { return targetOrId == null ? 0 : TweenManager.KillWhere(t => Match(t, targetOrId), complete); }
        public static int Complete(object targetOrId, bool withCallbacks = false)
        { return targetOrId == null ? 0 : TweenManager.KillWhere(t => Match(t, targetOrId), true); }
        public static int CompleteAll(bool withCallbacks = false) { return TweenManager.KillWhere(t => true, true); }
        public static bool IsTweening(object targetOrId, bool alsoCheckIfIsPlaying = false)
        {
            foreach (var t in TweenManager.tweens)
                if (t.active && !t.isSequenced && Match(t, targetOrId) && (!alsoCheckIfIsPlaying || t.isPlaying)) return true;
            return false;
        }
        public static int TotalPlayingTweens()
        {
            int n = 0;
            foreach (var t in TweenManager.tweens) if (t.active && !t.isSequenced && t.isPlaying) n++;
            return n;
        }
        public static void Clear(bool destroy = false) { TweenManager.Clear(); }

        static bool Match(Tween t, object targetOrId) { return Equals(t.target, targetOrId) || Equals(t.id, targetOrId); }

        // ---- building blocks shared with the shortcut extensions ----
        internal static TweenerCore<T> Make<T>(DOGetter<T> getter, DOSetter<T> setter, T endValue, float duration,
            Func<T, T, float, T> lerp, Func<T, T, T> add, Func<T, T> snap, object target = null, bool snapping = false)
        {
            var t = new TweenerCore<T>
            {
                getter = getter, setter = setter, endValue = endValue, duration = Math.Max(0, duration),
                lerp = lerp, add = add, snap = snap, target = target, snapping = snapping
            };
            TweenManager.Add(t);
            return t;
        }

        internal static float Lerp(float a, float b, float e) { return a + (b - a) * e; }
        internal static Vector2 Lerp(Vector2 a, Vector2 b, float e) { return new Vector2(a.x + (b.x - a.x) * e, a.y + (b.y - a.y) * e); }
        internal static Vector3 Lerp(Vector3 a, Vector3 b, float e)
        { return new Vector3(a.x + (b.x - a.x) * e, a.y + (b.y - a.y) * e, a.z + (b.z - a.z) * e); }
        internal static Color Lerp(Color a, Color b, float e)
        { return new Color(a.r + (b.r - a.r) * e, a.g + (b.g - a.g) * e, a.b + (b.b - a.b) * e, a.a + (b.a - a.a) * e); }
        internal static float Snap(float v) { return (float)Math.Round(v); }
        internal static Vector2 Snap(Vector2 v) { return new Vector2(Snap(v.x), Snap(v.y)); }
        internal static Vector3 Snap(Vector3 v) { return new Vector3(Snap(v.x), Snap(v.y), Snap(v.z)); }
    }

    public static class DOVirtual
    {
        /// <summary>Calls back after delay seconds.</summary>
        public static Sequence DelayedCall(float delay, TweenCallback callback, bool ignoreTimeScale = true)
        {
            var s = DOTween.Sequence();
            s.AppendInterval(delay);
            s.AppendCallback(callback);
            return s;
        }

        /// <summary>Tweens a virtual float from..to, reporting each value to onVirtualUpdate.</summary>
        public static Tweener Float(float from, float to, float duration, TweenCallback<float> onVirtualUpdate)
        {
            float v = from;
            return DOTween.To(() => v, x => { v = x; onVirtualUpdate?.Invoke(x); }, to, duration);
        }
    }
}
