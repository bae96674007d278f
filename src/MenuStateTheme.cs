/*
 * A menu state that shows the themes panel, buys themes with coins and selects them. Start shows
 * the panel and the coin count and calls MenuThemesStatus. It then records the theme whose state
 * is Active and subscribes to the back and theme-click events. Stop undoes the subscriptions and
 * hides the panel. Each Start must therefore be matched by a Stop, or the handlers run more than
 * once. A click either selects an owned theme or, if the player has enough coins, saves the
 * unlock, deducts the price and selects the theme. Otherwise it only plays a "not available"
 * sound. Selecting demotes the previous active theme, raises MenuEvent.OnThemeChange and saves the
 * name as PrefsCenter.CurrentTheme.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

namespace QuickGolf
{
    public class MenuStateTheme : MenuState
    {
        [Serializable]
        public class Settings
        {
            [SerializeField]
            private GameObject panelThemes;
            public GameObject PanelThemes
            {
                get { return panelThemes; }
            }

            [SerializeField]
            private Transform scrollViewContent;

            public Transform ScrollViewContent
            {
                get { return scrollViewContent; }
            }

            [SerializeField]
            private Text txtCoinsQTY;

            public Text TxtCoinsQTY
            {
                get { return txtCoinsQTY; }
            }

            [Space(10), SerializeField]
            private AudioClip notAvailable;

            public AudioClip NotAvailable
            {
                get { return notAvailable; }
            }

            [SerializeField, Range(0, 1)]
            private float volumeNotAvailable;

            public float VolumeNotAvailable
            {
                get { return volumeNotAvailable; }
            }

            [Space(5), SerializeField]
            private AudioClip openTheme;

            public AudioClip ClipOpenTheme
            {
                get { return openTheme; }
            }

            [SerializeField, Range(0, 1)]
            private float volumeOpenTheme;

            public float VolumeOpenTheme
            {
                get { return volumeOpenTheme; }
            }
        }

        private Settings settings;

        /// <summary>
        /// The theme currently marked Active. ThemeSelect demotes it before promoting another, so
        /// Start must have found one before any click is handled.
        /// </summary>
        private MenuTheme themeActive;

        public MenuStateTheme(Settings settings, MenuHandler menuHandler) : base(menuHandler)
        {
            this.settings = settings;
        }

        public override void Start()
        {
            menuHandler.BackGroundFaded.SetActive(true);
            settings.PanelThemes.SetActive(true);
            settings.TxtCoinsQTY.text = string.Empty + PrefsCenter.CoinsCount;

            // Called before the scan below, which reads the CurrentState values of
            // menuHandler.MenuThemes.
            menuHandler.MenuThemesStatus();

            foreach (MenuTheme item in menuHandler.MenuThemes)
            {
                if (item.CurrentState == MenuTheme.States.Active)
                {
                    themeActive = item;
                    break;
                }
            }

            // These subscriptions live until Stop removes them with the same delegates.
            MenuEvent.OnBackFromThemes += Back;
            MenuEvent.OnClickTheme += ThemeClick;
        }

        public override void Stop()
        {
            MenuEvent.OnBackFromThemes -= Back;
            MenuEvent.OnClickTheme -= ThemeClick;
            menuHandler.BackGroundFaded.SetActive(false);
            settings.PanelThemes.SetActive(false);
        }

        private void ThemeClick(Text themeName)
        {
            foreach (MenuTheme item in menuHandler.MenuThemes)
            {
                // The clicked label's text is matched to a theme name without regard to case. A
                // theme that is already Active matches no branch below, so clicking it does
                // nothing.
                if (item.Name.ToLower() == themeName.text.ToLower())
                {
                    if (item.CurrentState == MenuTheme.States.Select)
                    {
                        if (menuHandler.Click != null)
                        {
                            menuHandler.AudioSource.PlayOneShot(menuHandler.Click, menuHandler.VolumeClick);
                        }
                        ThemeSelect(item);
                    }
                    else if (item.CurrentState == MenuTheme.States.NeedCoins && PrefsCenter.CoinsCount >= item.CoinsNeed)
                    {
                        string isUnlocked = Constants._isUnlocked + item.Name.ToLower();
                        PlayerPrefsX.SetBool(isUnlocked, true);
                        PrefsCenter.CoinsCount -= item.CoinsNeed;
                        settings.TxtCoinsQTY.text = string.Empty + PrefsCenter.CoinsCount;
                        if (settings.ClipOpenTheme != null)
                        {
                            menuHandler.AudioSource.PlayOneShot(settings.ClipOpenTheme, settings.VolumeOpenTheme);
                        }
                        ThemeSelect(item);
                    }
                    else if (item.CurrentState == MenuTheme.States.NeedCoins && PrefsCenter.CoinsCount <= item.CoinsNeed && settings.NotAvailable != null)
                    {
                        menuHandler.AudioSource.PlayOneShot(settings.NotAvailable, settings.VolumeNotAvailable);
                    }
                    // Stops at the first name match. Any later theme with the same name is never
                    // considered.
                    break;
                }
            }
        }

        /// <summary>
        /// Demotes the old theme before promoting the new one, so exactly one theme shows the
        /// Active look. The new name is then broadcast and saved.
        /// </summary>
        private void ThemeSelect(MenuTheme menuTheme)
        {
            themeActive.ChangeState(MenuTheme.States.Select);
            themeActive = menuTheme;
            themeActive.ChangeState(MenuTheme.States.Active);
            MenuEvent.OnThemeChange(themeActive.Name);
            PrefsCenter.CurrentTheme = themeActive.Name;
        }

        /// <summary>
        /// Plays the click sound if one is set, then hands control to the GameOver menu state.
        /// </summary>
        private void Back()
        {
            if (menuHandler.Click != null)
            {
                menuHandler.AudioSource.PlayOneShot(menuHandler.Click, menuHandler.VolumeClick);
            }
            menuHandler.ChangeState(MenuStates.GameOver);
        }
    }
}
