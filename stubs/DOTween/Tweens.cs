// Replacement for DOTween's Tween, Tweener, Sequence and RotateMode (DG.Tweening).
using System;
using System.Collections.Generic;
using UnityEngine;

namespace DG.Tweening
{
    public enum RotateMode { Fast, FastBeyond360, WorldAxisAdd, LocalAxisAdd }

    public abstract class Tween
    {
        internal int loops = 1;
        internal bool killed;
        internal bool complete;
        private int loopsDone;

        // Advances by dt across as many loops as it covers; returns the time left over.
        internal float Step(float dt)
        {
            while (true)
            {
                float before = dt;
                bool cycleDone;
                dt = RunCycle(dt, out cycleDone);
                if (!cycleDone)
                    return 0f;
                loopsDone++;
                if (loops >= 0 && loopsDone >= Math.Max(loops, 1))
                {
                    complete = true;
                    return dt;
                }
                RestartCycle();
                // A cycle that used no time would spin forever; wait for the next frame.
                if (dt <= 0f || dt >= before)
                    return 0f;
            }
        }

        internal void Reset()
        {
            loopsDone = 0;
            complete = false;
            RestartCycle();
        }

        internal abstract float RunCycle(float dt, out bool cycleDone);
        internal abstract void RestartCycle();
    }

    public class Tweener : Tween
    {
        private readonly Func<Vector3> getter;
        private readonly Action<Vector3> setter;
        private readonly Vector3 endValue;
        private readonly float duration;
        private Vector3 startValue;
        internal bool recorded;
        private float elapsed;

        internal Tweener(Func<Vector3> getter, Action<Vector3> setter, Vector3 endValue, float duration)
        {
            this.getter = getter;
            this.setter = setter;
            this.endValue = endValue;
            this.duration = duration;
            startValue = getter();
            recorded = true;
            DOTween.Add(this);
        }

        internal override float RunCycle(float dt, out bool cycleDone)
        {
            if (!recorded)
            {
                startValue = getter();
                recorded = true;
            }
            elapsed += dt;
            cycleDone = elapsed >= duration;
            if (cycleDone)
            {
                setter(endValue);
                return elapsed - duration;
            }
            setter(Vector3.Lerp(startValue, endValue, elapsed / duration));
            return 0f;
        }

        internal override void RestartCycle()
        {
            elapsed = 0f;
        }
    }

    public class Sequence : Tween
    {
        private readonly List<Tween> children = new List<Tween>();
        private int index;

        internal Sequence()
        {
            DOTween.Add(this);
        }

        public Sequence Append(Tween t)
        {
            DOTween.Remove(t);
            Tweener tweener = t as Tweener;
            if (tweener != null)
                tweener.recorded = false;
            children.Add(t);
            return this;
        }

        internal override float RunCycle(float dt, out bool cycleDone)
        {
            cycleDone = false;
            while (index < children.Count)
            {
                Tween child = children[index];
                dt = child.Step(dt);
                if (!child.complete)
                    return 0f;
                index++;
            }
            cycleDone = true;
            return dt;
        }

        internal override void RestartCycle()
        {
            index = 0;
            foreach (Tween child in children)
                child.Reset();
        }
    }
}
