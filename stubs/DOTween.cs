// Stand-in for DOTween (DG.Tweening): tweens that move a Transform's scale, position and rotation
// over game time, ticked each frame by a hidden object of their own.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace DG.Tweening
{
    public delegate void TweenCallback();

    public enum Ease { Linear, OutQuad }

    public enum RotateMode { Fast }

    public class Tweener
    {
        readonly Func<Vector3> getter;
        readonly Action<Vector3> setter;
        readonly Vector3 to;
        Vector3 from;
        float duration, elapsed = -1;
        internal Ease ease = Ease.OutQuad;
        internal bool speedBased;
        internal TweenCallback onComplete;
        bool killed;

        internal Tweener(Func<Vector3> getter, Action<Vector3> setter, Vector3 to, float duration)
        {
            this.getter = getter;
            this.setter = setter;
            this.to = to;
            this.duration = duration;
            TweenRunner.Add(this);
        }

        public void Kill() { killed = true; }

        // Moves on by deltaTime; false once the tween is over.
        internal bool Tick(float deltaTime)
        {
            if (killed) return false;
            if (elapsed < 0)
            {
                from = getter();
                elapsed = 0;
                if (speedBased) duration = (to - from).magnitude / duration;
            }
            elapsed += deltaTime;
            float t = duration > 0 ? Math.Min(elapsed / duration, 1) : 1;
            setter(from + (to - from) * (ease == Ease.Linear ? t : t * (2 - t)));
            if (t < 1) return true;
            if (onComplete != null) onComplete();
            return false;
        }
    }

    class TweenRunner : MonoBehaviour
    {
        static TweenRunner runner;
        readonly List<Tweener> tweens = new List<Tweener>();

        internal static void Add(Tweener tween)
        {
            if (runner == null) runner = new GameObject("[DOTween]").AddComponent<TweenRunner>();
            runner.tweens.Add(tween);
        }

        void Update()
        {
            foreach (Tweener tween in tweens.ToArray())
                if (!tween.Tick(Time.deltaTime)) tweens.Remove(tween);
        }
    }

    public static class ShortcutExtensions
    {
        public static Tweener DOScale(this Transform target, Vector3 endValue, float duration)
        {
            return new Tweener(() => target.localScale, v => target.localScale = v, endValue, duration);
        }

        public static Tweener DOMove(this Transform target, Vector3 endValue, float duration, bool snapping = false)
        {
            return new Tweener(() => target.position, v => target.position = v, endValue, duration);
        }

        public static Tweener DORotate(this Transform target, Vector3 endValue, float duration, RotateMode mode = RotateMode.Fast)
        {
            return new Tweener(() => target.eulerAngles, v => target.eulerAngles = v, endValue, duration);
        }
    }

    public static class TweenSettingsExtensions
    {
        public static Tweener SetEase(this Tweener t, Ease ease)
        {
            t.ease = ease;
            return t;
        }

        // The duration given becomes a speed in units per second.
        public static Tweener SetSpeedBased(this Tweener t, bool isSpeedBased = true)
        {
            t.speedBased = isSpeedBased;
            return t;
        }

        public static Tweener OnComplete(this Tweener t, TweenCallback action)
        {
            t.onComplete = action;
            return t;
        }
    }
}
