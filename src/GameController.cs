/*
 * Runs the round loop. Each Tick switches on a three-value state: WaitingToStart sets up ball,
 * cursor and menus and moves to Playing; Playing turns mouse press and release into cursor and
 * punch changes; GameOver does one-time bookkeeping. Static GameEvent and GameTestEvent delegates
 * are subscribed in Initialize and removed in Dispose, and they drive the state from outside
 * (level complete, out of bounds, time up, restarts). Timed steps run as coroutines on the
 * AsyncProcessor. A game over ends in either rate-us, revive-for-video, or an interstitial plus
 * the game-over menu.
 */
using ModestTree;
using System.Collections;
using UnityEngine;
using Zenject;

namespace QuickGolf
{
    public class GameController : IInitializable, ITickable, System.IDisposable
    {
        /// <summary>
        /// Counts levels reached in this run. It starts at 1, grows by one per completed non-test
        /// level, is reset to 1 by RestartGame, and is compared with the best score at game over.
        /// </summary>
        public int LevelScore { get; private set; }
        public InitData InitDataObj { get; private set; }

        /// <summary>
        /// Filled by Zenject field injection after the constructor runs, so it cannot be used
        /// inside the constructor.
        /// </summary>
        [Inject]
        private MenuHandler menuHandler;

        private GameStates state = GameStates.WaitingToStart;    //Dynamic member, used to control outwith states
        /// <summary>
        /// The state last handled. UpdateGameOver does its bookkeeping only while this differs from
        /// state, so each game over is counted once.
        /// </summary>
        private GameStates stateCheck = GameStates.WaitingToStart;

        private Settings settings;

        private Ball ball;
        private PunchCursor punchCursor;
        private AsyncProcessor asyncProcessor;
        private CameraCtrl cameraCtrl;
        private LevelsManager levelManager;
        private ThemesController themeCtrl;

        /// <summary>
        /// GameOversCount values at the last revive offer and at the last interstitial shown.
        /// </summary>
        private int reviveCount;
        private int interAdCount;

        /// <summary>
        /// Seconds a ShowText message stays up before the delayed level or game-over step runs.
        /// </summary>
        private const float timeTxtState = 1.2f;
        /// <summary>
        /// The pending wait before the game-over menus; a restart stops it.
        /// </summary>
        private Coroutine gameOverMenus;

        public GameController(Settings settings, Ball ball, PunchCursor punchCursor, AsyncProcessor asyncProcessor,
                            CameraCtrl cameraCtrl, LevelsManager levelManager)
        {
            this.settings = settings;
            this.ball = ball;
            this.punchCursor = punchCursor;
            this.asyncProcessor = asyncProcessor;
            this.cameraCtrl = cameraCtrl;
            this.levelManager = levelManager;
        }

        public void Initialize()
        {
            LevelScore = 1;
            stateCheck = state;

            InitDataObj = new InitData();
            if (InitDataObj == null)
            {
                Debug.LogError("InitDataObj is null");
            }
            if (InitDataObj.Ads.isAdmobEnabled)
            {
                AdsCtrl.GetInstance().InitAdmob(InitDataObj);
            }

            // Seeding both with the stored count makes ad spacing start from this launch. For
            // example, 5 stored game overs and interAdChance 3 let the first interstitial show at
            // count 8.
            reviveCount = PrefsCenter.GameOversCount;
            interAdCount = PrefsCenter.GameOversCount;

            // Only on the first launch is sound switched on and the flag set, so later launches
            // keep the player's choice.
            if (!PrefsCenter.IsNotFirstEnter)
            {
                PrefsCenter.IsSoundOn = true;
                PrefsCenter.IsNotFirstEnter = true;
            }

            //GameEvents
            GameEvent.OnLevelComplete += LevelComplete;
            GameEvent.OnGameOverFromClose += GameOverFromClose;
            GameEvent.OnRestartLevel += RestartLevel;
            GameEvent.OnOutOfBounds += OutOfBounds;
            GameEvent.OnTimeUp += TimeUp;
            GameEvent.OnNewSpot += NewSpot;
            GameEvent.OnRestartGame += RestartGame;

            //GameTestEvents
            GameTestEvent.RestartNewGame += RestartGame;
            GameTestEvent.RestartLevel += TestRestartLevel;
            GameTestEvent.GameOver += TestGameOver;
            GameTestEvent.OnTimeUp += TimeUp;
            GameTestEvent.OutOfBounds += OutOfBounds;
            GameTestEvent.GameOverWithGift += GameOverWithGift;
            GameTestEvent.GameOverWithVideo += GameOverWithVideo;
            GameTestEvent.LevelComplete += LevelComplete;
        }

