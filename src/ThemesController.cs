/*
 * Loads theme definitions from JSON text assets and applies the chosen theme by retinting and
 * retexturing shared materials. It also sets the ball's gravity scale and physics material, tints
 * HUD elements, and hands coin ranges to Ball and LevelsManager. Initialize fills the theme list
 * and must precede InitAfterMenu, which assigns menu theme costs, applies the theme saved in
 * PrefsCenter, and then has LevelsManager revalue coins. Tick reapplies the theme whenever the
 * public currentTheme field changes. Restart and new-spot events restore the theme's ball
 * material, and Dispose removes all handlers from the static events.
 */
using System;
using UnityEngine;
using Zenject;
using System.Collections.Generic;

namespace QuickGolf
{
    public class ThemesController : ITickable, IInitializable, IDisposable
    {
        [Inject]
        Ball ball;
        [Inject]
        MenuHandler menuHandler;
        [Inject]
        LevelsManager levelManager;

        /// <summary>
        /// Holds only the themes whose JSON parsed to a non-null object.
        /// </summary>
        public List<Theme> ListThemes { get; set; } 

        PhysicsMaterial2D ballPhys;
        Settings settings;

        /// <summary>
        /// Last value Tick applied; it starts at Normal, so Tick ignores a currentTheme of Normal
        /// until it changes, while InitAfterMenu choosing Winter makes Tick apply Winter again on
        /// the next frame.
        /// </summary>
        ThemesType themeCheck;

        #region Constants
        private readonly string _mainTex = "_MainTex";
        /// <summary>
        /// Each stored path is passed to Tools.Between with these two strings, and the result goes
        /// to Resources.Load, which takes paths relative to a Resources folder without an
        /// extension.
        /// </summary>
        private readonly string _resources = "Resources/";
        private readonly string _dot = ".";
        #endregion
        public ThemesController(Settings settings)
        {
            this.settings = settings;
        }

        public enum ThemesType { Normal, Desert, Winter, Space }

        public void Initialize()
        {
            ListThemes = new List<Theme>();

            // LoadAll returns every TextAsset under this Resources path, and each is parsed as a
            // single Theme.
            TextAsset[] themesFile = Resources.LoadAll<TextAsset>(Constants._themesSettings);

            //Assets.Resources-ом вернет масив рандомных файлов, пришлось перебирать их, тк нет конкретного пути под один файл
            for (int i = 0; i < themesFile.Length; i++)
            {
                Theme theme = JsonUtility.FromJson<Theme>(themesFile[i].text);

                if (theme != null)
                    ListThemes.Add(theme);
            }

            // The two Reload overloads let events with and without a bool argument share the same
            // handling.
            GameEvent.OnRestartGame += Reload;
            GameEvent.OnRestartLevel += Reload;
            GameEvent.OnNewSpot += Reload;
            MenuEvent.OnThemeChange += SetTheme;
        }

        /// <summary>
        /// Called by Zenject when the scene's container goes, so the static events drop this controller.
        /// </summary>
        public void Dispose()
        {
            GameEvent.OnRestartGame -= Reload;
            GameEvent.OnRestartLevel -= Reload;
            GameEvent.OnNewSpot -= Reload;
            MenuEvent.OnThemeChange -= SetTheme;
        }

        public void InitAfterMenu()
        {
            //Якщо NULL, встановиться перша з ListTheme
            if (PrefsCenter.CurrentTheme == string.Empty || PrefsCenter.CurrentTheme == null)
                PrefsCenter.CurrentTheme = settings.FirstTheme.ToLower();
            
            //Set cost to Theme (should init before UI equipment)

            foreach (MenuTheme mTheme in menuHandler.MenuThemes)
            {
                foreach (Theme theme in ListThemes)
                {
                    // The first case-insensitive name match wins; menu themes without a matching
                    // JSON keep their cost.
                    if (mTheme.Name.ToLower() == theme.name.ToLower())
                    {
                        mTheme.SetCoins(theme.coinSetting.themeCost);
                        break;
                    }
                }
            }

            //Ставлю тему в зависимости от сохранения PrefsCenter
            foreach (ThemesType themeType in Enum.GetValues(typeof(ThemesType)))
            {
                // A saved name matching no ThemesType in lower case leaves currentTheme and the
                // materials unchanged.
                if (themeType.ToString().ToLower() == PrefsCenter.CurrentTheme)
                {
                    settings.currentTheme = themeType;
                    SetTheme(settings.currentTheme.ToString());

                    break;
                }
            }

            // Runs after SetTheme, so active play levels get coin values from the new CoinMin and
            // CoinMax.
            levelManager.CoinsSetUp();
        }

        public void Tick()
        {
            if (settings.currentTheme != themeCheck)
            {
                themeCheck = settings.currentTheme;
                SetTheme(settings.currentTheme.ToString());
            }
        }

        void Reload()
        {
            // Restores the material saved by the last successful SetTheme; before any theme is
            // set, ballPhys is still null.
            ball.ColliderBall.sharedMaterial = ballPhys;
        }
        void Reload(bool value)
        {
            ball.ColliderBall.sharedMaterial = ballPhys;
        }

