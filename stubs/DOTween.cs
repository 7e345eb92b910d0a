// Stand-in for DOTween (DG.Tweening): every tween steps with the engine's frames over its
// duration, eases taken as linear, and calls OnComplete once at its end. Not DOTween's code.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace DG.Tweening
{
    public delegate void TweenCallback();
    public delegate T DOGetter<out T>();
    public delegate void DOSetter<in T>(T pNewValue);

    public enum Ease
    {
        Linear,
        Flash
    }

    public class Tween
    {
        internal float m_duration;
        internal float m_elapsed;
        internal bool m_paused;
        internal Action<float> m_apply;
        internal TweenCallback m_onComplete;
    }

    public class Tweener : Tween
    {
    }

    public static class DOTween
    {
        private static readonly List<Tween> m_listTween = new List<Tween>();

        public static Tweener To(DOGetter<float> getter, DOSetter<float> setter, float endValue, float duration)
        {
            float start = getter();
            return __Add(duration, t => setter(Mathf.Lerp(start, endValue, t)));
        }

        internal static Tweener __Add(float duration, Action<float> apply)
        {
            var tween = new Tweener { m_duration = duration, m_apply = apply };
            m_listTween.Add(tween);
            return tween;
        }

        internal static void __Step(float deltaTime)
        {
            foreach (var tween in m_listTween.ToArray())
            {
                if (tween.m_paused)
                {
                    continue;
                }
                tween.m_elapsed += deltaTime;
                float t = tween.m_duration <= 0 ? 1 : Math.Min(tween.m_elapsed / tween.m_duration, 1);
                tween.m_apply(t);
                if (t >= 1)
                {
                    m_listTween.Remove(tween);
                    tween.m_onComplete?.Invoke();
                }
            }
        }

        internal static void __Clear()
        {
            m_listTween.Clear();
        }
    }

    public static class TweenSettingsExtensions
    {
        public static T SetEase<T>(this T t, Ease ease) where T : Tween
        {
            // The ease is ignored in this stub, so every tween runs linearly; DOTween shapes a
            // tween's progress with the chosen ease.
            return t;
        }
        public static T OnComplete<T>(this T t, TweenCallback action) where T : Tween
        {
            t.m_onComplete = action;
            return t;
        }
    }

    public static class TweenExtensions
    {
        public static T Pause<T>(this T t) where T : Tween
        {
            t.m_paused = true;
            return t;
        }
    }

    public static class ShortcutExtensions
    {
        public static Tweener DOMove(this Transform target, Vector3 endValue, float duration)
        {
            var start = target.position;
            return DOTween.__Add(duration, t => target.position = Vector3.Lerp(start, endValue, t));
        }
        /// <summary>
        /// Turns the euler angles from where they are to the end value.
        /// </summary>
        public static Tweener DORotate(this Transform target, Vector3 endValue, float duration)
        {
            var start = target.eulerAngles;
            // This stub lerps each euler angle on its own, so a turn can go the long way round;
            // DOTween's default rotate mode takes the shortest path.
            return DOTween.__Add(duration, t => target.rotation = Quaternion.Euler(Vector3.Lerp(start, endValue, t)));
        }
    }
}
