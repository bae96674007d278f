/*
 * Sets up the in-game screen for a level: the in-game panel and clock show, the faded background
 * and close button hide, the indicator fills to 1 and the level number appears. Stop hides only
 * the panel.
 */
using System;
using UnityEngine;

namespace QuickGolf
{
    public class MenuStateStart : MenuState
    {
        [Serializable]
        public class Settings
        {
            public Settings() { }
        }

        private Settings settings;

        public MenuStateStart(Settings settings, MenuHandler menuHandler) : base(menuHandler)
        {
            this.settings = settings;
        }

        public override void Start()
        {
            menuHandler.PanelInGame.SetActive(true);
            menuHandler.BackGroundFaded.SetActive(false);
            menuHandler.BtnClose.SetActive(false);
            menuHandler.Clock.gameObject.SetActive(true);

            menuHandler.Indicator.fillAmount = 1;
            menuHandler.TxtLevelNumb.text = string.Empty + menuHandler.LevelScore;
        }

        public override void Update()
        {
        }

        public override void Stop()
        {
            menuHandler.PanelInGame.SetActive(false);
        }
    }
}
