// Stand-in for HOTween (Holoville.HOTween): tweens named Vector3 properties by reflection, each frame.
using System;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;
using Holoville.HOTween.Core;
using Holoville.HOTween.Plugins.Core;

namespace Holoville.HOTween.Core
{
    public class TweenDelegate
    {
        public delegate void TweenCallback();
    }
}

namespace Holoville.HOTween.Plugins.Core
{
    public class PlugVector3
    {
        internal Vector3 EndVal;
        internal bool Relative, OnlyY;

        public PlugVector3(Vector3 endVal)
        {
            EndVal = endVal;
        }

        internal Vector3 Apply(Vector3 current, Vector3 value) => OnlyY ? new Vector3(current.x, value.y, current.z) : value;
    }
}

namespace Holoville.HOTween.Plugins
{
    public class PlugVector3Y : PlugVector3
    {
        public PlugVector3Y(float endVal, bool isRelative = false) : base(new Vector3(0f, endVal, 0f))
        {
            Relative = isRelative;
            OnlyY = true;
        }
    }
}

namespace Holoville.HOTween
{
    /// <summary>
    /// Only these loop and ease types exist here; HOTween offers more, such as Yoyo and Incremental
    /// loops and many other eases.
    /// </summary>
    public enum LoopType { Restart, YoyoInverse }

    public enum EaseType { Linear, EaseInOutSine, EaseOutExpo }

    public enum UpdateType { Update }

    public class TweenParms
    {
        internal List<(string, object, bool)> Props = new();
        internal float DelayTime;
        internal int LoopCount = 1;
        internal LoopType Loop;
        internal EaseType EaseKind;
        internal TweenDelegate.TweenCallback Done;

        public TweenParms Prop(string propName, object endValue, bool isRelative = false)
        {
            Props.Add((propName, endValue, isRelative));
            return this;
        }

        public TweenParms Delay(float delay)
        {
            DelayTime = delay;
            return this;
        }

        // Every tween runs in Update, on scaled time.
        public TweenParms UpdateType(UpdateType updateType)
        {
            return this;
        }

        public TweenParms Loops(int loops, LoopType loopType)
        {
            LoopCount = loops;
            Loop = loopType;
            return this;
        }

        public TweenParms Ease(EaseType easeType)
        {
            EaseKind = easeType;
            return this;
        }

        public TweenParms OnComplete(TweenDelegate.TweenCallback function)
        {
            Done = function;
            return this;
        }
    }

    public class Tweener
    {
        internal object Target;
        internal TweenParms P;
        internal bool Dead;
        float duration, elapsed;
        bool started;
        List<(PropertyInfo Prop, PlugVector3 Plug, Vector3 From, Vector3 To)> slots = new();

        internal Tweener(object target, float duration, TweenParms parms)
        {
            Target = target;
            P = parms;
            this.duration = duration;
            if (parms.DelayTime <= 0f && !Gone(target))
            {
                Begin();
            }
        }

        static bool Gone(object target) => target == null || target is UnityEngine.Object o && o == null;

        void Begin()
        {
            started = true;
            foreach (var (name, end, relative) in P.Props)
            {
                // Looks up public properties only and expects Vector3 values, whereas HOTween also
                // tweens fields and other value types such as floats and colors.
                PropertyInfo prop = Target.GetType().GetProperty(name);
                PlugVector3 plug = end as PlugVector3 ?? new PlugVector3((Vector3)end);
                Vector3 from = (Vector3)prop.GetValue(Target);
                slots.Add((prop, plug, from, plug.Apply(from, relative || plug.Relative ? from + plug.EndVal : plug.EndVal)));
            }
        }

        // True when the last loop just ended; Dead is set when done or the target is gone.
        internal bool Step(float dt)
        {
            Dead = Gone(Target);
            elapsed += dt;
            if (Dead || !started && elapsed < P.DelayTime)
            {
                return false;
            }
            if (!started)
            {
                elapsed -= P.DelayTime;
                Begin();
            }
            double n = elapsed / duration, k = Math.Floor(n);
            Dead = P.LoopCount > 0 && n >= P.LoopCount;
            k = Dead ? P.LoopCount - 1 : k;
            float f = Dead ? 1f : (float)(n - k);
            // YoyoInverse plays every second loop backwards with the ease reversed.
            float t = P.Loop == LoopType.YoyoInverse && k % 2 == 1 ? 1f - Ease(f) : Ease(f);
            foreach (var s in slots)
            {
                s.Prop.SetValue(Target, s.Plug.Apply((Vector3)s.Prop.GetValue(Target), Vector3.LerpUnclamped(s.From, s.To, t)));
            }
            return Dead;
        }

        float Ease(float t) => P.EaseKind switch
        {
            EaseType.EaseInOutSine => (1f - Mathf.Cos(t * Mathf.PI)) / 2f,
            EaseType.EaseOutExpo => t >= 1f ? 1f : 1f - Mathf.Pow(2f, -10f * t),
            _ => t,
        };
    }

    public static class HOTween
    {
        static List<Tweener> tweens = new();
        static HOTweenRunner runner;

        public static Tweener To(object target, float duration, TweenParms parms)
        {
            if (runner == null)
            {
                GameObject go = new GameObject("[HOTween]");
                runner = go.AddComponent<HOTweenRunner>();
                UnityEngine.Object.DontDestroyOnLoad(go);
                tweens = new();
            }
            tweens.Add(new Tweener(target, duration, parms));
            return tweens[^1];
        }

        public static void Kill(object target)
        {
            tweens.RemoveAll(t => t.Dead |= ReferenceEquals(t.Target, target));
        }

        internal static void Step(float dt)
        {
            foreach (Tweener t in tweens.ToArray())
            {
                if (!t.Dead && t.Step(dt))
                {
                    t.P.Done?.Invoke();
                }
                if (t.Dead)
                {
                    tweens.Remove(t);
                }
            }
        }
    }

    class HOTweenRunner : MonoBehaviour
    {
        void Update()
        {
            HOTween.Step(Time.deltaTime);
        }
    }
}