        /// <summary>
        /// Called by Zenject when the scene's container goes, so the static events drop this controller.
        /// </summary>
        public void Dispose()
        {
            GameEvent.OnLevelComplete -= LevelComplete;
            GameEvent.OnGameOverFromClose -= GameOverFromClose;
            GameEvent.OnRestartLevel -= RestartLevel;
            GameEvent.OnOutOfBounds -= OutOfBounds;
            GameEvent.OnTimeUp -= TimeUp;
            GameEvent.OnNewSpot -= NewSpot;
            GameEvent.OnRestartGame -= RestartGame;

            GameTestEvent.RestartNewGame -= RestartGame;
            GameTestEvent.RestartLevel -= TestRestartLevel;
            GameTestEvent.GameOver -= TestGameOver;
            GameTestEvent.OnTimeUp -= TimeUp;
            GameTestEvent.OutOfBounds -= OutOfBounds;
            GameTestEvent.GameOverWithGift -= GameOverWithGift;
            GameTestEvent.GameOverWithVideo -= GameOverWithVideo;
            GameTestEvent.LevelComplete -= LevelComplete;
        }

        public void Tick()
        {
            // Debug keys: R restarts the level with coins reactivated, and Space forces an
            // interstitial without the spacing checks.
            if (Input.GetKeyDown(KeyCode.R)) RestartLevel(true);
            if (Input.GetKeyDown(KeyCode.Space)) InterstitialAdShowTest();

            switch (state)
            {
                case GameStates.WaitingToStart:
                    StartingState();
                    break;

                case GameStates.Playing:
                    UpdatePlaying();
                    break;

                case GameStates.GameOver:
                    UpdateGameOver();
                    break;

                default:
                    Assert.That(false);     //Assert which always fail
                    break;
            }
        }

        private void StartingState()
        {
            // Runs for a single tick: it sets up ball and menus, then moves state to Playing and
            // syncs stateCheck with it.
            ball.ChangeState(BallStates.Start);
            // The cursor is switched to Rotate only if hidden, so a cursor already in Rotate or
            // Power is left alone.
            if (punchCursor.CurrentState == PunchStates.NotShown) punchCursor.ChangeState(PunchStates.Rotate);

            // InGameStart is entered first and then replaced at once: by the tutorial until it is
            // passed, otherwise by the timer menu.
            menuHandler.ChangeState(MenuStates.InGameStart);
            if (!PrefsCenter.IsTutorialPassed) menuHandler.ChangeState(MenuStates.Tutorial);
            else menuHandler.ChangeState(MenuStates.InGameTimer);

            state = GameStates.Playing;
            stateCheck = state;
        }

        private void UpdatePlaying()
        {
            //Invert rotation
            if (punchCursor.CurrentState == PunchStates.Rotate && Input.GetMouseButtonDown(0))
                punchCursor.ChangeState(PunchStates.Power);

            //Punch to other state
            if (Input.GetMouseButtonUp(0) && punchCursor.CurrentState == PunchStates.Power)
            {
                // A shot needs a full press and release. Pressing in Rotate moved the cursor to
                // Power, and releasing in Power hides it and punches the ball.
                punchCursor.ChangeState(PunchStates.NotShown);
                ball.ChangeState(BallStates.Punched);
            }
        }

        private void UpdateGameOver()
        {
            // True only on the first GameOver tick after a game-over event. After that stateCheck
            // equals state, and nothing repeats until a restart and a new game over.
            if (state != stateCheck)
            {
                // Counted here, on the first GameOver tick, before the delayed menu checks in
                // WaitAndBeforGameOverMenus read the count timeTxtState seconds later.
                PrefsCenter.GameOversCount++;
                // The best score keeps the highest LevelScore reached.
                if (PrefsCenter.LvlBestScore < LevelScore) PrefsCenter.LvlBestScore = LevelScore;
                ball.ChangeState(BallStates.Dead);
                punchCursor.ChangeState(PunchStates.NotShown);
                stateCheck = state;
            }
        }

