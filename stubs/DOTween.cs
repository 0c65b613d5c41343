// Stand-in for the DOTween plug-in (DG.Tweening): values move frame by frame over game time, then
// OnComplete runs. Tweens of destroyed objects stop. Ease curves are approximated.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace DG.Tweening
{
    public enum Ease { Linear, InSine, OutQuad, OutBack }
    public enum LoopType { Restart, Yoyo }
    public delegate void TweenCallback();

    public class Tween
    {
        internal static readonly List<Tween> all = new List<Tween>();
        internal GameObject target;
        float duration, delay, elapsed;
        int loops = 1;
        LoopType loopType;
        internal Ease ease = Ease.OutQuad;
        TweenCallback onComplete;
        bool begun;

        public Tween From() { MakeFrom(); return this; }
        public Tween SetDelay(float delay) { this.delay = delay; return this; }
        public Tween SetEase(Ease ease) { this.ease = ease; return this; }
        public Tween SetLoops(int loops, LoopType loopType) { this.loops = loops; this.loopType = loopType; return this; }
        public Tween OnComplete(TweenCallback action) { onComplete = action; return this; }

        internal virtual void MakeFrom() { }
        internal virtual void Begin() { }
        internal virtual void Apply(float k) { }

        internal static Tween Make<T>(GameObject target, float duration, Func<T> get, Action<T> set, T end, Func<T, T, float, T> lerp)
        {
            var t = new Tweener<T> { target = target, duration = duration, get = get, set = set, end = end, lerp = lerp };
            all.Add(t);
            return t;
        }

        internal static void StepAll(float dt)
        {
            foreach (var t in all.ToArray())
            {
                if (!t.target) { all.Remove(t); continue; }
                if (t.delay > 0) { t.delay -= dt; continue; }
                if (!t.begun) { t.begun = true; t.Begin(); }
                t.elapsed += dt;
                int loop = (int)(t.elapsed / t.duration);
                if (loop >= t.loops)
                {
                    all.Remove(t);
                    t.Apply(t.loopType == LoopType.Yoyo && t.loops % 2 == 0 ? 0 : 1);
                    try { t.onComplete?.Invoke(); }
                    catch (Exception e) { Debug.LogError(e); }
                    continue;
                }
                float k = t.elapsed / t.duration - loop;
                t.Apply(t.Eased(t.loopType == LoopType.Yoyo && loop % 2 == 1 ? 1 - k : k));
            }
        }

        float Eased(float k)
        {
            switch (ease)
            {
                case Ease.Linear: return k;
                case Ease.InSine: return 1 - MathF.Cos(k * MathF.PI / 2);
                case Ease.OutBack: return 1 + 2.70158f * MathF.Pow(k - 1, 3) + 1.70158f * MathF.Pow(k - 1, 2);
                default: return k * (2 - k);
            }
        }
    }

    class Tweener<T> : Tween
    {
        internal Func<T> get;
        internal Action<T> set;
        internal Func<T, T, float, T> lerp;
        internal T start, end;
        bool from;

        // From() sets the start value at once; otherwise the start is read when the tween begins.
        internal override void MakeFrom() { from = true; start = end; end = get(); set(start); }
        internal override void Begin() { if (!from) start = get(); }
        internal override void Apply(float k) => set(lerp(start, end, k));
    }

    public static class ShortcutExtensions
    {
        static Vector3 Lerp(Vector3 a, Vector3 b, float k) => a + (b - a) * k;

        public static Tween DOMove(this Transform t, Vector3 endValue, float duration) =>
            Tween.Make(t.gameObject, duration, () => t.position, v => t.position = v, endValue, Lerp);
        public static Tween DOScale(this Transform t, Vector3 endValue, float duration) =>
            Tween.Make(t.gameObject, duration, () => t.localScale, v => t.localScale = v, endValue, Lerp);
        public static Tween DORotate(this Transform t, Vector3 endValue, float duration) =>
            Tween.Make(t.gameObject, duration, () => t.eulerAngles.z, z => t.eulerAngles = new Vector3(0, 0, z), endValue.z,
                (a, b, k) => a + ((b - a) % 360 + 540) % 360 * k - 180 * k);
        public static Tween DOColor(this Camera c, Color endValue, float duration) =>
            Tween.Make(c.gameObject, duration, () => c.backgroundColor, v => c.backgroundColor = v, endValue, Color.Lerp);

        // Shakes the scale about its own value and ends on it.
        public static Tween DOPunchScale(this Transform t, Vector3 punch, float duration, int vibrato, float elasticity) =>
            Tween.Make(t.gameObject, duration, () => t.localScale, v => t.localScale = v, Vector3.zero,
                (s, e, k) => s + punch * (MathF.Sin(k * MathF.PI * vibrato) * (1 - k))).SetEase(Ease.Linear);
    }
}
