/*
 * Turns a MenuStates value into a new menu state object built by the Zenject container. Arguments
 * handed to Create, such as the coin count for EarnCoins or the bool for GameOver, go in as
 * Zenject extra args, which fill constructor parameters by matching type. Parameters not supplied
 * in constructorArgs are resolved from the container.
 */
using ModestTree;
using Zenject;

namespace QuickGolf
{
    public class MenuStateFactory
    {
        readonly DiContainer container;

        public MenuStateFactory(DiContainer container)
        {
            this.container = container;
        }

        public MenuState Create(MenuStates state, params object[] constructorArgs)
        {
            switch (state)
            {
                case MenuStates.InGameStart:
                    return container.Instantiate<MenuStateStart>(constructorArgs);

                case MenuStates.InGameTimer:
                    return container.Instantiate<MenuStateTimerShow>(constructorArgs);

                case MenuStates.GameOver:
                    return container.Instantiate<MenuStateGameOver>(constructorArgs);

                case MenuStates.ShowText:
                    return container.Instantiate<MenuStateShowText>(constructorArgs);

                case MenuStates.RateUs:
                    return container.Instantiate<MenuStateRateUs>(constructorArgs);

                case MenuStates.Gift:
                    return container.Instantiate<MenuStateGift>(constructorArgs);

                case MenuStates.ThemeShow:
                    return container.Instantiate<MenuStateTheme>(constructorArgs);

                case MenuStates.Revive4Video:
                    return container.Instantiate<MenuStateReviveForVideo>(constructorArgs);

                case MenuStates.EarnCoins:
                    return container.Instantiate<MenuStateEarnCoins>(constructorArgs);

                case MenuStates.Tutorial:
                    return container.Instantiate<MenuStateTutorial>(constructorArgs);
            }

            // A MenuStates value with no case above fails this assertion, so each new state needs
            // its own case. The null return only gives that path a result.
            Assert.That(false);
            return null;
        }
    }
}
