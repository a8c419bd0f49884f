// Replacement for DOTween (a Unity asset that no package registry serves): the members the app
// calls, working. Each tween moves a value from where it starts to its end over its duration,
// advanced once a frame by the engine stand-in's loop.
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace DG.Tweening
{
    /// <summary>
    /// Only two of DOTween's many ease types exist here, and `Eased` runs every value but Linear,
    /// Unset included, as the quadratic out-curve t * (2 - t). In DOTween each ease type picks its
    /// own curve.
    /// </summary>
    public enum Ease { Unset, Linear }

    public delegate T DOGetter<out T>();
    public delegate void DOSetter<in T>(T pNewValue);
    public delegate void TweenCallback();

    public abstract class Tween
    {
        internal float duration, elapsed;
        internal bool playing = true, killed, started;
        internal Ease ease = Ease.Unset;
        internal TweenCallback onComplete;
        internal abstract void Begin();
        internal abstract void Apply(float t);

        internal void Advance(float dt)
        {
            if (killed || !playing) return;
            if (!started) { started = true; Begin(); }
            elapsed = Math.Min(duration, elapsed + dt);
            float t = duration <= 0 ? 1f : elapsed / duration;
            Apply(Eased(t));
            if (elapsed >= duration)
            {
                killed = true;
                if (onComplete != null) onComplete();
            }
        }

        // DOTween's default ease is an out-curve
        float Eased(float t) { return ease == Ease.Linear ? t : t * (2 - t); }
    }

    public abstract class Tweener : Tween { internal Tweener() { } }

    class ValueTweener<T> : Tweener
    {
        readonly DOGetter<T> getter;
        readonly DOSetter<T> setter;
        readonly T end;
        readonly Func<T, T, float, T> lerp;
        T start;
        internal ValueTweener(DOGetter<T> getter, DOSetter<T> setter, T end, float duration, Func<T, T, float, T> lerp)
        {
            this.getter = getter; this.setter = setter; this.end = end; this.duration = duration; this.lerp = lerp;
        }
        internal override void Begin() { start = getter(); }
        internal override void Apply(float t) { setter(lerp(start, end, t)); }
    }

    public static class DOTween
    {
        static readonly List<Tween> tweens = new List<Tween>();
        static bool hooked;

        internal static Tweener Add(Tweener t)
        {
            if (!hooked) { hooked = true; Engine.onUpdate += Update; }
            tweens.Add(t);
            return t;
        }

        static void Update(float dt)
        {
            foreach (Tween t in tweens.ToArray()) t.Advance(dt);
            tweens.RemoveAll(t => t.killed);
        }

        public static Tweener To(DOGetter<float> getter, DOSetter<float> setter, float endValue, float duration)
        {
            return Add(new ValueTweener<float>(getter, setter, endValue, duration, (a, b, t) => a + (b - a) * t));
        }
    }

    public static class ShortcutExtensions
    {
        public static Tweener DOLocalMoveX(this Transform target, float endValue, float duration)
        {
            return DOTween.To(() => target.localPosition.x, x => target.localPosition = new Vector3(x, target.localPosition.y, target.localPosition.z), endValue, duration);
        }
        public static Tweener DOScale(this Transform target, float endValue, float duration)
        {
            return DOTween.Add(new ValueTweener<Vector3>(() => target.localScale, v => target.localScale = v, new Vector3(endValue, endValue, endValue), duration, (a, b, t) => a + (b - a) * t));
        }
        public static Tweener DOFillAmount(this Image target, float endValue, float duration)
        {
            return DOTween.To(() => target.fillAmount, x => target.fillAmount = x, endValue, duration);
        }
        public static Tweener DOColor(this Graphic target, Color endValue, float duration)
        {
            return DOTween.Add(new ValueTweener<Color>(() => target.color, c => target.color = c, endValue, duration, Color.Lerp));
        }
    }

    public static class TweenSettingsExtensions
    {
        public static T SetEase<T>(this T t, Ease ease) where T : Tween { t.ease = ease; return t; }
        public static T OnComplete<T>(this T t, TweenCallback action) where T : Tween { t.onComplete = action; return t; }
        public static T Play<T>(this T t) where T : Tween { if (t != null) t.playing = true; return t; }
        public static T Pause<T>(this T t) where T : Tween { if (t != null) t.playing = false; return t; }
    }
}
