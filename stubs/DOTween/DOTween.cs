// Stand-in for DOTween (DG.Tweening): a small working replacement (tweens, sequences, easing and the frame driver).
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace DG.Tweening
{
    public delegate void TweenCallback();
    public delegate T DOGetter<out T>();
    public delegate void DOSetter<in T>(T pNewValue);

    public enum LoopType
    {
        Restart, Yoyo, Incremental
    }

    public enum RotateMode
    {
        /// <summary>
        /// Only Fast exists here, while DOTween also offers FastBeyond360 and the axis-adding
        /// modes.
        /// </summary>
        Fast
    }

    public enum LogBehaviour
    {
        Default, Verbose, ErrorsOnly
    }

    /// <summary>
    /// Holds only some of DOTween's eases; OutQuad, the default, has no case of its own and is
    /// computed by the default branch in EaseMath.
    /// </summary>
    public enum Ease
    {
        Linear, InSine, OutSine, InOutSine, InQuad, OutQuad, InOutQuad, InCubic, OutCubic, InOutCubic,
        InExpo, OutExpo, InOutExpo, InBack, OutBack
    }

    // Base of every tween: settings, state and the timeline position logic.
    public abstract class Tween
    {
        internal object target;
        internal float delay, elapsed, seqStart;
        internal int loops = 1;
        internal LoopType loopType;
        internal bool isRelative, ignoreTimeScale, started, completed, killed, inSequence;
        internal Ease ease = Ease.OutQuad;
        internal AnimationCurve curve;
        internal TweenCallback onComplete;

        internal abstract float CycleDuration { get; }
        internal float FullDuration => delay + Duration(true);
        internal bool TargetDestroyed => target is UnityEngine.Object o && o == null;

        internal virtual void Startup()
        {
        }

        internal abstract void ApplyLocal(float time, int loop);

        public float Duration(bool includeLoops = true)
        {
            return includeLoops && loops > 0 ? CycleDuration * loops : CycleDuration;
        }

        internal float EaseFraction(float f)
        {
            return curve != null ? curve.Evaluate(f) : EaseMath.Evaluate(ease, f);
        }

        // Moves to time t (delay included); the start values are read when the delay ends.
        internal void Goto(float t)
        {
            if (t < delay && !started)
            {
                return;
            }
            if (!started)
            {
                started = true;
                Startup();
            }
            float p = Mathf.Max(t - delay, 0f), cycle = CycleDuration, local = cycle;
            int loop = loops > 0 ? loops - 1 : 0;
            if (cycle > 0f && (loops <= 0 || (int)(p / cycle) < loops))
            {
                loop = (int)(p / cycle);
                local = p - loop * cycle;
            }
            ApplyLocal(loopType == LoopType.Yoyo && loop % 2 == 1 ? cycle - local : local, loop);
        }

        // Advances a top-level tween; true when its last loop has ended.
        internal bool Step(float dt)
        {
            elapsed += dt;
            bool done = loops > 0 && elapsed >= FullDuration;
            Goto(done ? FullDuration : elapsed);
            return done;
        }

        // Jumps to the final value (end of one loop when looping forever) and calls OnComplete.
        internal void Complete()
        {
            if (!TargetDestroyed)
            {
                Goto(loops > 0 ? FullDuration : delay + CycleDuration);
            }
            completed = true;
            onComplete?.Invoke();
        }
    }

    public abstract class Tweener : Tween
    {
        internal float duration;
        internal override float CycleDuration => duration;
    }

    internal sealed class TweenerCore<T> : Tweener
    {
        internal DOGetter<T> getter;
        internal DOSetter<T> setter;
        internal Func<T, T, float, T> lerp;
        internal Func<T, T, T> add;
        internal T endValue;
        private T start, end;

        internal override void Startup()
        {
            start = getter();
            end = isRelative ? add(start, endValue) : endValue;
        }

        internal override void ApplyLocal(float time, int loop)
        {
            float f = duration > 0f ? EaseFraction(time / duration) : 1f;
            setter(lerp(start, end, loopType == LoopType.Incremental ? f + loop : f));
        }
    }

    // A timeline of child tweens, which it drives itself; also used bare for delayed calls.
    public sealed class Sequence : Tween
    {
        private readonly List<Tween> children = new List<Tween>();
        private float lastStart;

        internal Sequence()
        {
            ease = Ease.Linear;
        }

        internal override float CycleDuration
            => children.Aggregate(0f, (d, c) => Mathf.Max(d, c.seqStart + c.FullDuration));

        public Sequence Append(Tween t) => Insert(CycleDuration, t);
        public Sequence Join(Tween t) => Insert(lastStart, t);

        public Sequence Insert(float atPosition, Tween t)
        {
            if (t != null && t != this)
            {
                DOTween.Detach(t);
                t.inSequence = true;
                t.loops = Math.Max(t.loops, 1);
                t.seqStart = lastStart = atPosition;
                children.Add(t);
            }
            return this;
        }

        internal override void ApplyLocal(float time, int loop)
        {
            float cycle = CycleDuration;
            time = cycle > 0f ? EaseFraction(time / cycle) * cycle : time;
            for (int i = 0; i < children.Count; i++)
            {
                Tween c = children[i];
                float ct = time - c.seqStart;
                if (!c.TargetDestroyed && (ct >= 0f || c.started))
                {
                    c.Goto(Mathf.Min(Mathf.Max(ct, 0f), c.FullDuration));
                }
            }
        }
    }

    // The hidden driver living on the "[DOTween]" GameObject.
    public sealed class DOTweenComponent : MonoBehaviour
    {
        private void Update()
        {
            DOTween.Update(Time.deltaTime, Time.unscaledDeltaTime);
        }
    }

    public static class DOTween
    {
        private static readonly List<Tween> tweens = new List<Tween>();
        private static DOTweenComponent driver;
        private static bool safeMode = true;

        public static void Init(bool? recycleAllByDefault = null, bool? useSafeMode = null,
            LogBehaviour? logBehaviour = null)
        {
            // Only the safe-mode flag is kept. recycleAllByDefault and logBehaviour are accepted
            // and ignored, whereas DOTween applies them as its recycling and logging settings.
            safeMode = useSafeMode ?? safeMode;
            EnsureDriver();
        }

        public static Tweener To(DOGetter<Vector3> getter, DOSetter<Vector3> setter, Vector3 endValue, float duration)
            => Make(null, getter, setter, endValue, duration, Vector3.LerpUnclamped, (a, b) => a + b);

        public static Sequence Sequence() => Register(new Sequence());

        /// <summary>
        /// Matches a tween's target only; this stub has no tween ids, while DOTween's Kill also
        /// accepts an id.
        /// </summary>
        public static int Kill(object target, bool complete = false)
        {
            Tween[] found = tweens.Where(t => target != null && ReferenceEquals(t.target, target)).ToArray();
            foreach (Tween t in found.Where(t => !t.killed))
            {
                Remove(t);
                if (complete && !t.completed)
                {
                    t.Complete();
                }
            }
            return found.Length;
        }

        internal static Tweener Make<T>(object target, DOGetter<T> getter, DOSetter<T> setter, T endValue, float duration,
            Func<T, T, float, T> lerp, Func<T, T, T> add) => Register(new TweenerCore<T> { target = target, getter = getter,
                setter = setter, endValue = endValue, duration = duration, lerp = lerp, add = add });

        internal static T Register<T>(T t) where T : Tween
        {
            EnsureDriver();
            tweens.Add(t);
            return t;
        }

        // Creates the driver on first use, or again once the world destroyed it (dropping the old tweens).
        private static void EnsureDriver()
        {
            if (driver == null)
            {
                tweens.ForEach(old => old.killed = true);
                tweens.Clear();
                GameObject go = new GameObject("[DOTween]");
                driver = go.AddComponent<DOTweenComponent>();
                UnityEngine.Object.DontDestroyOnLoad(go);
            }
        }

        internal static void Detach(Tween t) => tweens.Remove(t);

        private static void Remove(Tween t)
        {
            t.killed = true;
            tweens.Remove(t);
        }

        internal static void Update(float dt, float unscaledDt)
        {
            foreach (Tween t in tweens.ToArray())
            {
                if (t.killed || t.inSequence)
                {
                    continue;
                }
                if (t.TargetDestroyed)
                {
                    Remove(t);
                    continue;
                }
                try
                {
                    if (t.Step(t.ignoreTimeScale ? unscaledDt : dt))
                    {
                        Remove(t);
                        t.completed = true;
                        t.onComplete?.Invoke();
                    }
                }
                catch (Exception e) when (safeMode)
                {
                    Remove(t);
                    Debug.Log("DOTween safe mode: a tween was dropped after an exception: " + e);
                }
            }
        }
    }

    public static class DOVirtual
    {
        public static Tween DelayedCall(float delay, TweenCallback callback, bool ignoreTimeScale = true)
            => DOTween.Sequence().SetDelay(delay).SetUpdate(ignoreTimeScale).OnComplete(callback);
    }

    internal static class EaseMath
    {
        internal static float Evaluate(Ease e, float t)
        {
            switch (e)
            {
                case Ease.Linear: return t;
                case Ease.InSine: return 1f - Mathf.Cos(t * Mathf.PI / 2f);
                case Ease.OutSine: return Mathf.Sin(t * Mathf.PI / 2f);
                case Ease.InOutSine: return (1f - Mathf.Cos(Mathf.PI * t)) / 2f;
                case Ease.InQuad: return t * t;
                case Ease.InOutQuad: return InOut(t, 2f);
                case Ease.InCubic: return t * t * t;
                case Ease.OutCubic: return 1f - Mathf.Pow(1f - t, 3f);
                case Ease.InOutCubic: return InOut(t, 3f);
                case Ease.InExpo: return t <= 0f ? 0f : Mathf.Pow(2f, 10f * t - 10f);
                case Ease.OutExpo: return t >= 1f ? 1f : 1f - Mathf.Pow(2f, -10f * t);
                case Ease.InOutExpo:
                    return t <= 0f || t >= 1f ? Mathf.Clamp01(t) : t < 0.5f ? Mathf.Pow(2f, 20f * t - 10f) / 2f
                        : 1f - Mathf.Pow(2f, 10f - 20f * t) / 2f;
                case Ease.InBack: return t * t * (2.70158f * t - 1.70158f);
                case Ease.OutBack: return 1f - Evaluate(Ease.InBack, 1f - t);
                default: return 1f - (1f - t) * (1f - t);
            }
        }

        private static float InOut(float t, float p)
        {
            return t < 0.5f ? Mathf.Pow(2f * t, p) / 2f : 1f - Mathf.Pow(2f - 2f * t, p) / 2f;
        }
    }
}