        private void LevelComplete(bool isGroundTouch)
        {
            // isGroundTouch true gives the text Hole in one; false gives Chip in.
            string text = (isGroundTouch) ? "Hole in one" : "Chip in";
            menuHandler.ChangeState(MenuStates.ShowText, text);

            // On a test level only the text is shown; score, level and camera stay as they are.
            if (!levelManager.IsLevelTest)
            {
                LevelScore++;
                levelManager.LevelNext();
                // After timeTxtState seconds the menu returns to InGameStart and the camera moves
                // to the level LevelNext selected.
                asyncProcessor.StartCoroutine(WaitAndLevelComplete(timeTxtState));
            }
        }

        private IEnumerator WaitAndLevelComplete(float waitTime)
        {
            yield return new WaitForSeconds(waitTime);
            menuHandler.ChangeState(MenuStates.InGameStart);
            cameraCtrl.MoveToCurrentLevel();
        }

        private void RestartGame()
        {
            LevelScore = 1;
            levelManager.RestartNewGame();
            RestartState();
            cameraCtrl.SetToCurrentLevel();
        }

        private void RestartLevel(bool isReActiveCoin)
        {
            // Restarts the same level, passing isReActiveCoin through to LevelsManager.
            levelManager.RestartLevel(levelManager.CurrentLevel, isReActiveCoin);
            RestartState();
        }

        private void RestartState()
        {
            // WaitingToStart makes the next Tick run StartingState, which shows the tutorial or
            // timer and returns to Playing.
            state = GameStates.WaitingToStart;
            // Stops the pending game-over wait so it cannot open menus over the restarted level.
            // Only the most recently started wait is held.
            if (gameOverMenus != null) asyncProcessor.StopCoroutine(gameOverMenus);
            ball.ChangeState(BallStates.Start);
            punchCursor.ChangeState(PunchStates.NotShown);
            menuHandler.ChangeState(MenuStates.InGameStart);
        }

        private void GameOverFromClose()
        {
            // Closing goes straight to the game-over menu, with no wait and no rate-us or revive
            // checks. The interstitial here follows the same spacing rule as elsewhere.
            state = GameStates.GameOver;
            if (settings.IsInterAdWhenBtnClose) InterstitialAdShow();

            // The bool handed to the GameOver menu is the inspector flag for bonuses.
            if (settings.IsBonusesInMenuGameover)
                menuHandler.ChangeState(MenuStates.GameOver, true);
            else
                menuHandler.ChangeState(MenuStates.GameOver, false);
        }

        private void OutOfBounds()
        {
            menuHandler.ChangeState(MenuStates.ShowText, "Out of bounds"); //Before so that sound had higher priority
            if (settings.ClipGameOver != null)
                menuHandler.AudioSource.PlayOneShot(settings.ClipGameOver, settings.VolumeGameOver);

            // Setting GameOver makes the next Tick run the bookkeeping, while the menus wait
            // timeTxtState seconds so the message can be read.
            state = GameStates.GameOver;
            // Kept so RestartState can stop it.
            gameOverMenus = asyncProcessor.StartCoroutine(WaitAndBeforGameOverMenus(timeTxtState));
        }

        private void TimeUp()
        {
            menuHandler.ChangeState(MenuStates.ShowText, "Time is up"); //Before so that sound had higher priority
            if (settings.ClipGameOver != null)
                menuHandler.AudioSource.PlayOneShot(settings.ClipGameOver, settings.VolumeGameOver);

            // Same path as OutOfBounds with a different message.
            state = GameStates.GameOver;
            gameOverMenus = asyncProcessor.StartCoroutine(WaitAndBeforGameOverMenus(timeTxtState));
        }

        private IEnumerator WaitAndBeforGameOverMenus(float waitTime)
        {
            // After the wait, at most one of rate-us or revive is opened. If neither is, an
            // interstitial may show and the GameOver menu opens with bonuses.
            yield return new WaitForSeconds(waitTime);

            //Check if BeforMenus is showing and interads may appear
            var isMenuStateSelect = false;

            //Check if rateUs should be shown
            if (PrefsCenter.GameOversCount >= InitDataObj.Rate.showAfter && !PrefsCenter.IsRateUs
                                                                         && !isMenuStateSelect && InitDataObj.Rate.isEnabled)
            {
                // Rate-us is offered once, after showAfter game overs and only when enabled;
                // IsRateUs blocks it from then on.
                menuHandler.ChangeState(MenuStates.RateUs);
                PrefsCenter.IsRateUs = true;
                isMenuStateSelect = true;
            }

            //Check if Revive4VideoState should be shown
            if (LevelScore >= InitDataObj.Ads.revivePassedLevel && !isMenuStateSelect
               && InitDataObj.Ads.isUnityEnabled && Mathf.Abs(PrefsCenter.GameOversCount - reviveCount) >= InitDataObj.Ads.reviveShowEvery
               && AdsCtrl.GetInstance().IsUnityAdsReady())
            {
                // Revive needs LevelScore at least revivePassedLevel, Unity ads enabled and ready,
                // and reviveShowEvery game overs since the last offer. For example,
                // reviveShowEvery 2 with the last offer at count 4 allows the next one at count 6.
                reviveCount = PrefsCenter.GameOversCount;
                menuHandler.ChangeState(MenuStates.Revive4Video);
                isMenuStateSelect = true;
            }

            //Check interAd showing
            if (!isMenuStateSelect) InterstitialAdShow();

            if (!isMenuStateSelect) menuHandler.ChangeState(MenuStates.GameOver, true);
        }

