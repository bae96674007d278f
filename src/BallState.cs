using UnityEngine;

namespace QuickGolf
{
    /// <summary>
    /// A ball state: Start once on entry, Update each frame, OnHit on each trigger or collision,
    /// Stop on exit.
    /// </summary>
    public abstract class BallState
    {
        protected Ball ball;

        public BallState(Ball ball)
        {
            this.ball = ball;
        }

        public abstract void Start();

        public abstract void Update();

        public abstract void Stop();

        public virtual void OnHit(Collider2D other)
        {
        }
    }
}
