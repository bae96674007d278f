/*
 * Shows the coins a reward earned on a faded panel and, once the player confirms through
 * OnGetCoins, adds them to the saved coin total and returns to the game-over screen. The amount
 * arrives as the int constructor argument passed through ChangeState. Start adds the OnGetCoins
 * handler, and Stop removes it and hides the panel again.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

namespace QuickGolf
{
    public class MenuStateEarnCoins : MenuState
    {
        [Serializable]
        public class Settings
        {
            [SerializeField] Text txtEarnedCoins;               public Text TxtEarnedCoins { get { return txtEarnedCoins; } }

            [SerializeField] GameObject panelCoinsEarned;       public GameObject PanelCoinsEarned { get { return panelCoinsEarned; } }

            [SerializeField] AudioClip getCoins;                public AudioClip ClipGetCoins { get { return getCoins; } }

            [SerializeField, Range(0, 1)] float volumeGetCoins; public float VolumeGetCoins { get { return volumeGetCoins; } }
        }

        private Settings settings;
        private int coinsEarned;

        public MenuStateEarnCoins(Settings settings, MenuHandler menuHandler, int coinsEarned): base(menuHandler)
        {
            this.settings = settings;
            this.coinsEarned = coinsEarned;
        }

        public override void Start()
        {
            menuHandler.BackGroundFaded.SetActive(true);
            settings.PanelCoinsEarned.SetActive(true);
            settings.TxtEarnedCoins.text = string.Empty + coinsEarned;

            MenuEvent.OnGetCoins += GetCoins;
        }

        private void GetCoins()
        {
            // The total rises before the state change, so the game-over screen, which reads
            // CoinsCount in its Start, shows the new sum.
            PrefsCenter.CoinsCount += coinsEarned;
            menuHandler.ChangeState(MenuStates.GameOver);
            menuHandler.AudioSource.PlayOneShot(settings.ClipGetCoins, settings.VolumeGetCoins);
        }

        public override void Stop()
        {
            MenuEvent.OnGetCoins -= GetCoins;

            settings.PanelCoinsEarned.SetActive(false);
            menuHandler.BackGroundFaded.SetActive(false);
        }
    }
}
