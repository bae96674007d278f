/*
 * State that hides the punch direction holder when entered and does nothing per frame.
 */
using UnityEngine;

namespace QuickGolf
{
    public class PunchStateNotShown : PunchState
    {
        public PunchStateNotShown(PunchCursor punchCursor) : base(punchCursor)
        {
        }

        public override void Update()
        {

        }

        public override void Start()
        {
            punchCursor.PunchDirHolder.gameObject.SetActive(false);
        }
    }
}
