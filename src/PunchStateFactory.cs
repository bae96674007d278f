/*
 * Builds the PunchState subclass for a PunchStates value through the Zenject container, which
 * supplies constructor dependencies such as PunchCursor and Settings along with any extra
 * arguments passed in.
 */
using Zenject;
using ModestTree;

namespace QuickGolf
{
    public class PunchStateFactory
    {
        DiContainer _container;

        public PunchStateFactory(DiContainer container)
        {
            _container = container;
        }

        public PunchState Create(PunchStates state, params object[] constructorArgs)
        {
            switch (state)
            {
                case PunchStates.Power:
                    return _container.Instantiate<PunchStatePower>(constructorArgs);
                case PunchStates.Rotate:
                    return _container.Instantiate<PunchStateRotate>(constructorArgs);
                case PunchStates.NotShown:
                    return _container.Instantiate<PunchStateNotShown>(constructorArgs);
            }

            // An enum value without a case falls through to here and fails the assertion.
            Assert.That(false);
            return null;
        }
    }
}
