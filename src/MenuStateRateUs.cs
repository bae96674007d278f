/*
 * Shows the rate-us panel and, whichever answer is given, moves on to game over with bonuses
 * enabled. Yes first opens the store link from RateDataObj: the iOS one on iPhone and the Android
 * one on every other platform.
 */
using System;
using UnityEngine;

namespace QuickGolf
{
    public class MenuStateRateUs : MenuState
    {
        #region Nested class
        [Serializable]
        public class Settings
        {
            [SerializeField] GameObject panelRateUs; public GameObject PanelRateUs { get { return panelRateUs; } }
        }
        #endregion

        private Settings settings;

        public MenuStateRateUs(Settings settings, MenuHandler menuHandler) : base(menuHandler)
        {
            this.settings = settings;
        }

        public override void Start()
        {
            menuHandler.BackGroundFaded.SetActive(true);
            settings.PanelRateUs.SetActive(true);

            MenuEvent.OnRateUsYes += RateYes;
            MenuEvent.OnRateUsNo  += RateNo;
        }

        public override void Stop()
        {
            MenuEvent.OnRateUsYes -= RateYes;
            MenuEvent.OnRateUsNo  -= RateNo;

            menuHandler.BackGroundFaded.SetActive(false);
            settings.PanelRateUs.SetActive(false);
        }

        void RateYes()
        {
            if (Application.platform == RuntimePlatform.IPhonePlayer)
            {
                Application.OpenURL(menuHandler.RateDataObj.urlIOS);
            }
            else
            {
                 Application.OpenURL(menuHandler.RateDataObj.urlAndroid);
            }
            
            // The true reaches MenuStateGameOver as useBonuses, so the next screen may offer the
            // gift or rewarded-video button.
            menuHandler.ChangeState(MenuStates.GameOver, true);
        }

        void RateNo()
        {
            settings.PanelRateUs.SetActive(false);
            menuHandler.ChangeState(MenuStates.GameOver, true);
        }
    }
}
