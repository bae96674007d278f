using System;
using UnityEngine;
using Zenject;

namespace QuickGolf
{
    /// <summary>
    /// The ball's state machine; its components are read once from the object BallHooks sits on.
    /// </summary>
    public class Ball : IInitializable, ITickable
    {
        [Serializable]
        public class Settings
        {
        }

        private Settings settings;
        private BallHooks ballHooks;
        private CircleCollider2D circleCollider;

        //Machine state
        private BallStateFactory stateFactory;
        private BallState state;

        public Ball(Settings settings, BallHooks ballHooks, BallStateFactory stateFactory)
        {
            this.settings = settings;
            this.ballHooks = ballHooks;
            this.stateFactory = stateFactory;

            TransBall = ballHooks.transform;
            RigidBall = ballHooks.GetComponent<Rigidbody2D>();
            circleCollider = ballHooks.GetComponent<CircleCollider2D>();
            Trails = ballHooks.GetComponentInChildren<TrailRenderer>();
            AudioSource = ballHooks.GetComponent<AudioSource>();
        }

        public Transform TransBall { get; private set; }
        public Rigidbody2D RigidBall { get; private set; }
        public Collider2D ColliderBall { get { return circleCollider; } }
        public TrailRenderer Trails { get; private set; }
        public AudioSource AudioSource { get; private set; }
        public float Radius { get { return circleCollider.radius * TransBall.localScale.x; } }
        /// <summary> Coins for a chip-in, set by the current theme. </summary>
        public int CoinsChipIn { get; set; }

        public void Initialize()
        {
            ballHooks.OnHit += (other) => state.OnHit(other);
        }

        /// <summary>
        /// GameController's first Tick sets the first state, so it must tick before this one.
        /// </summary>
        public void Tick()
        {
            state.Update();
        }

        public void ChangeState(BallStates state, params object[] constructorArgs)
        {
            if (this.state != null)
            {
                this.state.Stop();
            }

            this.state = stateFactory.Create(state, constructorArgs);
            this.state.Start();
        }
    }
}
