/*
 * Binds the gameplay services into Zenject as shared single instances under their lifecycle
 * interfaces. It also binds the two state factories and the ball's BallHooks component from its
 * prefab. Each component's inspector settings come from one serialized Settings tree and are bound
 * as single instances.
 */
using UnityEngine;
using Zenject;

namespace QuickGolf
{
    public class QuickGolfInstaller : MonoInstaller
    {
        [SerializeField]
        private Settings settings;

        public override void InstallBindings()
        {
            InstallSpeedGolf();
            InstallSettings();
        }

        private void InstallSpeedGolf()
        {
            // Each service is bound as IInitializable, ITickable and its concrete type; dropping
            // one of the first two stops Zenject calling Initialize or Tick on it. Those that
            // subscribe to static events are also bound as IDisposable, so Zenject unsubscribes them.
            Container.Bind<IInitializable>().ToSingle<GameController>();
            Container.Bind<ITickable>().ToSingle<GameController>();
            Container.Bind<System.IDisposable>().ToSingle<GameController>();
            // Binding the concrete type too lets other classes, such as MenuHandler, inject
            // GameController directly and get the same instance.
            Container.Bind<GameController>().ToSingle();

            Container.Bind<BallStateFactory>().ToSingle();
            // Ball, PunchCursor, LevelsManager and CameraCtrl are not bound as IDisposable, so
            // Zenject calls no Dispose on them.
            Container.Bind<IInitializable>().ToSingle<Ball>();
            Container.Bind<ITickable>().ToSingle<Ball>();
            Container.Bind<Ball>().ToSingle();
            // BallHooks is taken from the GameObject in settings.ball.Prefab and is offered only
            // to Ball.
            Container.Bind<BallHooks>().ToSingleMonoBehaviour<BallHooks>(settings.ball.Prefab).WhenInjectedInto<Ball>();

            Container.Bind<PunchStateFactory>().ToSingle();
            Container.Bind<IInitializable>().ToSingle<PunchCursor>();
            Container.Bind<ITickable>().ToSingle<PunchCursor>();
            Container.Bind<PunchCursor>().ToSingle();

            Container.Bind<IInitializable>().ToSingle<LevelsManager>();
            Container.Bind<ITickable>().ToSingle<LevelsManager>();
            Container.Bind<LevelsManager>().ToSingle();

            Container.Bind<IInitializable>().ToSingle<ThemesController>();
            Container.Bind<ITickable>().ToSingle<ThemesController>();
            Container.Bind<System.IDisposable>().ToSingle<ThemesController>();
            Container.Bind<ThemesController>().ToSingle();

            Container.Bind<IInitializable>().ToSingle<CameraCtrl>();
            Container.Bind<ITickable>().ToSingle<CameraCtrl>();
            Container.Bind<CameraCtrl>().ToSingle();
        }

        private void InstallSettings()
        {
            // Each settings object is the one instance injected for its type; for example,
            // GameController receives settings.gameController.
            Container.Bind<GameController.Settings>()
                        .ToSingleInstance<GameController.Settings>(settings.gameController);

            Container.Bind<Ball.Settings>()
                        .ToSingleInstance<Ball.Settings>(settings.ball.ballSettings);

            Container.Bind<BallStateDead.Settings>()
                        .ToSingleInstance<BallStateDead.Settings>(settings.ball.StateDead);

            Container.Bind<BallStatePunched.Settings>()
                        .ToSingleInstance<BallStatePunched.Settings>(settings.ball.StatePunched);

            Container.Bind<PunchCursor.Settings>()
                        .ToSingleInstance<PunchCursor.Settings>(settings.punchCursor.punchCursorSettings);

            Container.Bind<PunchStateRotate.Settings>()
                        .ToSingleInstance<PunchStateRotate.Settings>(settings.punchCursor.StateRotate);

            Container.Bind<PunchStatePower.Settings>()
                        .ToSingleInstance<PunchStatePower.Settings>(settings.punchCursor.StatePower);

            Container.Bind<ThemesController.Settings>()
                        .ToSingleInstance<ThemesController.Settings>(settings.themeData);

            Container.Bind<LevelsManager.Settings>()
                        .ToSingleInstance<LevelsManager.Settings>(settings.levels);

            Container.Bind<CameraCtrl.Settings>()
                        .ToSingleInstance<CameraCtrl.Settings>(settings.camera);
        }

        /// <summary>
        /// Mirrors the bindings: ball and punch cursor settings are nested groups, each split into
        /// the component's own settings and its states' settings.
        /// </summary>
        [System.Serializable]
        public class Settings
        {
            public GameController.Settings gameController;
            public BallSettings ball;
            public PunchSettings punchCursor;
            public ThemesController.Settings themeData;
            public LevelsManager.Settings levels;
            public CameraCtrl.Settings camera;

            [System.Serializable]
            public class BallSettings
            {
                public GameObject Prefab;
                public Ball.Settings ballSettings;
                public BallStatePunched.Settings StatePunched;
                public BallStateDead.Settings StateDead;
            }

            [System.Serializable]
            public class PunchSettings
            {
                public PunchCursor.Settings punchCursorSettings;
                public PunchStatePower.Settings StatePower;
                public PunchStateRotate.Settings StateRotate;
            }
        }
    }
}