        private void InterstitialAdShow()
        {
            // Shows an interstitial when AdMob is on and at least interAdChance game overs have
            // passed since the last one, then records the current count.
            if (Mathf.Abs(PrefsCenter.GameOversCount - interAdCount) >= InitDataObj.Ads.interAdChance && InitDataObj.Ads.isAdmobEnabled)
            {
                AdsCtrl.GetInstance().AdmobShowinterstitial();
                interAdCount = PrefsCenter.GameOversCount;
            }
        }

        private void InterstitialAdShowTest()
        {
            Debug.Log("InterstitialAdShowTest".StrColored(DebugColors.lime));
            AdsCtrl.GetInstance().AdmobShowinterstitial();
        }

        private void NewSpot()
        {
            // Starts a new shot: ball in its Start state, cursor rotating, timer menu up. The game
            // state is not changed.
            ball.ChangeState(BallStates.Start);
            punchCursor.ChangeState(PunchStates.Rotate);
            menuHandler.ChangeState(MenuStates.InGameTimer);
        }
        #region Tests
        private void TestRestartLevel()
        {
            RestartLevel(true);
        }

        private void TestGameOver()
        {
            // Test game-overs open the menu directly and set state, so the next Tick still counts
            // the game over, but no delayed menu checks run.
            menuHandler.ChangeState(MenuStates.GameOver);
            state = GameStates.GameOver;
        }

        private void GameOverWithGift()
        {
            PrefsCenter.GiftCount = PrefsCenter.GameOversCount - 100;
            menuHandler.ChangeState(MenuStates.GameOver, true);
            state = GameStates.GameOver;
        }

        private void GameOverWithVideo()
        {
            PrefsCenter.RewVideoCount = PrefsCenter.GameOversCount - 100;
            menuHandler.ChangeState(MenuStates.GameOver, true);
            state = GameStates.GameOver;
        }
        #endregion
        /// <summary>
        /// Inspector values bound as a single instance by QuickGolfInstaller; volumeGameOver is
        /// limited to 0..1 in the inspector.
        /// </summary>
        [System.Serializable]
        public class Settings
        {
            [SerializeField]
            private AudioClip clipGameOver;
            [SerializeField, Range(0, 1.0f)]
            private float volumeGameOver;

            [Space(5)]
            [SerializeField]
            private bool bonusesInMenuGameover;
            [SerializeField]
            private bool interAdWhenBtnClose;

            public AudioClip ClipGameOver { get { return clipGameOver; } }
            public float VolumeGameOver { get { return volumeGameOver; } }
            public bool IsBonusesInMenuGameover { get { return bonusesInMenuGameover; } }
            public bool IsInterAdWhenBtnClose { get { return interAdWhenBtnClose; } }
        }

        /// <summary>
        /// WaitingToStart lasts one tick, Playing lasts until a game-over event, and GameOver lasts
        /// until a restart.
        /// </summary>
        private enum GameStates
        {
            WaitingToStart = 0,
            Playing,
            GameOver
        }
    }

    /// <summary>
    /// Static hooks raised elsewhere in the game. Each starts as an empty lambda, so invoking one
    /// with no subscribers does not throw.
    /// </summary>
    public class GameEvent { 
        public static System.Action<bool> OnLevelComplete = (isGroundTouch) => { };
        public static System.Action OnGameOverFromClose = () => { };
        public static System.Action OnOutOfBounds = () => { };
        public static System.Action OnTimeUp = () => { };
        public static System.Action OnNewSpot = () => { };
        public static System.Action<bool> OnRestartLevel = (isReActiveCoin) => { };
        public static System.Action OnRestartGame = () => { };
    }
}
