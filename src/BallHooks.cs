using System;
using UnityEngine;

namespace QuickGolf
{
    /// <summary>
    /// Sits on the ball object and passes the engine's trigger and collision messages on as one
    /// event carrying the other collider.
    /// </summary>
    public class BallHooks : MonoBehaviour
    {
        public event Action<Collider2D> OnHit = (other) => { };

        private void OnTriggerEnter2D(Collider2D other)
        {
            OnHit(other);
        }

        private void OnCollisionEnter2D(Collision2D collision)
        {
            OnHit(collision.collider);
        }
    }
}
