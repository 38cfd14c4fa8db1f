// Stand-in for the DOTween plug-in (DG.Tweening): tweens that really interpolate on the simulated
// frame loop (FrameLoop.OnFrame, with Time.deltaTime), with easing, delays, loops, speed-based
// duration, OnComplete and killing. Written from the game's calls, not the plug-in's code.
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace DG.Tweening
{
    public delegate void TweenCallback();

    public enum Ease
    {
        Linear,
        OutQuad,
        InCubic,
        InOutCubic,
        InOutQuint,
        InOutBack,
        OutElastic,
    }

    public enum LoopType
    {
        Restart,
        Yoyo,
    }

    /// <summary>
    /// A running tween. After its delay it takes its start value, then moves towards the end value
    /// along its easing curve, loop by loop. Completing fires OnComplete once; a killed tween, or one
    /// whose target object is destroyed, stops without it.
    /// </summary>
    public abstract class Tween
    {
        internal object target;
        internal float duration;
        internal float delayLeft;
        internal float elapsed;
        internal int loops = 1;
        internal LoopType loopType;
        internal Ease ease = Ease.OutQuad;
        internal bool speedBased;
        internal TweenCallback onComplete;
        internal bool started;
        internal bool active = true;

        /// <summary>Takes the start value (and the duration from the speed when speed-based).</summary>
        internal abstract void Startup();

        /// <summary>Sets the target at position t (0 = start value, 1 = end value; eased, so it may overshoot).</summary>
        internal abstract void Apply(float t);

        internal bool TargetDestroyed()
        {
            UnityEngine.Object o = target as UnityEngine.Object;
            return !ReferenceEquals(o, null) && o == null;
        }

        internal void Step(float dt)
        {
            if (!active) return;
            if (TargetDestroyed()) { active = false; return; }
            if (delayLeft > 0f)
            {
                delayLeft -= dt;
                if (delayLeft > 0f) return;
                dt = -delayLeft;
                delayLeft = 0f;
            }
            if (!started) { started = true; Startup(); }
            elapsed += dt;
            if (duration <= 0f || (loops >= 0 && elapsed >= duration * loops)) { Complete(); return; }
            int loop = (int)(elapsed / duration);
            float t = (elapsed - loop * duration) / duration;
            if (loopType == LoopType.Yoyo && loop % 2 == 1) t = 1f - t;
            Apply(Easing.Evaluate(ease, t));
        }

        /// <summary>Jumps to the end of the last loop and fires OnComplete.</summary>
        internal void Complete()
        {
            if (!active) return;
            if (!started) { started = true; Startup(); }
            active = false;
            if (!TargetDestroyed()) Apply(loopType == LoopType.Yoyo && loops > 0 && loops % 2 == 0 ? 0f : 1f);
            if (onComplete == null) return;
            try { onComplete(); }
            catch (Exception ex) { Debug.LogException(ex); }
        }

        internal void Kill(bool complete)
        {
            if (complete) Complete();
            active = false;
        }
    }

    public abstract class Tweener : Tween
    {
    }

    /// <summary>A tween of one value of type T, read and written through the target's getter and setter.</summary>
    internal sealed class ValueTweener<T> : Tweener
    {
        private readonly Func<T> getter;
        private readonly Action<T> setter;
        private readonly T endValue;
        private readonly Func<T, T, float, T> evaluate;
        private readonly Func<T, T, float> distance;
        private T startValue;

        internal ValueTweener(object target, Func<T> getter, Action<T> setter, T endValue, float duration,
            Func<T, T, float, T> evaluate, Func<T, T, float> distance)
        {
            this.target = target;
            this.getter = getter;
            this.setter = setter;
            this.endValue = endValue;
            this.duration = duration;
            this.evaluate = evaluate;
            this.distance = distance;
            Tweens.Add(this);
        }

        internal override void Startup()
        {
            startValue = getter();
            if (speedBased && distance != null) duration = duration > 0f ? distance(startValue, endValue) / duration : 0f;
        }

        internal override void Apply(float t) { setter(evaluate(startValue, endValue, t)); }
    }

    /// <summary>The easing curves: position along the way (0..1, may overshoot) at a time fraction 0..1.</summary>
    internal static class Easing
    {
        internal static float Evaluate(Ease ease, float t)
        {
            switch (ease)
            {
                case Ease.Linear:
                    return t;
                case Ease.InCubic:
                    return t * t * t;
                case Ease.InOutCubic:
                    return t < 0.5f ? 4f * t * t * t : 1f - Mathf.Pow(2f - 2f * t, 3f) / 2f;
                case Ease.InOutQuint:
                    return t < 0.5f ? 16f * Mathf.Pow(t, 5f) : 1f - Mathf.Pow(2f - 2f * t, 5f) / 2f;
                case Ease.InOutBack:
                    {
                        const float s = 1.70158f * 1.525f;
                        float u = 2f * t;
                        if (u < 1f) return u * u * ((s + 1f) * u - s) / 2f;
                        u -= 2f;
                        return (u * u * ((s + 1f) * u + s) + 2f) / 2f;
                    }
                case Ease.OutElastic:
                    if (t <= 0f) return 0f;
                    if (t >= 1f) return 1f;
                    return Mathf.Pow(2f, -10f * t) * Mathf.Sin((t * 10f - 0.75f) * (2f * Mathf.PI / 3f)) + 1f;
                default:
                    return t * (2f - t);
            }
        }

        /// <summary>
        /// The punch: swings vibrato half-waves around the start, fading to rest at the end; the swings
        /// back past the start are scaled by elasticity.
        /// </summary>
        internal static float Punch(float t, int vibrato, float elasticity)
        {
            float wave = Mathf.Sin(Mathf.PI * Mathf.Max(1, vibrato) * t);
            if (wave < 0f) wave *= Mathf.Clamp01(elasticity);
            return wave * (1f - t);
        }
    }

    /// <summary>The running tweens, stepped once a frame by the frame loop.</summary>
    internal static class Tweens
    {
        private static readonly List<Tween> running = new List<Tween>();

        static Tweens() { FrameLoop.OnFrame += Update; }

        internal static void Add(Tween tween) { running.Add(tween); }

        private static void Update()
        {
            float dt = Time.deltaTime;
            foreach (Tween tween in running.ToArray()) tween.Step(dt);
            running.RemoveAll(t => !t.active);
        }

        internal static int Kill(object target, bool complete)
        {
            int count = 0;
            foreach (Tween tween in running.ToArray())
            {
                if (!tween.active || !Equals(tween.target, target)) continue;
                tween.Kill(complete);
                count++;
            }
            running.RemoveAll(t => !t.active);
            return count;
        }

        internal static bool IsTweening(object target)
        {
            foreach (Tween tween in running)
            {
                if (tween.active && Equals(tween.target, target) && !tween.TargetDestroyed()) return true;
            }
            return false;
        }
    }

    public static class DOTween
    {
        /// <summary>Kills the tweens of the target (completing them first when complete is true); returns how many.</summary>
        public static int Kill(object targetOrId, bool complete = false) { return Tweens.Kill(targetOrId, complete); }

        public static bool IsTweening(object targetOrId) { return Tweens.IsTweening(targetOrId); }
    }

    public static class TweenSettingsExtensions
    {
        public static T SetEase<T>(this T t, Ease ease) where T : Tween { t.ease = ease; return t; }

        public static T SetDelay<T>(this T t, float delay) where T : Tween { t.delayLeft = delay; return t; }

        /// <summary>loops -1 loops for ever.</summary>
        public static T SetLoops<T>(this T t, int loops, LoopType loopType) where T : Tween
        {
            t.loops = loops == 0 ? 1 : loops;
            t.loopType = loopType;
            return t;
        }

        /// <summary>The duration given is then a speed: units (or units of value) a second.</summary>
        public static T SetSpeedBased<T>(this T t, bool isSpeedBased) where T : Tween { t.speedBased = isSpeedBased; return t; }

        public static T OnComplete<T>(this T t, TweenCallback action) where T : Tween { t.onComplete = action; return t; }
    }

    public static class ShortcutExtensions
    {
        private static Tweener To(object target, Func<Vector3> get, Action<Vector3> set, Vector3 end, float duration)
        {
            return new ValueTweener<Vector3>(target, get, set, end, duration, Vector3.LerpUnclamped, (a, b) => (b - a).magnitude);
        }

        private static Tweener To(object target, Func<float> get, Action<float> set, float end, float duration)
        {
            return new ValueTweener<float>(target, get, set, end, duration, Mathf.LerpUnclamped, (a, b) => Mathf.Abs(b - a));
        }

        private static Tweener Punch(object target, Func<Vector3> get, Action<Vector3> set, Vector3 punch, float duration, int vibrato, float elasticity)
        {
            Tweener tween = new ValueTweener<Vector3>(target, get, set, punch, duration,
                (start, p, t) => start + p * Easing.Punch(t, vibrato, elasticity), null);
            tween.ease = Ease.Linear;
            return tween;
        }

        /// <summary>
        /// snapping is ignored here and in every other shortcut of this class that takes it;
        /// DOTween rounds the tweened values to whole numbers when it is true.
        /// </summary>
        public static Tweener DOMove(this Transform target, Vector3 endValue, float duration, bool snapping = false)
        {
            return To(target, () => target.position, v => target.position = v, endValue, duration);
        }

        public static Tweener DOLocalMove(this Transform target, Vector3 endValue, float duration, bool snapping = false)
        {
            return To(target, () => target.localPosition, v => target.localPosition = v, endValue, duration);
        }

        public static Tweener DOLocalMoveX(this Transform target, float endValue, float duration, bool snapping = false)
        {
            return To(target, () => target.localPosition.x, v => { Vector3 p = target.localPosition; p.x = v; target.localPosition = p; }, endValue, duration);
        }

        public static Tweener DOLocalMoveY(this Transform target, float endValue, float duration, bool snapping = false)
        {
            return To(target, () => target.localPosition.y, v => { Vector3 p = target.localPosition; p.y = v; target.localPosition = p; }, endValue, duration);
        }

        public static Tweener DOScale(this Transform target, Vector3 endValue, float duration)
        {
            return To(target, () => target.localScale, v => target.localScale = v, endValue, duration);
        }

        public static Tweener DOScale(this Transform target, float endValue, float duration)
        {
            return DOScale(target, new Vector3(endValue, endValue, endValue), duration);
        }

        public static Tweener DOScaleY(this Transform target, float endValue, float duration)
        {
            return To(target, () => target.localScale.y, v => { Vector3 s = target.localScale; s.y = v; target.localScale = s; }, endValue, duration);
        }

        public static Tweener DOPunchPosition(this Transform target, Vector3 punch, float duration, int vibrato = 10, float elasticity = 1f, bool snapping = false)
        {
            return Punch(target, () => target.localPosition, v => target.localPosition = v, punch, duration, vibrato, elasticity);
        }

        public static Tweener DOPunchScale(this Transform target, Vector3 punch, float duration, int vibrato = 10, float elasticity = 1f)
        {
            return Punch(target, () => target.localScale, v => target.localScale = v, punch, duration, vibrato, elasticity);
        }

        public static Tweener DOAnchorPos(this RectTransform target, Vector2 endValue, float duration, bool snapping = false)
        {
            return new ValueTweener<Vector2>(target, () => target.anchoredPosition, v => target.anchoredPosition = v, endValue, duration,
                (a, b, t) => a + (b - a) * t, (a, b) => (b - a).magnitude);
        }

        public static Tweener DOFade(this CanvasGroup target, float endValue, float duration)
        {
            return To(target, () => target.alpha, v => target.alpha = v, endValue, duration);
        }

        public static Tweener DOFade(this Graphic target, float endValue, float duration)
        {
            return To(target, () => target.color.a, v => { Color c = target.color; c.a = v; target.color = c; }, endValue, duration);
        }

        public static Tweener DOColor(this Graphic target, Color endValue, float duration)
        {
            return new ValueTweener<Color>(target, () => target.color, v => target.color = v, endValue, duration,
                (a, b, t) => new Color(a.r + (b.r - a.r) * t, a.g + (b.g - a.g) * t, a.b + (b.b - a.b) * t, a.a + (b.a - a.a) * t), null);
        }

        /// <summary>Kills the tweens of this component (completing them first when complete is true).</summary>
        public static int DOKill(this Component target, bool complete = false) { return Tweens.Kill(target, complete); }
    }
}
