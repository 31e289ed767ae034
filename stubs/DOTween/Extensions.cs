// Stand-in for DOTween (DG.Tweening) extension methods: the chainable settings and the component shortcuts.
using System;
using UnityEngine;
using UnityEngine.UI;

namespace DG.Tweening
{
    public static class TweenSettingsExtensions
    {
        public static T SetLoops<T>(this T t, int loops, LoopType loopType = LoopType.Restart) where T : Tween
            => Set(t, x => { x.loops = loops < 0 ? -1 : Math.Max(loops, 1); x.loopType = loopType; });
        public static T SetRelative<T>(this T t) where T : Tween => Set(t, x => x.isRelative = true);
        public static T SetRelative<T>(this T t, bool isRelative) where T : Tween => Set(t, x => x.isRelative = isRelative);
        public static T SetDelay<T>(this T t, float delay) where T : Tween => Set(t, x => x.delay = delay);
        public static T SetUpdate<T>(this T t, bool isIndependentUpdate) where T : Tween
            => Set(t, x => x.ignoreTimeScale = isIndependentUpdate);
        public static T SetEase<T>(this T t, Ease ease) where T : Tween => Set(t, x => { x.ease = ease; x.curve = null; });
        public static T SetEase<T>(this T t, AnimationCurve animCurve) where T : Tween => Set(t, x => x.curve = animCurve);
        public static T OnComplete<T>(this T t, TweenCallback action) where T : Tween => Set(t, x => x.onComplete = action);

        private static T Set<T>(T t, Action<Tween> apply) where T : Tween
        {
            apply(t);
            return t;
        }
    }

    // Component shortcuts: the tween's target is the component; snapping is accepted and ignored.
    public static class ShortcutExtensions
    {
        public static Tweener DOMove(this Transform target, Vector3 endValue, float duration, bool snapping = false)
            => V3(target, () => target.position, v => target.position = v, endValue, duration);
        public static Tweener DOMoveX(this Transform target, float endValue, float duration, bool snapping = false)
            => Axis(target, () => target.position, v => target.position = v, endValue, duration, 0);
        public static Tweener DOMoveY(this Transform target, float endValue, float duration, bool snapping = false)
            => Axis(target, () => target.position, v => target.position = v, endValue, duration, 1);
        public static Tweener DOLocalMove(this Transform target, Vector3 endValue, float duration, bool snapping = false)
            => V3(target, () => target.localPosition, v => target.localPosition = v, endValue, duration);

        // Both rotations interpolate the Euler angles as plain numbers; in Fast mode, the one the callers use,
        // the start angles are read within 180 degrees of the end, so the turn takes the shortest way.
        public static Tweener DORotate(this Transform target, Vector3 endValue, float duration,
            RotateMode mode = RotateMode.Fast)
            => V3(target, () => Shortest(target.eulerAngles, endValue), v => target.rotation = Quaternion.Euler(v),
                endValue, duration);
        public static Tweener DOLocalRotate(this Transform target, Vector3 endValue, float duration,
            RotateMode mode = RotateMode.Fast)
            => V3(target, () => Shortest(target.localEulerAngles, endValue), v => target.localEulerAngles = v,
                endValue, duration);

        public static Tweener DOScale(this Transform target, Vector3 endValue, float duration)
            => V3(target, () => target.localScale, v => target.localScale = v, endValue, duration);
        public static Tweener DOScaleY(this Transform target, float endValue, float duration)
            => Axis(target, () => target.localScale, v => target.localScale = v, endValue, duration, 1);
        public static Tweener DOAnchorPos3D(this RectTransform target, Vector3 endValue, float duration, bool snapping = false)
            => V3(target, () => target.anchoredPosition3D, v => target.anchoredPosition3D = v, endValue, duration);
        public static Tweener DOSizeDelta(this RectTransform target, Vector2 endValue, float duration, bool snapping = false)
            => DOTween.Make(target, () => target.sizeDelta, v => target.sizeDelta = v, endValue, duration,
                Vector2.LerpUnclamped, (a, b) => a + b);
        public static Tweener DOColor(this Image target, Color endValue, float duration)
            => DOTween.Make(target, () => target.color, c => target.color = c, endValue, duration,
                Color.LerpUnclamped, (a, b) => a + b);

        public static int DOKill(this Component target, bool complete = false) => DOTween.Kill(target, complete);

        private static Vector3 Shortest(Vector3 from, Vector3 to) =>
            to + new Vector3(Mathf.DeltaAngle(to.x, from.x), Mathf.DeltaAngle(to.y, from.y), Mathf.DeltaAngle(to.z, from.z));

        private static Tweener V3(Component target, DOGetter<Vector3> get, DOSetter<Vector3> set, Vector3 endValue,
            float duration)
            => DOTween.Make(target, get, set, endValue, duration, Vector3.LerpUnclamped, (a, b) => a + b);

        // Tweens one axis (0 = x, 1 = y) of a Vector3 property, leaving the other axes as they are.
        private static Tweener Axis(Component target, DOGetter<Vector3> get, DOSetter<Vector3> set, float endValue,
            float duration, int axis)
        {
            return DOTween.Make(target, () => axis == 0 ? get().x : get().y, f =>
            {
                Vector3 v = get();
                v.x = axis == 0 ? f : v.x;
                v.y = axis == 1 ? f : v.y;
                set(v);
            }, endValue, duration, (a, b, f) => a + (b - a) * f, (a, b) => a + b);
        }
    }
}
