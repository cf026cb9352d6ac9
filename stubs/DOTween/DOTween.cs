// Stand-in for DOTween (DG.Tweening): the tweens the game uses, run on the engine's frame loop by a
// "[DOTween]" object that outlives scene loads. A tween starts at once, moves its value over its
// duration with its ease and calls OnComplete at the end.
using System;
using System.Collections.Generic;

using UnityEngine;

namespace DG.Tweening
{
    public enum Ease
    {
        Linear,
        InOutCirc,
        OutCirc,
    }

    public delegate void TweenCallback();

    public class Tween
    {
        internal Transform target;
        internal Action<float> apply;
        internal float duration;
        internal float elapsed;
        internal Ease ease;
        internal TweenCallback onComplete;
        internal bool killed;

        public Tween SetEase(Ease value)
        {
            ease = value;
            return this;
        }

        public Tween OnComplete(TweenCallback action)
        {
            onComplete = action;
            return this;
        }

        // Tweens play from the start; this is here for the callers that ask for it.
        public Tween Play()
        {
            return this;
        }

        internal float Eased(float t)
        {
            switch (ease)
            {
                case Ease.InOutCirc:
                    return t < 0.5f ? (1 - MathF.Sqrt(1 - 4 * t * t)) / 2 : (MathF.Sqrt(1 - (2 - 2 * t) * (2 - 2 * t)) + 1) / 2;
                case Ease.OutCirc:
                    return MathF.Sqrt(1 - (t - 1) * (t - 1));
                default:
                    return t;
            }
        }
    }

    public static class ShortcutExtensions
    {
        public static Tween DOMove(this Transform target, Vector3 endValue, float duration)
        {
            Vector3 start = target.position;
            return TweenRunner.Add(target, duration, e => target.position = start + (endValue - start) * e);
        }

        public static Tween DOScale(this Transform target, float endValue, float duration)
        {
            float start = target.localScale.x;
            return TweenRunner.Add(target, duration, e => target.localScale = Vector3.one * (start + (endValue - start) * e));
        }

        // Stops the target's tweens where they are, with no OnComplete.
        public static void DOKill(this Component target)
        {
            TweenRunner.Kill(target.transform);
        }

        public static Tween DOLocalMoveY(this Transform target, float endValue, float duration)
        {
            float start = target.localPosition.y;
            return TweenRunner.Add(target, duration, e => target.localPosition = new Vector3(target.localPosition.x, start + (endValue - start) * e, target.localPosition.z));
        }
    }

    internal class TweenRunner : MonoBehaviour
    {
        private static TweenRunner runner;
        private readonly List<Tween> tweens = new List<Tween>();

        internal static Tween Add(Transform target, float duration, Action<float> apply)
        {
            if (runner == null)
            {
                GameObject go = new GameObject("[DOTween]");
                DontDestroyOnLoad(go);
                runner = go.AddComponent<TweenRunner>();
            }
            Tween tween = new Tween { target = target, duration = duration, apply = apply };
            runner.tweens.Add(tween);
            return tween;
        }

        internal static void Kill(Transform target)
        {
            runner?.tweens.FindAll(t => t.target == target).ForEach(t => t.killed = true);
        }

        // A tween whose target is destroyed stops with it.
        private void Update()
        {
            foreach (Tween tween in tweens.ToArray())
            {
                tweens.Remove(tween);
                if (!tween.target || tween.killed)
                {
                    continue;
                }
                tween.elapsed += Time.deltaTime;
                float t = Math.Min(1, tween.elapsed / tween.duration);
                tween.apply(tween.Eased(t));
                if (t >= 1 - 1e-4f)
                {
                    tween.apply(1);
                    tween.onComplete?.Invoke();
                }
                else
                {
                    tweens.Add(tween);
                }
            }
        }
    }
}
