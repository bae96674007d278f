using System;
using UnityEngine;

namespace QuickGolf
{
    /// <summary>
    /// Shows the cursor at the ball and swings it back and forth between two angles until the
    /// player presses.
    /// </summary>
    public class PunchStateRotate : PunchState
    {
        [Serializable]
        public class Settings
        {
            [SerializeField]
            private float angleMin;
            public float AngleMin
            {
                get { return angleMin; }
            }

            [SerializeField]
            private float angleMax;
            public float AngleMax
            {
                get { return angleMax; }
            }

            /// <summary> Degrees per second. </summary>
            [SerializeField]
            private float speed;
            public float Speed
            {
                get { return speed; }
            }
        }

        //0.6f is the alpha PunchStatePower counts up from
        const float alphaCursorDot = .6f;

        private Settings settings;
        private Ball ball;
        private float angle;
        private bool isAngleUp;

        public PunchStateRotate(Settings settings, PunchCursor punchCursor, Ball ball) : base(punchCursor)
        {
            this.settings = settings;
            this.ball = ball;
        }

        public override void Start()
        {
            punchCursor.PunchDirHolder.SetPos2D(ball.TransBall.position);
            punchCursor.PunchDirHolder.gameObject.SetActive(true);

            foreach (SpriteRenderer dot in punchCursor.CursorDots)
                dot.ColorSetAlpha(alphaCursorDot);
            punchCursor.PowerCooficient = 0;

            angle = settings.AngleMin;
            isAngleUp = true;
            punchCursor.PunchDirHolder.SetAngleZ(angle);
        }

        /// <summary>
        /// Turns by Speed * deltaTime and reverses at either angle.
        /// </summary>
        public override void Update()
        {
            angle += (isAngleUp ? 1 : -1) * settings.Speed * Time.deltaTime;

            if (angle >= settings.AngleMax)
            {
                angle = settings.AngleMax;
                isAngleUp = false;
            }
            else if (angle <= settings.AngleMin)
            {
                angle = settings.AngleMin;
                isAngleUp = true;
            }

            punchCursor.PunchDirHolder.SetAngleZ(angle);
        }
    }
}
