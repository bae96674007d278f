using System;
using UnityEngine;

namespace QuickGolf
{
    /// <summary>
    /// The ball in flight: collects coins, ends the level at the flag and ends the game when it
    /// falls below the level or leaves the screen on the right.
    /// </summary>
    public class BallStatePunched : BallState
    {
        [Serializable]
        public class Settings
        {
            /// <summary> Impulse of one power step of the cursor. </summary>
            [SerializeField]
            private float force;
            public float Force
            {
                get { return force; }
            }
        }

        private Settings settings;
        private PunchCursor punchCursor;
        private LevelsManager levels;
        private CameraCtrl.Settings cameraSettings;

        private bool isGroundTouched;
        /// <summary>
        /// Set once the level is complete or out of bounds, so only one of the two events fires
        /// once per shot.
        /// </summary>
        private bool isFinished;

        public BallStatePunched(Settings settings, Ball ball, PunchCursor punchCursor, LevelsManager levels,
                                CameraCtrl.Settings cameraSettings) : base(ball)
        {
            this.settings = settings;
            this.punchCursor = punchCursor;
            this.levels = levels;
            this.cameraSettings = cameraSettings;
        }

        public override void Start()
        {
            ball.RigidBall.isKinematic = false;
            ball.Trails.emit = true;

            Vector2 direction = punchCursor.PunchDirHolder.right;
            ball.RigidBall.AddForce(direction * punchCursor.PowerCooficient * settings.Force, ForceMode2D.Impulse);
        }

        public override void Update()
        {
            if (!isFinished && ball.TransBall.position.y < levels.CurrentLevel.ButtomY)
            {
                OutOfBounds();
            }
        }

        public override void Stop()
        {
        }

        public override void OnHit(Collider2D other)
        {
            if (isFinished)
            {
                return;
            }

            if (!other.isTrigger)
            {
                isGroundTouched = true;
            }

            if (other == levels.CurrentLevel.Flag)
            {
                LevelComplete();
            }
            else if (other.transform == cameraSettings.BoundRight)
            {
                OutOfBounds();
            }
            else
            {
                foreach (Level.Coin coin in levels.CurrentLevel.Coins)
                {
                    if (coin.CoinTrans == other.transform)
                    {
                        PrefsCenter.CoinsCount += coin.Value;
                        coin.SetActive(false);
                        break;
                    }
                }
            }
        }

        /// <summary>
        /// The flag collider stays off until LevelsManager.RestartLevel, so the hole counts once.
        /// </summary>
        private void LevelComplete()
        {
            isFinished = true;
            levels.CurrentLevel.Flag.enabled = false;

            ball.RigidBall.isKinematic = true;
            ball.RigidBall.velocity = Vector2.zero;

            if (!isGroundTouched)
            {
                PrefsCenter.CoinsCount += ball.CoinsChipIn;
            }

            GameEvent.OnLevelComplete(isGroundTouched);
        }

        private void OutOfBounds()
        {
            isFinished = true;
            GameEvent.OnOutOfBounds();
        }
    }
}
