// Replacement for DOTween's DOTween class, its "[DOTween]" updater and its extension methods (DG.Tweening).
using System.Collections.Generic;
using UnityEngine;

namespace DG.Tweening
{
    public static class DOTween
    {
        private static readonly List<Tween> active = new List<Tween>();
        private static DOTweenComponent component;

        public static Sequence Sequence()
        {
            return new Sequence();
        }

        public static void Clear(bool destroy = false)
        {
            foreach (Tween t in active)
                t.killed = true;
            active.Clear();
        }

        internal static void Add(Tween t)
        {
            if (component == null)
                component = new GameObject("[DOTween]").AddComponent<DOTweenComponent>();
            active.Add(t);
        }

        internal static void Remove(Tween t)
        {
            active.Remove(t);
        }

        internal static void StepAll(float dt)
        {
            foreach (Tween t in active.ToArray())
            {
                if (!t.killed)
                    t.Step(dt);
            }
            active.RemoveAll(t => t.killed || t.complete);
        }
    }

    public class DOTweenComponent : MonoBehaviour
    {
        public void Update()
        {
            DOTween.StepAll(Time.deltaTime);
        }
    }

    public static class TweenExtensions
    {
        public static T SetLoops<T>(this T t, int loops) where T : Tween
        {
            t.loops = loops;
            return t;
        }

        public static void Kill(this Tween t, bool complete = false)
        {
            t.killed = true;
            DOTween.Remove(t);
        }
    }

    public static class ShortcutExtensions
    {
        public static Tweener DOMove(this Transform target, Vector3 endValue, float duration, bool snapping = false)
        {
            return new Tweener(() => target.position, v => target.position = v, endValue, duration);
        }

        public static Tweener DOScale(this Transform target, Vector3 endValue, float duration)
        {
            return new Tweener(() => target.localScale, v => target.localScale = v, endValue, duration);
        }

        public static Tweener DOLocalRotate(this Transform target, Vector3 endValue, float duration, RotateMode mode = RotateMode.Fast)
        {
            return new Tweener(() => target.localEulerAngles, v => target.localEulerAngles = v, endValue, duration);
        }
    }
}
