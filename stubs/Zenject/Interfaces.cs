// Replacement for Zenject's IInitializable, ITickable, [Inject] and ModestTree.Assert: the hooks the root calls, the field marker and the assertion helper.
using System;

namespace Zenject
{
    public interface IInitializable
    {
        void Initialize();
    }

    public interface ITickable
    {
        void Tick();
    }

    [AttributeUsage(AttributeTargets.Field)]
    public class InjectAttribute : Attribute
    {
    }
}

namespace ModestTree
{
    public static class Assert
    {
        public static void That(bool condition)
        {
            if (!condition)
            {
                throw new InvalidOperationException("Assert hit!");
            }
        }
    }
}
