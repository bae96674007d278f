/*
 * Abstract base for punch-cursor states, holding the owning PunchCursor; subclasses implement
 * Start and Update and may override the empty Stop.
 */
using UnityEngine;

namespace QuickGolf
{
    public abstract class PunchState
    {
        protected PunchCursor punchCursor;

        public PunchState(PunchCursor punchCursor)
        {
            this.punchCursor = punchCursor;
        }

        public abstract void Start();

        public abstract void Update();

        public virtual void Stop()
        {

        }
    }
}
