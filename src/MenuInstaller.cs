/*
 * Binds the menu side into Zenject. MenuHandler is one shared instance under several interfaces.
 * The MenuEvent component comes from a given game object, alongside the menu state factory and an
 * AsyncProcessor. Each menu state's inspector settings become single instances that states built
 * by the factory can take.
 */
using UnityEngine;
using Zenject;

namespace QuickGolf
{
    public class MenuInstaller : MonoInstaller
    {
        [SerializeField]
        private MenuSettings settings;

        public override void InstallBindings()
        {
            InstallMenu();
            InstallSettings();
        }

        private void InstallMenu()
        {
            // MenuHandler is bound under IInitializable, ITickable, IDisposable and its own type so
            // Zenject calls Initialize, Tick and Dispose on the single shared instance.
            Container.Bind<IInitializable>().ToSingle<MenuHandler>();
            Container.Bind<ITickable>().ToSingle<MenuHandler>();
            Container.Bind<System.IDisposable>().ToSingle<MenuHandler>();
            Container.Bind<MenuHandler>().ToSingle();
            // MenuEvent is taken from the MenuEvent game object set in the inspector and is
            // offered only to MenuHandler.
            Container.Bind<MenuEvent>().ToSingleMonoBehaviour<MenuEvent>(settings.MenuEvent)
                                                                        .WhenInjectedInto<MenuHandler>();

            Container.Bind<MenuStateFactory>().ToSingle();
            // ToSingleGameObject creates a game object holding the AsyncProcessor, which gives a
            // MonoBehaviour to run coroutines on.
            Container.Bind<AsyncProcessor>().ToSingleGameObject();
        }

        private void InstallSettings()
        {
            // Each sub-object of the inspector settings becomes the one instance injected for its
            // type.
            Container.Bind<MenuHandler.MenuSettings>()
                        .ToSingleInstance<MenuHandler.MenuSettings>(settings.menu);

            Container.Bind<MenuStateStart.Settings>()
                        .ToSingleInstance<MenuStateStart.Settings>(settings.stateStart);

            Container.Bind<MenuStateTimerShow.Settings>()
                        .ToSingleInstance<MenuStateTimerShow.Settings>(settings.stateTimeShow);

            Container.Bind<MenuStateGameOver.Settings>()
                        .ToSingleInstance<MenuStateGameOver.Settings>(settings.stateGameOver);

            Container.Bind<MenuStateRateUs.Settings>()
                        .ToSingleInstance<MenuStateRateUs.Settings>(settings.stateRateUs);

            Container.Bind<MenuStateGift.Settings>()
                        .ToSingleInstance<MenuStateGift.Settings>(settings.stateGift);

            Container.Bind<MenuStateTheme.Settings>()
                        .ToSingleInstance<MenuStateTheme.Settings>(settings.stateThemes);

            Container.Bind<MenuStateReviveForVideo.Settings>()
                        .ToSingleInstance<MenuStateReviveForVideo.Settings>(settings.stateRevive4Video);

            Container.Bind<MenuStateEarnCoins.Settings>()
                        .ToSingleInstance<MenuStateEarnCoins.Settings>(settings.stateEarnCoins);

            Container.Bind<MenuStateTutorial.Settings>()
                        .ToSingleInstance<MenuStateTutorial.Settings>(settings.stateTutorial);
        }

        /// <summary>
        /// One serialized field per settings binding above, plus the MenuEvent object.
        /// </summary>
        [System.Serializable]
        public class MenuSettings
        {
            public GameObject MenuEvent;
            public MenuHandler.MenuSettings menu;
            public MenuStateStart.Settings stateStart;
            public MenuStateTimerShow.Settings stateTimeShow;
            public MenuStateGameOver.Settings stateGameOver;
            public MenuStateRateUs.Settings stateRateUs;
            public MenuStateGift.Settings stateGift;
            public MenuStateEarnCoins.Settings stateEarnCoins;
            public MenuStateTheme.Settings stateThemes;
            public MenuStateReviveForVideo.Settings stateRevive4Video;
            public MenuStateTutorial.Settings stateTutorial;
    }
}
}