        //Главный метод всех визуальных и игровых изменений
        void SetTheme(string themeName)
        {
            themeName = themeName.ToLower();
            Theme themeObj = null;

            foreach (Theme theme in ListThemes)
            {
                // Lower-case linear search; the first match wins.
                if (theme.name.ToLower() == themeName)
                {
                    themeObj = theme;
                    break;
                }
            }

            if (themeObj != null)
            {
                // Saved only once a theme is found, so an unknown name leaves the stored theme
                // unchanged.
                PrefsCenter.CurrentTheme = themeName;

                settings.GrassUpMat.color = themeObj.fieldsColors.colUp;
                settings.GrassMiddleMat.color = themeObj.fieldsColors.colMiddle;
                settings.ShadowMat.color = themeObj.fieldsColors.colShadow;
                settings.GroundMat.color = themeObj.fieldsColors.colGround;


                //Ambient Mat
                var backGTex = Resources.Load(Tools.Between(themeObj.textures.backG.pathTexture, _resources, _dot));
                settings.BackGMat.SetTexture(_mainTex, (Texture)backGTex);
                settings.BackGMat.color = themeObj.textures.backG.color;

                var themeObjTex = Resources.Load(Tools.Between(themeObj.textures.themeObj.pathTexture, _resources, _dot));
                settings.ThemeObjMat.SetTexture(_mainTex, (Texture)themeObjTex);
                settings.ThemeObjMat.color = themeObj.textures.themeObj.color;

                var environTex = Resources.Load(Tools.Between(themeObj.textures.environ.pathTexture, _resources, _dot));
                settings.EnvironMat.SetTexture(_mainTex, (Texture)environTex);
                settings.EnvironMat.color = themeObj.textures.environ.color;


                //Diff mats
                var flagTex = Resources.Load(Tools.Between(themeObj.textures.flag.pathTexture, _resources, _dot));
                settings.FlagMat.SetTexture(_mainTex, (Texture)flagTex);
                settings.FlagMat.color = themeObj.textures.flag.color;

                var holeAboveTex = Resources.Load(Tools.Between(themeObj.textures.holeAbove.pathTexture, _resources, _dot));
                settings.HoleAboveMat.SetTexture(_mainTex, (Texture)holeAboveTex);
                settings.HoleAboveMat.color = themeObj.textures.holeAbove.color;

                var holeUnderTex = Resources.Load(Tools.Between(themeObj.textures.holeUnder.pathTexture, _resources, _dot));
                settings.HoleUnderMat.SetTexture(_mainTex, (Texture)holeUnderTex);
                settings.HoleUnderMat.color = themeObj.textures.holeUnder.color;


                //Physics
                ball.RigidBall.gravityScale = themeObj.physics.Gravity;

                ball.ColliderBall.sharedMaterial = (PhysicsMaterial2D)Resources.Load(Tools.Between(themeObj.physics.pathBallPh2dMat, _resources, _dot));
                // Kept so Reload can put the same material back after a restart.
                ballPhys = ball.ColliderBall.sharedMaterial;


                //Menu
                menuHandler.TxtGameState.color = themeObj.menuSettings.colTxtGameState;
                menuHandler.TxtLevelNumb.color = themeObj.menuSettings.colTxtLevelHUD;
                settings.LabelLevel.color = themeObj.menuSettings.colTxtLevelHUD;

                menuHandler.Indicator.color = themeObj.menuSettings.colClockHUD;
                settings.ImgClock.color = themeObj.menuSettings.colClockHUD;

                ball.CoinsChipIn = themeObj.coinSetting.chipIn;
                // LevelsManager reads these on each RandomCoins draw, so levels valued later use
                // this range.
                levelManager.CoinMin = themeObj.coinSetting.min;
                levelManager.CoinMax = themeObj.coinSetting.max;
            }
            else
                Debug.LogError("Theme " + themeName + " doesnt exist");
        }

        [System.Serializable]
        public class Settings
        {
            /// <summary>
            /// Public and watched by Tick, which applies any change to it.
            /// </summary>
            public ThemesType currentTheme;

            [Space(5)]
            [SerializeField] string firstTheme;
            [SerializeField] UnityEngine.UI.Image imgClock;
            [SerializeField] UnityEngine.UI.Text labelLevel;

            [Header("Materials")]
            [SerializeField] Material grassUpMat;
            [SerializeField] Material grassMiddleMat;
            [SerializeField] Material shadowMat;
            [SerializeField] Material groundMat;

            [SerializeField] Material backGMat;
            [SerializeField] Material themeObjMat;
            [SerializeField] Material environMat;
            [SerializeField] Material flagMat;
            [SerializeField] Material holeAboveMat;
            [SerializeField] Material holeUnder;

            public string FirstTheme { get { return firstTheme; } }
            public UnityEngine.UI.Image ImgClock { get { return imgClock; } }
            public UnityEngine.UI.Text LabelLevel { get { return labelLevel; } }

            public Material GrassUpMat { get { return grassUpMat; } }
            public Material GrassMiddleMat { get { return grassMiddleMat; } }
            public Material ShadowMat { get { return shadowMat; } }
            public Material GroundMat { get { return groundMat; } }
            public Material BackGMat { get { return backGMat; } }
            public Material ThemeObjMat { get { return themeObjMat; } }
            public Material EnvironMat { get { return environMat; } }
            public Material FlagMat { get { return flagMat; } }
            public Material HoleAboveMat { get { return holeAboveMat; } }
            public Material HoleUnderMat { get { return holeUnder; } }
        }
    }
}
