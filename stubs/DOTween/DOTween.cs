// Stand-in for DOTween (DG.Tweening), the tween engine: sequences (Append, AppendInterval,
// AppendCallback), DOMove / DOLocalMove / DOScale on Transform, DOVirtual.EasedValue and Ease.
// Live tweens are advanced on the frame loop by one hidden runner GameObject ("[DOTween]") whose
// MonoBehaviour ticks them every Update with Time.deltaTime. Tweens start playing as soon as they
// are created (DOTween's autoplay); a tween appended to a sequence is driven by the sequence.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace DG.Tweening
{
    public delegate void TweenCallback();

    public enum Ease
    {
        Unset, Linear, InSine, OutSine, InOutSine, InQuad, OutQuad, InOutQuad, InCubic, OutCubic, InOutCubic,
        InQuart, OutQuart, InOutQuart, InQuint, OutQuint, InOutQuint, InExpo, OutExpo, InOutExpo,
        InCirc, OutCirc, InOutCirc, InElastic, OutElastic, InOutElastic, InBack, OutBack, InOutBack,
        InBounce, OutBounce, InOutBounce, Flash, InFlash, OutFlash, InOutFlash, INTERNAL_Zero, INTERNAL_Custom
    }

    public abstract class Tween
    {
        internal float elapsed;
        internal bool nested, killed, completed;
        internal TweenCallback onComplete;

        // Total length in seconds.
        internal abstract float Length { get; }

        // Brings the tween to local time t (t only grows).
        internal abstract void Goto(float t);

        // Advances by dt; true once the tween is finished or killed.
        internal bool Advance(float dt)
        {
            if (killed) return true;
            elapsed += dt;
            Goto(elapsed);
            if (killed) return true;
            if (elapsed >= Length)
            {
                completed = true;
                DOTween.SafeCall(onComplete);
                return true;
            }
            return false;
        }

        public bool IsActive() { return !killed && !completed; }
        public bool IsComplete() { return completed; }
        public float Duration() { return Length; }
        public void Kill() { killed = true; }
    }

    public class Tweener : Tween
    {
        readonly UnityEngine.Object target;
        readonly Func<Vector3> getter;
        readonly Action<Vector3> setter;
        readonly Vector3 endValue;
        readonly float duration;
        readonly bool snapping;
        Vector3 startValue;
        bool started;
        internal Ease ease = DOTween.defaultEaseType;

        internal Tweener(UnityEngine.Object target, Func<Vector3> getter, Action<Vector3> setter, Vector3 endValue, float duration, bool snapping)
        {
            this.target = target;
            this.getter = getter;
            this.setter = setter;
            this.endValue = endValue;
            this.duration = duration;
            this.snapping = snapping;
        }

        internal override float Length { get { return duration; } }

        internal override void Goto(float t)
        {
            if (target == null) { killed = true; return; }   // target destroyed: DOTween's safe mode kills the tween
            if (!started) { started = true; startValue = getter(); }   // start value taken when the tween starts
            float f = duration <= 0f ? 1f : Math.Min(1f, t / duration);
            Vector3 v = startValue + (endValue - startValue) * DOVirtual.Evaluate(ease, f);
            if (snapping) v = new Vector3((float)Math.Round(v.x), (float)Math.Round(v.y), (float)Math.Round(v.z));
            setter(v);
        }
    }

    public class Sequence : Tween
    {
        class Item { public float at; public Tween tween; public TweenCallback callback; public bool fired; }

        readonly List<Item> items = new List<Item>();
        float length;

        internal override float Length { get { return length; } }

        internal void Add(float at, Tween tween, TweenCallback callback, float len)
        {
            if (tween != null) tween.nested = true;
            items.Add(new Item { at = at, tween = tween, callback = callback });
            length = Math.Max(length, at + len);
        }

        internal float End { get { return length; } set { length = Math.Max(length, value); } }

        internal override void Goto(float t)
        {
            // In order, so a callback appended after a tween runs after that tween has ended.
            for (int i = 0; i < items.Count && !killed; i++)
            {
                Item it = items[i];
                if (t < it.at) break;
                if (it.tween != null)
                {
                    if (!it.tween.killed) it.tween.Goto(Math.Min(t - it.at, it.tween.Length));
                }
                else if (!it.fired)
                {
                    it.fired = true;
                    DOTween.SafeCall(it.callback);
                }
            }
        }
    }

    public class DOTween
    {
        public static Ease defaultEaseType = Ease.OutQuad;

        static readonly List<Tween> live = new List<Tween>();
        static DOTweenRunner runner;

        public static Sequence Sequence()
        {
            var s = new Sequence();
            Play(s);
            return s;
        }

        internal static T Play<T>(T t) where T : Tween
        {
            if (runner == null)
            {
                if (!ReferenceEquals(runner, null)) live.Clear();   // the runner was destroyed (engine reset): old tweens die with it
                var go = new GameObject("[DOTween]");
                UnityEngine.Object.DontDestroyOnLoad(go);
                runner = go.AddComponent<DOTweenRunner>();
            }
            live.Add(t);
            return t;
        }

        internal static void Tick(float dt)
        {
            // Snapshot: callbacks may create tweens, which start on the next frame.
            Tween[] now = live.ToArray();
            foreach (Tween t in now)
            {
                if (t.nested) { live.Remove(t); continue; }   // driven by its sequence
                if (t.Advance(dt)) live.Remove(t);
            }
        }

        internal static void SafeCall(TweenCallback cb)
        {
            if (cb == null) return;
            cb();
        }

        public static int KillAll()
        {
            int n = live.Count;
            foreach (Tween t in live) t.killed = true;
            live.Clear();
            return n;
        }
    }

    // The hidden frame-loop driver.
    public class DOTweenRunner : MonoBehaviour
    {
        void Update() { DOTween.Tick(Time.deltaTime); }
        void OnDestroy() { DOTween.KillAll(); }
    }

    public static class DOVirtual
    {
        public static float EasedValue(float from, float to, float lifetimePercentage, Ease easeType)
        {
            return from + (to - from) * Evaluate(easeType, lifetimePercentage);
        }

        internal static float Evaluate(Ease ease, float t)
        {
            const double PI = Math.PI;
            double x = t;
            switch (ease)
            {
                case Ease.Linear: return t;
                case Ease.InSine: return (float)(1 - Math.Cos(x * PI / 2));
                case Ease.OutSine: return (float)Math.Sin(x * PI / 2);
                case Ease.InOutSine: return (float)(-(Math.Cos(PI * x) - 1) / 2);
                case Ease.InQuad: return In(x, 2);
                case Ease.Unset:
                case Ease.OutQuad: return Out(x, 2);
                case Ease.InOutQuad: return InOut(x, 2);
                case Ease.InCubic: return In(x, 3);
                case Ease.OutCubic: return Out(x, 3);
                case Ease.InOutCubic: return InOut(x, 3);
                case Ease.InQuart: return In(x, 4);
                case Ease.OutQuart: return Out(x, 4);
                case Ease.InOutQuart: return InOut(x, 4);
                case Ease.InQuint: return In(x, 5);
                case Ease.OutQuint: return Out(x, 5);
                case Ease.InOutQuint: return InOut(x, 5);
                case Ease.InExpo: return x <= 0 ? 0f : (float)Math.Pow(2, 10 * x - 10);
                case Ease.OutExpo: return x >= 1 ? 1f : (float)(1 - Math.Pow(2, -10 * x));
                case Ease.InOutExpo:
                    if (x <= 0 || x >= 1) return (float)x;
                    return (float)(x < 0.5 ? Math.Pow(2, 20 * x - 10) / 2 : (2 - Math.Pow(2, -20 * x + 10)) / 2);
                case Ease.InCirc: return (float)(1 - Math.Sqrt(1 - x * x));
                case Ease.OutCirc: return (float)Math.Sqrt(1 - (x - 1) * (x - 1));
                case Ease.InOutCirc:
                    return (float)(x < 0.5 ? (1 - Math.Sqrt(1 - 4 * x * x)) / 2 : (Math.Sqrt(1 - Math.Pow(-2 * x + 2, 2)) + 1) / 2);
                case Ease.InBack: return (float)(2.70158 * x * x * x - 1.70158 * x * x);
                case Ease.OutBack: return (float)(1 + 2.70158 * Math.Pow(x - 1, 3) + 1.70158 * Math.Pow(x - 1, 2));
                case Ease.InOutBack:
                    {
                        double c = 1.70158 * 1.525;
                        return (float)(x < 0.5
                            ? Math.Pow(2 * x, 2) * ((c + 1) * 2 * x - c) / 2
                            : (Math.Pow(2 * x - 2, 2) * ((c + 1) * (x * 2 - 2) + c) + 2) / 2);
                    }
                case Ease.InElastic:
                    if (x <= 0 || x >= 1) return (float)x;
                    return (float)(-Math.Pow(2, 10 * x - 10) * Math.Sin((x * 10 - 10.75) * (2 * PI / 3)));
                case Ease.OutElastic:
                    if (x <= 0 || x >= 1) return (float)x;
                    return (float)(Math.Pow(2, -10 * x) * Math.Sin((x * 10 - 0.75) * (2 * PI / 3)) + 1);
                case Ease.InOutElastic:
                    if (x <= 0 || x >= 1) return (float)x;
                    return (float)(x < 0.5
                        ? -(Math.Pow(2, 20 * x - 10) * Math.Sin((20 * x - 11.125) * (2 * PI / 4.5))) / 2
                        : Math.Pow(2, -20 * x + 10) * Math.Sin((20 * x - 11.125) * (2 * PI / 4.5)) / 2 + 1);
                case Ease.InBounce: return 1f - Bounce(1 - x);
                case Ease.OutBounce: return Bounce(x);
                case Ease.InOutBounce: return (float)(x < 0.5 ? (1 - Bounce(1 - 2 * x)) / 2 : (1 + Bounce(2 * x - 1)) / 2);
                case Ease.INTERNAL_Zero: return 1f;
                default: return t;   // Flash family and custom curves: linear
            }
        }

        static float In(double x, int p) { return (float)Math.Pow(x, p); }
        static float Out(double x, int p) { return (float)(1 - Math.Pow(1 - x, p)); }
        static float InOut(double x, int p) { return (float)(x < 0.5 ? Math.Pow(2, p - 1) * Math.Pow(x, p) : 1 - Math.Pow(-2 * x + 2, p) / 2); }

        static float Bounce(double x)
        {
            const double n = 7.5625, d = 2.75;
            if (x < 1 / d) return (float)(n * x * x);
            if (x < 2 / d) { x -= 1.5 / d; return (float)(n * x * x + 0.75); }
            if (x < 2.5 / d) { x -= 2.25 / d; return (float)(n * x * x + 0.9375); }
            x -= 2.625 / d;
            return (float)(n * x * x + 0.984375);
        }
    }

    public static class ShortcutExtensions
    {
        public static Tweener DOMove(this Transform target, Vector3 endValue, float duration, bool snapping = false)
        {
            return DOTween.Play(new Tweener(target, () => target.position, v => target.position = v, endValue, duration, snapping));
        }

        public static Tweener DOLocalMove(this Transform target, Vector3 endValue, float duration, bool snapping = false)
        {
            return DOTween.Play(new Tweener(target, () => target.localPosition, v => target.localPosition = v, endValue, duration, snapping));
        }

        public static Tweener DOScale(this Transform target, Vector3 endValue, float duration)
        {
            return DOTween.Play(new Tweener(target, () => target.localScale, v => target.localScale = v, endValue, duration, false));
        }

        public static Tweener DOScale(this Transform target, float endValue, float duration)
        {
            return DOScale(target, new Vector3(endValue, endValue, endValue), duration);
        }
    }

    public static class TweenSettingsExtensions
    {
        public static Sequence Append(this Sequence s, Tween t)
        {
            if (t != null) s.Add(s.End, t, null, t.Length);
            return s;
        }

        public static Sequence AppendInterval(this Sequence s, float interval)
        {
            s.End = s.End + interval;
            return s;
        }

        public static Sequence AppendCallback(this Sequence s, TweenCallback callback)
        {
            if (callback != null) s.Add(s.End, null, callback, 0f);
            return s;
        }

        public static T SetEase<T>(this T t, Ease ease) where T : Tween
        {
            var tw = t as Tweener;
            if (tw != null) tw.ease = ease;
            return t;
        }

        public static T OnComplete<T>(this T t, TweenCallback action) where T : Tween
        {
            t.onComplete = action;
            return t;
        }
    }
}
