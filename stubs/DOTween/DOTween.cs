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
        Linear, OutQuad
    }

    public abstract class Tween
    {
        internal float elapsed;
        internal bool nested, killed;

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
            return elapsed >= Length;
        }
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
            Vector3 v = startValue + (endValue - startValue) * DOVirtual.Evaluate(Ease.OutQuad, f);   // DOTween's default ease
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
            double x = t;
            switch (ease)
            {
                case Ease.Linear: return t;
                default: return Out(x, 2);   // OutQuad
            }
        }

        static float Out(double x, int p) { return (float)(1 - Math.Pow(1 - x, p)); }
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
    }
}
