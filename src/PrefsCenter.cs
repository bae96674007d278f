using UnityEngine;

namespace QuickGolf
{
    /// <summary>
    /// Everything the game saves, kept in PlayerPrefs under the property's name.
    /// </summary>
    public static class PrefsCenter
    {
        public static bool IsSoundOn
        {
            get { return PlayerPrefsX.GetBool("IsSoundOn"); }
            set { PlayerPrefsX.SetBool("IsSoundOn", value); }
        }

        public static bool IsTutorialPassed
        {
            get { return PlayerPrefsX.GetBool("IsTutorialPassed"); }
            set { PlayerPrefsX.SetBool("IsTutorialPassed", value); }
        }

        public static bool IsNotFirstEnter
        {
            get { return PlayerPrefsX.GetBool("IsNotFirstEnter"); }
            set { PlayerPrefsX.SetBool("IsNotFirstEnter", value); }
        }

        public static bool IsRateUs
        {
            get { return PlayerPrefsX.GetBool("IsRateUs"); }
            set { PlayerPrefsX.SetBool("IsRateUs", value); }
        }

        public static int GameOversCount
        {
            get { return PlayerPrefs.GetInt("GameOversCount"); }
            set { PlayerPrefs.SetInt("GameOversCount", value); }
        }

        public static int LvlBestScore
        {
            get { return PlayerPrefs.GetInt("LvlBestScore"); }
            set { PlayerPrefs.SetInt("LvlBestScore", value); }
        }

        /// <summary> Game-over count when the gift was last shown. </summary>
        public static int GiftCount
        {
            get { return PlayerPrefs.GetInt("GiftCount"); }
            set { PlayerPrefs.SetInt("GiftCount", value); }
        }

        /// <summary> Game-over count when the coins video was last offered. </summary>
        public static int RewVideoCount
        {
            get { return PlayerPrefs.GetInt("RewVideoCount"); }
            set { PlayerPrefs.SetInt("RewVideoCount", value); }
        }

        public static int CoinsCount
        {
            get { return PlayerPrefs.GetInt("CoinsCount"); }
            set { PlayerPrefs.SetInt("CoinsCount", value); }
        }

        /// <summary> Lower-case theme name; empty until a theme is set. </summary>
        public static string CurrentTheme
        {
            get { return PlayerPrefs.GetString("CurrentTheme", string.Empty); }
            set { PlayerPrefs.SetString("CurrentTheme", value); }
        }
    }
}
