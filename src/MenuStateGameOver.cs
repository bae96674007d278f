/*
 * Runs the game-over screen. It fills in best level, coins and the level just reached, decides
 * whether to offer a gift or a rewarded-video bonus, flags an affordable theme, and wires the
 * screen's buttons. Start records each animated button's scale before any tween touches it. Stop
 * kills all tweens, removes every handler and restores those scales. Bonus timing lives in
 * PrefsCenter counters that are compared against GameOversCount.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

namespace QuickGolf
{
    public class MenuStateGameOver : MenuState
    {
        #region Nested class
        [Serializable]
        public class Settings
        {
            [SerializeField] GameObject panelGameOver;      public GameObject PanelGameOver { get { return panelGameOver; } }

            [SerializeField] Transform btnGift;             public Transform BtnGift { get { return btnGift; } }

            [SerializeField] Transform btnRewVideo;        public Transform BtnRewVideo { get { return btnRewVideo; } } 

            [SerializeField] Transform btnThemes;           public Transform BtnThemes { get { return btnThemes; } }

            [SerializeField] Text txtBestLvlNumb;           public Text TxtBestLvlNumb { get { return txtBestLvlNumb; } }

            [SerializeField] Text txtLvlAchieve;            public Text TxtLvlAchieve { get { return txtLvlAchieve; } }

            [SerializeField] Text txtCoinsQTY;              public Text TxtCoinsQTY { get { return txtCoinsQTY; } }

            [SerializeField] Image iconSound;               public Image IconSound { get { return iconSound; } }

            [SerializeField] Sprite soundOn;                public Sprite SoundOn { get { return soundOn; } }

            [SerializeField] Sprite soundOff;               public Sprite SoundOff { get { return soundOff; } }

            [Space(5), SerializeField, Range(1, 15)] int giftShowEvery; public int GiftShowEvery { get { return giftShowEvery; } }

            [SerializeField] GameObject signNewTheme; public GameObject SignNewTheme { get { return signNewTheme; } }

            [Space(5), SerializeField] string linkToLike; public string LinkToLike { get { return linkToLike; } }
        }
        #endregion

        private Settings settings;

        /// <summary>
        /// These are the scales as found when Start runs; Stop puts the buttons back to them after
        /// the looping scale tweens have changed them.
        /// </summary>
        private Vector3 initBtnGiftScale;
        private Vector3 initBtnRewVideoScale;
        private Vector3 initBtnThemeScale;

        private Sequence seqBonusAngles;
        private Sequence seqBonusScale;

        private Sequence seqThemeAngles;
        private Sequence seqThemeScale;

        /// <summary>
        /// Set from the bool passed through ChangeState, as RateUs does with true; when false,
        /// Start offers neither the gift nor the rewarded-video button.
        /// </summary>
        private bool useBonuses;
        private int giftCount;
        private int rewVideoCount;
        private string rewardedVideoZone;

        public MenuStateGameOver(Settings settings, MenuHandler menuHandler, bool useBonuses = false) : base(menuHandler)
        {
            this.settings = settings;
            this.useBonuses = useBonuses;
        }

        public override void Start()
        {
            initBtnGiftScale = settings.BtnGift.localScale;
            initBtnRewVideoScale = settings.BtnRewVideo.localScale;
            initBtnThemeScale = settings.BtnThemes.localScale;

            settings.BtnRewVideo.gameObject.SetActive(false);
            settings.BtnGift.gameObject.SetActive(false);
            settings.SignNewTheme.SetActive(false);
            settings.BtnThemes.localEulerAngles = Vector3.zero;

            settings.PanelGameOver.SetActive(true);
            menuHandler.BackGroundFaded.SetActive(true);

            settings.TxtBestLvlNumb.text = string.Empty + PrefsCenter.LvlBestScore;
            settings.TxtCoinsQTY.text = string.Empty + PrefsCenter.CoinsCount;
            settings.TxtLvlAchieve.text = "LEVEL " + menuHandler.LevelScore;

            settings.IconSound.sprite = PrefsCenter.IsSoundOn ? settings.SoundOn : settings.SoundOff;

            rewVideoCount = PrefsCenter.GameOversCount;

            // At most one bonus button shows per game over: the gift check runs first and, when it
            // fires, blocks the rewarded-video check.
            bool showBonus = false;

            if (useBonuses)
            {
                // The gap is counted in game overs since the gift last showed. With GiftShowEvery
                // 5, GameOversCount 12 and GiftCount 7 the gap is 5, so the gift shows and
                // GiftCount becomes 12; at 13 the gap is 1 and it stays hidden.
                if (Mathf.Abs(PrefsCenter.GameOversCount - PrefsCenter.GiftCount) >= settings.GiftShowEvery && !showBonus)
                {
                    showBonus = true;

                    settings.BtnGift.gameObject.SetActive(true);
                    BtnsAnimation(settings.BtnGift, initBtnGiftScale, 1.2f, seqBonusAngles, seqBonusScale);

                    PrefsCenter.GiftCount = PrefsCenter.GameOversCount;
                }

                // This uses the same gap rule with the ads data frequency, and only when Unity Ads
                // reports ready. RewVideoCount changes only when the button actually shows, so if
                // ads were not ready the gap carries over to the next game over.
                if (Mathf.Abs(PrefsCenter.GameOversCount - PrefsCenter.RewVideoCount) >= menuHandler.AdsDataObj.coinsRewFrequency && !showBonus 
                    && AdsCtrl.GetInstance().IsUnityAdsReady())
                {
                    showBonus = true;

                    PrefsCenter.RewVideoCount = PrefsCenter.GameOversCount;

                    settings.BtnRewVideo.gameObject.SetActive(true);
                    BtnsAnimation(settings.BtnRewVideo, initBtnRewVideoScale, 1.2f, seqBonusAngles, seqBonusScale);
                }
            }

            // Only the first theme that still needs coins and is affordable matters; break keeps a
            // second match from starting another animation on the same button.
            foreach (MenuTheme mt in menuHandler.MenuThemes)
            {
                if (mt.CurrentState == MenuTheme.States.NeedCoins && PrefsCenter.CoinsCount >= mt.CoinsNeed)
                {
                    settings.SignNewTheme.SetActive(true);
                    BtnsAnimation(settings.BtnThemes, initBtnThemeScale, 1.05f, seqThemeAngles, seqThemeScale); 
                    break;
                }
            }

            // Each handler added here has a matching removal in Stop.
            MenuEvent.OnBtnThemesShow += ClickBtnThemesShow;
            MenuEvent.OnBtnLike += ClickBtnLike;
            MenuEvent.OnBtnGift += ClickBtnGift;
            MenuEvent.OnBtnSound += BtnSound;

            MenuEvent.OnBtnRewVideo4Coins += RewardedVideoWatch;
            MenuEvent.OnBtnRestart += ClickBtnRestart;

            AdsCtrl.OnRewVideoFinished += RewVideoFinished;
        }

        public override void Update()
        {
        }

        public override void Stop()
        {
            // Clearing DOTween kills every running tween, including the endless button loops from
            // BtnsAnimation, before the scales below are restored; a live loop would otherwise
            // overwrite them.
            DOTween.Clear(false);

            MenuEvent.OnBtnThemesShow -= ClickBtnThemesShow;
            MenuEvent.OnBtnLike -= ClickBtnLike;
            MenuEvent.OnBtnGift -= ClickBtnGift;
            MenuEvent.OnBtnSound -= BtnSound;

            MenuEvent.OnBtnRewVideo4Coins -= RewardedVideoWatch;
            MenuEvent.OnBtnRestart -= ClickBtnRestart;

            AdsCtrl.OnRewVideoFinished -= RewVideoFinished;

            settings.BtnGift.localScale = initBtnGiftScale;
            settings.BtnRewVideo.localScale = initBtnRewVideoScale;
            settings.BtnThemes.localScale = initBtnThemeScale;

            menuHandler.BackGroundFaded.SetActive(false);
            settings.PanelGameOver.SetActive(false);
        }

        /// <summary>
        /// Turns the button to -24 degrees around Z and then starts two endless sequences. The
        /// first swings it to +24 and back to -24, 1.1 s per swing. The second pulses x and y from
        /// initScale up to initScale times scaler and back, 1.1 s each way; with (1, 1, 1) and 1.2
        /// it peaks at (1.2, 1.2, 1). Nothing outside keeps these sequences, so Stop's
        /// DOTween.Clear ends them.
        /// </summary>
        void BtnsAnimation(Transform trans, Vector3 initScale, float scaler, Sequence seqAngles, Sequence seqScale)
        {
            int eulerAngle = -24;

            trans.SetAngleZ(eulerAngle);
            Vector3 vectorPositive = new Vector3(trans.localRotation.x, trans.localRotation.y, -eulerAngle);
            Vector3 vectorNegative = new Vector3(trans.localRotation.x, trans.localRotation.y, eulerAngle);

            Vector3 attScale = new Vector3(initScale.x * scaler, initScale.y * scaler, initScale.z);

            float dur = 1.1f;
            seqAngles = DOTween.Sequence();

            seqAngles.Append(trans.DOLocalRotate(vectorPositive, dur));
            seqAngles.Append(trans.DOLocalRotate(vectorNegative, dur));
            seqAngles.SetLoops(-1);

            seqScale = DOTween.Sequence();
            seqScale.Append(trans.DOScale(attScale, dur));
            seqScale.Append(trans.DOScale(initScale, dur));
            seqScale.SetLoops(-1);
        }

        void RewardedVideoWatch()
        {
            if (menuHandler.Click != null)
                menuHandler.AudioSource.PlayOneShot(menuHandler.Click, menuHandler.VolumeClick);

            // The coins come later, when AdsCtrl raises OnRewVideoFinished.
            AdsCtrl.GetInstance().RewardedVideo();
        }

        void RewVideoFinished()
        {
            // The reward is a random amount between the ads data minimum and maximum, handed to
            // EarnCoins as its coinsEarned argument; the coins are added only when the player
            // confirms there.
            int coins = Tools.RandomInt(menuHandler.AdsDataObj.minCoins, menuHandler.AdsDataObj.maxCoins);
            menuHandler.ChangeState(MenuStates.EarnCoins, coins);
        }

        #region Button actions
        void ClickBtnThemesShow()
        {
            if (menuHandler.Click != null)
                menuHandler.AudioSource.PlayOneShot(menuHandler.Click, menuHandler.VolumeClick);

            menuHandler.ChangeState(MenuStates.ThemeShow);
        }

        void ClickBtnLike()
        {
            if (menuHandler.Click != null)
                menuHandler.AudioSource.PlayOneShot(menuHandler.Click, menuHandler.VolumeClick);

            // Opens the Android store page on Android and the iOS store page on every other
            // platform.
            Application.OpenURL(Application.platform == RuntimePlatform.Android ?
                                "https://play.google.com/store/apps/details?id=com.example.minigolf2d" : 
                                "https://itunes.apple.com/us/app/mini-golf-2d/id0000000000");
        }

        void ClickBtnRestart()
        {
            if (menuHandler.Click != null)
                menuHandler.AudioSource.PlayOneShot(menuHandler.Click, menuHandler.VolumeClick);

            GameEvent.OnRestartGame();
        }

        void BtnSound()
        {
            if (menuHandler.Click != null)
                menuHandler.AudioSource.PlayOneShot(menuHandler.Click, menuHandler.VolumeClick);

            // The toggle writes the stored flag, swaps the icon and mutes or unmutes the shared
            // AudioSource together, keeping all three in step; Start only sets the icon, taking it
            // from the stored flag.
            if (PrefsCenter.IsSoundOn)
            {
                PrefsCenter.IsSoundOn = false;

                settings.IconSound.sprite = settings.SoundOff;

                menuHandler.AudioSource.volume = 0f;
            }
            else
            {
                PrefsCenter.IsSoundOn = true;

                settings.IconSound.sprite = settings.SoundOn;

                menuHandler.AudioSource.volume = 1f;
            }
        }
        #endregion

        void ClickBtnGift()
        {
            if (menuHandler.Click != null)
                menuHandler.AudioSource.PlayOneShot(menuHandler.Click, menuHandler.VolumeClick);

            // The Gift state in turn moves to EarnCoins with a random amount.
            menuHandler.ChangeState(MenuStates.Gift);
        }
    }
}
