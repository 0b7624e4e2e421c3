// Stand-in for DOTween's DG.Tweening: only the shortcuts and settings the game's scripts call.
// Tweens really run: DOTweenComponent, a MonoBehaviour of the stand-in's own, advances them each
// frame, as DOTween's own component does.
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace DG.Tweening
{
    public enum Ease
    {
        OutQuad,
        OutCubic,
        OutBack,
        InQuint,
        InBack
    }

    /// <summary>
    /// Goes from the value at its start to its end value over its duration along its ease curve.
    /// </summary>
    public class Tween
    {
        private const float Overshoot = 1.70158f;
        private readonly float startTime;
        private readonly float duration;
        private readonly Action<float> apply;
        private Ease ease = Ease.OutQuad;
        private Action onComplete;

        internal Tween(float duration, Action<float> apply)
        {
            startTime = Time.time;
            this.duration = duration;
            this.apply = apply;
            DOTweenComponent.Add(this);
        }

        public Tween SetEase(Ease ease)
        {
            this.ease = ease;
            return this;
        }

        /// <summary>
        /// A finished tween is always dropped here, so there is nothing to keep alive.
        /// </summary>
        public Tween SetAutoKill(bool autoKillOnCompletion)
        {
            return this;
        }

        /// <summary>
        /// There is no time scale here, so every tween already runs independently of it.
        /// </summary>
        public Tween SetUpdate(bool isIndependentUpdate)
        {
            return this;
        }

        public Tween OnComplete(Action action)
        {
            onComplete = action;
            return this;
        }

        /// <summary>
        /// Sets the target for this frame; true once it has reached the end.
        /// </summary>
        internal bool Advance()
        {
            bool done = Time.time >= startTime + duration;
            float t = done ? 1 : (Time.time - startTime) / duration;
            switch (ease)
            {
                case Ease.OutCubic:
                    t = 1 - (1 - t) * (1 - t) * (1 - t);
                    break;
                case Ease.OutBack:
                    t = (t - 1) * (t - 1) * ((Overshoot + 1) * (t - 1) + Overshoot) + 1;
                    break;
                case Ease.InQuint:
                    t = t * t * t * t * t;
                    break;
                case Ease.InBack:
                    t = t * t * ((Overshoot + 1) * t - Overshoot);
                    break;
                default:
                    t = t * (2 - t);
                    break;
            }
            apply(t);
            if (done && onComplete != null)
            {
                onComplete();
            }
            return done;
        }
    }

    /// <summary>
    /// Advances the running tweens every frame; made with its own object at the first tween.
    /// </summary>
    public class DOTweenComponent : MonoBehaviour
    {
        private static DOTweenComponent instance;
        private readonly List<Tween> tweens = new List<Tween>();

        internal static void Add(Tween tween)
        {
            if (instance == null)
            {
                instance = new GameObject("[DOTween]").AddComponent<DOTweenComponent>();
            }
            instance.tweens.Add(tween);
        }

        private void Update()
        {
            foreach (var tween in tweens.ToArray())
            {
                if (tween.Advance())
                {
                    tweens.Remove(tween);
                }
            }
        }
    }

    public static class ShortcutExtensions
    {
        public static Tween DOMove(this Transform target, Vector3 endValue, float duration)
        {
            Vector3 start = target.position;
            return new Tween(duration, t => target.position = Lerp(start, endValue, t));
        }

        public static Tween DOLocalMove(this Transform target, Vector3 endValue, float duration)
        {
            Vector3 start = target.localPosition;
            return new Tween(duration, t => target.localPosition = Lerp(start, endValue, t));
        }

        public static Tween DOMoveX(this Transform target, float endValue, float duration)
        {
            float start = target.position.x;
            return new Tween(duration, t => target.position = new Vector3(Lerp(start, endValue, t), target.position.y, target.position.z));
        }

        public static Tween DOMoveY(this Transform target, float endValue, float duration)
        {
            float start = target.position.y;
            return new Tween(duration, t => target.position = new Vector3(target.position.x, Lerp(start, endValue, t), target.position.z));
        }

        public static Tween DOScale(this Transform target, Vector3 endValue, float duration)
        {
            Vector3 start = target.localScale;
            return new Tween(duration, t => target.localScale = Lerp(start, endValue, t));
        }

        public static Tween DOFade(this Text target, float endValue, float duration)
        {
            float start = target.color.a;
            return new Tween(duration, t => target.color = new Color(target.color.r, target.color.g, target.color.b, Lerp(start, endValue, t)));
        }

        public static Tween DOColor(this Image target, Color endValue, float duration)
        {
            Color start = target.color;
            return new Tween(duration, t => target.color = new Color(Lerp(start.r, endValue.r, t), Lerp(start.g, endValue.g, t), Lerp(start.b, endValue.b, t), Lerp(start.a, endValue.a, t)));
        }

        private static Vector3 Lerp(Vector3 from, Vector3 to, float t)
        {
            return new Vector3(Lerp(from.x, to.x, t), Lerp(from.y, to.y, t), Lerp(from.z, to.z, t));
        }

        private static float Lerp(float from, float to, float t)
        {
            return from + (to - from) * t;
        }
    }
}
