// Stand-in for DG.Tweening (DOTween): DOTween.To for Vector3, Ease, Tween/Tweener and TweenSettingsExtensions.SetEase; tweens step with the engine's frame loop.
using System;
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening.Core;

namespace DG.Tweening.Core
{
    public delegate T DOGetter<out T>();

    public delegate void DOSetter<in T>(T pNewValue);
}

namespace DG.Tweening
{
    public delegate void TweenCallback();

    public enum Ease
    {
        Unset,
        Linear,
        InSine,
        OutSine,
        InOutSine,
        InQuad,
        OutQuad,
        InOutQuad,
        InCubic,
        OutCubic,
        InOutCubic
    }

    /// <summary>
    /// Runs the tweens: each EngineLoop.FrameUpdate advances every live tween by Time.deltaTime;
    /// EngineLoop.ResetAll drops them all.
    /// </summary>
    public static class DOTween
    {
        // Ease given to new tweens, as in DOTween.
        private const Ease defaultEaseType = Ease.OutQuad;

        private static readonly List<Tween> tweens = new List<Tween>();

        static DOTween()
        {
            EngineLoop.FrameUpdate += Update;
            EngineLoop.ResetAll += Clear;
        }

        /// <summary>Tweens a Vector3 from its value when the tween starts (next frame) to endValue in duration seconds.</summary>
        public static Tweener To(DOGetter<Vector3> getter, DOSetter<Vector3> setter, Vector3 endValue, float duration)
        {
            Vector3Tweener tweener = new Vector3Tweener(getter, setter, endValue, duration);
            // The ease here is always OutQuad; DOTween instead takes it from its settable
            // DOTween.defaultEaseType setting.
            tweener.ease = defaultEaseType;
            tweens.Add(tweener);
            return tweener;
        }

        private static void Update()
        {
            float deltaTime = Time.deltaTime;
            Tween[] running = tweens.ToArray();
            for (int i = 0; i < running.Length; i++)
            {
                Tween tween = running[i];
                if (tween.active)
                {
                    tween.Step(deltaTime);
                }
                if (!tween.active)
                {
                    tweens.Remove(tween);
                }
            }
        }

        private static void Clear()
        {
            for (int i = 0; i < tweens.Count; i++)
            {
                tweens[i].active = false;
            }
            tweens.Clear();
        }

        internal static float Evaluate(Ease ease, float t)
        {
            switch (ease)
            {
                case Ease.Linear:
                    return t;
                case Ease.InSine:
                    return 1f - (float)Math.Cos(t * Math.PI / 2.0);
                case Ease.OutSine:
                    return (float)Math.Sin(t * Math.PI / 2.0);
                case Ease.InOutSine:
                    return -0.5f * ((float)Math.Cos(Math.PI * t) - 1f);
                case Ease.InQuad:
                    return t * t;
                case Ease.InOutQuad:
                    return t < 0.5f ? 2f * t * t : 1f - 2f * (1f - t) * (1f - t);
                case Ease.InCubic:
                    return t * t * t;
                case Ease.OutCubic:
                    return 1f - (1f - t) * (1f - t) * (1f - t);
                case Ease.InOutCubic:
                    return t < 0.5f ? 4f * t * t * t : 1f - 4f * (1f - t) * (1f - t) * (1f - t);
                default:
                    // OutQuad, and Unset as the default ease.
                    return 1f - (1f - t) * (1f - t);
            }
        }
    }

    public abstract class Tween
    {
        internal bool active = true;
        internal Ease ease;
        internal TweenCallback onComplete;
        internal float duration;
        internal float elapsed;
        internal bool started;

        internal void Step(float deltaTime)
        {
            elapsed += deltaTime;
            float t = duration <= 0f ? 1f : Math.Min(elapsed / duration, 1f);
            try
            {
                if (!started)
                {
                    started = true;
                    OnStart();
                }
                Apply(DOTween.Evaluate(ease, t));
            }
            catch (Exception e)
            {
                // As DOTween's safe mode: a tween whose target is gone is killed, not thrown.
                active = false;
                Debug.LogWarning("DOTween: tween killed, its getter or setter threw: " + e.Message);
                return;
            }

            if (t >= 1f)
            {
                active = false;
                if (onComplete != null)
                {
                    onComplete();
                }
            }
        }

        internal abstract void OnStart();

        internal abstract void Apply(float easedTime);
    }

    public abstract class Tweener : Tween
    {
    }

    internal sealed class Vector3Tweener : Tweener
    {
        private readonly DOGetter<Vector3> getter;
        private readonly DOSetter<Vector3> setter;
        private readonly Vector3 endValue;
        private Vector3 startValue;

        public Vector3Tweener(DOGetter<Vector3> getter, DOSetter<Vector3> setter, Vector3 endValue, float duration)
        {
            this.getter = getter;
            this.setter = setter;
            this.endValue = endValue;
            this.duration = duration;
        }

        internal override void OnStart()
        {
            startValue = getter();
        }

        internal override void Apply(float easedTime)
        {
            setter(new Vector3(
                startValue.x + (endValue.x - startValue.x) * easedTime,
                startValue.y + (endValue.y - startValue.y) * easedTime,
                startValue.z + (endValue.z - startValue.z) * easedTime));
        }
    }

    public static class TweenSettingsExtensions
    {
        public static T SetEase<T>(this T t, Ease ease) where T : Tween
        {
            t.ease = ease;
            return t;
        }
    }
}
