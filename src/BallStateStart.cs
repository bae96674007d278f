/*
 * Puts the ball back at the current level's start. On Start it freezes physics, clears the trail
 * and parents it to the ball, shows the ball a little above the stored position, and sets volume
 * from the sound setting. Update and Stop do nothing.
 */
using ModestTree;
using UnityEngine;

namespace QuickGolf
{
    public class BallStateStart : BallState
    {
        private LevelsManager levels;

        public BallStateStart(Ball ball, LevelsManager levels) : base(ball)
        {
            this.levels = levels;
        }

        public override void Start()
        {
            // Kinematic with zero velocity keeps gravity and leftover speed from moving the ball
            // before it is punched.
            ball.RigidBall.isKinematic = true;
            ball.RigidBall.velocity = Vector2.zero;

            //Trails
            ball.Trails.transform.parent = ball.TransBall;
            ball.Trails.Clear();
            ball.Trails.emit = false;

            //Positioning
            ball.TransBall.gameObject.SetActive(true);
            Vector3 v = levels.CurrentLevel.BallPos;
            ball.TransBall.SetPos2D(new Vector2(v.x, v.y + ball.Radius / 2));   //A BIT HIGHER, else - colliders start just at dirt!

            ball.AudioSource.volume = (PrefsCenter.IsSoundOn ? 1 : 0);
        }

        public override void Update()
        {
        }

        public override void Stop()
        {
        }
    }
}
