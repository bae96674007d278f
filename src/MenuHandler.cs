/*
 * Owns the menu state machine and the theme list. ChangeState stops the current MenuState, asks
 * MenuStateFactory for a new one with any extra arguments, and starts it; Tick forwards Update to
 * whichever state is current. Initialize first sets the menu volume and level label. It then wraps
 * each child of ThemesContent in a MenuTheme, lets ThemesController build on that list, and sets
 * each theme's status. Most properties expose inspector objects and GameController data so that
 * menu states can reach them through the handler.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using Zenject;

namespace QuickGolf
{
    public class MenuHandler : ITickable, IInitializable, System.IDisposable
    {
        /// <summary>
        /// Enum value of the current menu, set at the start of ChangeState before the old state
        /// stops.
        /// </summary>
        public MenuStates State { get; private set; }

        public GameObject PanelInGame { get { return settings.panelInGame; } }
        public List<MenuTheme> MenuThemes { get { return menuThemes; } }
        public GameObject BackGroundFaded { get { return settings.backGroundFade; } }
        public GameObject BtnClose { get { return settings.btnClose; } }
        public Text TxtGameState { get { return settings.TxtGameState; } }
        public Text TxtLevelNumb { get { return settings.TxtLevelNumb; } }
        public Image Indicator { get { return settings.indicator; } }
        public RectTransform Clock { get { return settings.clock; } }
        /// <summary>
        /// LevelScore and the ad and rate data are read through GameController. InitDataObj is
        /// created in its Initialize, so the data getters need that to have run.
        /// </summary>
        public int LevelScore { get { return gameCtrl.LevelScore; } }

        public AdsData AdsDataObj { get { return gameCtrl.InitDataObj.Ads; } }
        public RateData RateDataObj { get { return gameCtrl.InitDataObj.Rate; } }
        public AsyncProcessor Async { get; private set; }

        public AudioSource AudioSource { get { return settings.MenuAudioSrc; } }
        public AudioClip Click { get { return settings.Click; } }
        public float VolumeClick { get { return settings.VolumeClick; } }

        [Inject]
        private GameController gameCtrl;
        [Inject]
        private ThemesController themCtrl;

        private MenuSettings settings;
        private MenuState state;
        private MenuStateFactory stateFactory;
        /// <summary>
        /// One MenuTheme per child transform of ThemesContent, in child order; MenuThemesStatus
        /// unlocks the first one.
        /// </summary>
        private List<MenuTheme> menuThemes = new List<MenuTheme>();

        public MenuHandler(MenuSettings settings, MenuStateFactory stateFactory, AsyncProcessor asyncProcessor)
        {
            this.stateFactory = stateFactory;
            this.settings = settings;
            Async = asyncProcessor;
        }

        public void Initialize()
        {
            AudioSource.volume = (PrefsCenter.IsSoundOn ? 1 : 0);
            TxtLevelNumb.text = string.Empty + 1;  //First Lvl Now is an Id of GameOpener

            // Iterating a Transform visits its direct children.
            foreach (Transform tr in settings.ThemesContent)
            {
                menuThemes.Add(new MenuTheme(tr));
            }
            //Create Menu through themesCtrl
            themCtrl.InitAfterMenu();
            MenuThemesStatus();

            //Events test
            MenuTestEvent.InGameStart += InGameStart;
            MenuTestEvent.InGameTimer += InGameTimer;
            MenuTestEvent.GameOver += GameOver;
            MenuTestEvent.ShowText += ShowText;
            MenuTestEvent.RateUs += RateUs;
            MenuTestEvent.Gift += Gift;
            MenuTestEvent.EarnCoins += EarnCoins;
            MenuTestEvent.ThemeShow += ThemeShow;
            MenuTestEvent.RewardedVideo += RewardedVideo;
            MenuTestEvent.Tutorial += Tutorial;
        }

        /// <summary>
        /// Called by Zenject when the scene's container goes, so the static events drop this handler.
        /// </summary>
        public void Dispose()
        {
            MenuTestEvent.InGameStart -= InGameStart;
            MenuTestEvent.InGameTimer -= InGameTimer;
            MenuTestEvent.GameOver -= GameOver;
            MenuTestEvent.ShowText -= ShowText;
            MenuTestEvent.RateUs -= RateUs;
            MenuTestEvent.Gift -= Gift;
            MenuTestEvent.EarnCoins -= EarnCoins;
            MenuTestEvent.ThemeShow -= ThemeShow;
            MenuTestEvent.RewardedVideo -= RewardedVideo;
            MenuTestEvent.Tutorial -= Tutorial;
        }

        public void Tick()
        {
            // Forwards to the current state, which only ChangeState sets.
            state.Update();
        }

        private void Tutorial()
        {
            ChangeState(MenuStates.Tutorial);
        }

        private void RewardedVideo()
        {
            ChangeState(MenuStates.Revive4Video);
        }

        private void InGameTimer()
        {
            ChangeState(MenuStates.InGameTimer);
        }

        private void ThemeShow()
        {
            ChangeState(MenuStates.ThemeShow);
        }

        private void EarnCoins(int value)
        {
            ChangeState(MenuStates.EarnCoins, value);
        }

        private void GameOver()
        {
            ChangeState(MenuStates.GameOver);
        }

        private void InGameStart()
        {
            ChangeState(MenuStates.InGameStart);
        }

        private void ShowText(string message)
        {
            ChangeState(MenuStates.ShowText, message);
        }

        private void Gift()
        {
            ChangeState(MenuStates.Gift);
        }

        private void RateUs()
        {
            ChangeState(MenuStates.RateUs);
        }

        public void MenuThemesStatus()
        {
            //определить статус каждой темы при старте
            int counter = 0;
            // The theme matching CurrentTheme is Active, any other with its unlock flag set is
            // Select, and the rest are NeedCoins. For example, with themes A, B, C, B current and
            // only the first-theme flag stored: A is Select, B Active, C NeedCoins.
            foreach (MenuTheme item in MenuThemes)
            {
                string thName = Constants._isUnlocked + item.Name.ToLower();
                // Writes the first theme's unlock flag as true on every call, before the checks
                // below read it.
                if (counter == 0) PlayerPrefsX.SetBool(thName, true);

                if (item.Name.ToLower() == PrefsCenter.CurrentTheme)
                {
                    item.ChangeState(MenuTheme.States.Active);
                }
                else if (item.Name.ToLower() != PrefsCenter.CurrentTheme.ToLower() && PlayerPrefsX.GetBool(thName))
                {
                    item.ChangeState(MenuTheme.States.Select);
                }
                else
                {
                    item.ChangeState(MenuTheme.States.NeedCoins);
                }
                counter++;
            }
        }

        public void ChangeState(MenuStates state, params object[] constructorArgs)
        {
            State = state;

            if (this.state != null)
            {
                // The old state stops before the new one is created, so its cleanup runs first.
                this.state.Stop();
            }

            // constructorArgs go to the factory, for example a message string for ShowText or a
            // bool for GameOver.
            this.state = stateFactory.Create(state, constructorArgs);
            this.state.Start();
        }

        /// <summary>
        /// Inspector references for the shared menu UI; volumeClick is limited to 0..1 in the
        /// inspector.
        /// </summary>
        [System.Serializable]
        public class MenuSettings
        {
            [SerializeField]
            private AudioSource menuAudioSrc;
            [SerializeField]
            private AudioClip click;
            [SerializeField, Range(0, 1.0f)]
            private float volumeClick;

            [Space(5)]
            public GameObject panelInGame;
            public GameObject backGroundFade;
            public GameObject btnClose;
            [SerializeField]
            private Text txtGameState;
            public Text txtLevel;
            public RectTransform clock;
            public Image indicator;
            [SerializeField]
            private Text txtLevelNumb;

            [SerializeField]
            private Transform themesContent;

            public AudioSource MenuAudioSrc { get { return menuAudioSrc; } }
            public AudioClip Click { get { return click; } }
            public float VolumeClick { get { return volumeClick; } }
            public Text TxtLevelNumb { get { return txtLevelNumb; } }
            public Text TxtGameState { get { return txtGameState; } }
            public Transform ThemesContent { get { return themesContent; } }
        }
    }
}
