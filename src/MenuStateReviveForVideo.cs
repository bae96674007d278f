/*
 * Offers to revive the player for watching a rewarded video. The OK button asks AdsCtrl to play
 * the video. When AdsCtrl reports that it finished, the level restarts through GameEvent rather
 * than through a menu state change. Closing the panel goes to game over with no extra argument.
 */
using System;
using UnityEngine;

namespace QuickGolf
{
    public class MenuStateReviveForVideo : MenuState
    {
        #region Nested class

        [Serializable]
        public class Settings
        {
            [SerializeField] GameObject panelReviveVideo;   public GameObject PanelReviveVideo { get { return panelReviveVideo; } }
        }
        #endregion

        Settings settings;

        private string rewardedVideoZone;

        public MenuStateReviveForVideo(Settings settings, MenuHandler menuHandler) : base(menuHandler)
        {
            this.settings = settings;
        }

        public override void Start()
        {
            Debug.Log("RewardedVideo Start".StrColored(DebugColors.blue));

            menuHandler.BackGroundFaded.SetActive(true);
            settings.PanelReviveVideo.SetActive(true);

            MenuEvent.OnBtnRewVideoOK += RewardedVideoWatch;
            MenuEvent.OnBtnRewVideoClose += RewVideoClose;

            // The game-over screen listens to the same event; each removes its handler in Stop, so
            // a finished video revives the player here and pays coins there.
            AdsCtrl.OnRewVideoFinished += RewVideoFinished;
        }

        public override void Stop()
        {
            MenuEvent.OnBtnRewVideoOK -= RewardedVideoWatch;
            MenuEvent.OnBtnRewVideoClose -= RewVideoClose;

            AdsCtrl.OnRewVideoFinished -= RewVideoFinished;

            menuHandler.BackGroundFaded.SetActive(false);
            settings.PanelReviveVideo.SetActive(false);
        }

        void RewardedVideoWatch()
        {
            AdsCtrl.GetInstance().RewardedVideo();
        }

        void RewVideoFinished()
        {
            GameEvent.OnRestartLevel(false);
        }

        void RewVideoClose()
        {
            Debug.Log("RewVideoClose".StrColored(DebugColors.lime));

            menuHandler.ChangeState(MenuStates.GameOver);
        }
    }
}
