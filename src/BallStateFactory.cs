using Zenject;
using ModestTree;

namespace QuickGolf
{
    public class BallStateFactory
    {
        DiContainer _container;

        public BallStateFactory(DiContainer container)
        {
            _container = container;
        }

        /// <summary>
        /// Zenject builds each state and fills Ball, Settings and the other services. Any state not
        /// listed fails the assertion.
        /// </summary>
        public BallState Create(BallStates state, params object[] constructorArgs)
        {
            switch (state)
            {
                case BallStates.Start:
                    return _container.Instantiate<BallStateStart>(constructorArgs);
                case BallStates.Punched:
                    return _container.Instantiate<BallStatePunched>(constructorArgs);
                case BallStates.Dead:
                    return _container.Instantiate<BallStateDead>(constructorArgs);
            }

            Assert.That(false);
            return null;
        }
    }
}
