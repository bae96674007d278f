using System;
using UnityEngine;

namespace QuickGolf
{
    /// <summary>
    /// Stops and hides the ball with its trail; BallStateStart shows it again.
    /// </summary>
    public class BallStateDead : BallState
    {
        [Serializable]
        public class Settings
        {
        }

        private Settings settings;

        public BallStateDead(Settings settings, Ball ball) : base(ball)
        {
            this.settings = settings;
        }

        public override void Start()
        {
            ball.RigidBall.isKinematic = true;
            ball.RigidBall.velocity = Vector2.zero;

            ball.Trails.emit = false;
            // The trail is a child of the ball, so it is hidden too.
            ball.TransBall.gameObject.SetActive(false);
        }

        public override void Update()
        {
        }

        public override void Stop()
        {
        }
    }
}
