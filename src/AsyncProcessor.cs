/*
 * Declares an empty MonoBehaviour that adds nothing to Unity's base class.
 */
using UnityEngine;

namespace QuickGolf
{
    public class AsyncProcessor : MonoBehaviour { }
}
