// Replacement for DOTween (DG.Tweening) written for this project: the DOTween entry point, enums, callback and eases.
using System;

namespace DG.Tweening
{
    public delegate void TweenCallback();

    /// <summary>
    /// Only seven eases here; DOTween's Ease enum has many more, such as InSine and OutElastic.
    /// </summary>
    public enum Ease { Linear, OutSine, OutQuad, OutQuart, InOutQuart, InBack, OutBack }

    /// <summary>
    /// DOTween also has LoopType.Incremental, which this stub lacks.
    /// </summary>
    public enum LoopType { Restart, Yoyo }

    public enum RotateMode { Fast, FastBeyond360 }

    public static class DOTween
    {
        public static Sequence Sequence() { return new Sequence(); }
    }

    /// <summary>The standard (Penner) ease equations of the Ease values.</summary>
    internal static class EaseManager
    {
        const float Overshoot = 1.70158f;

        internal static float Evaluate(Ease ease, float time, float duration)
        {
            float t = time / duration;
            if (t <= 0) t = 0; else if (t >= 1) t = 1;
            switch (ease)
            {
                case Ease.OutSine: return (float)Math.Sin(t * (float)(Math.PI / 2));
                case Ease.OutQuad: return -t * (t - 2);
                case Ease.OutQuart: return 1 - Pow(1 - t, 4);
                case Ease.InOutQuart: return t < 0.5f ? 8 * t * t * t * t : 1 - Pow(-2 * t + 2, 4) / 2;
                case Ease.InBack: return t * t * ((Overshoot + 1) * t - Overshoot);
                case Ease.OutBack: { float u = t - 1; return u * u * ((Overshoot + 1) * u + Overshoot) + 1; }
                default: return t;
            }
        }

        static float Pow(float a, float b) { return (float)Math.Pow(a, b); }
    }
}
