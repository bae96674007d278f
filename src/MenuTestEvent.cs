/*
 * Holds static menu-event delegates, each preset to an empty lambda so invoking one before
 * anything subscribes is a no-op; ShowText carries a message and EarnCoins an integer amount.
 */
using System;
using UnityEngine;

namespace QuickGolf
{
    public class MenuTestEvent
    {
        #region Menu event
        //Just for test when theme is changing
        public static Action InGameStart = () => { };
        public static Action InGameTimer = () => { };
        public static Action GameOver = () => { };

        public static Action<string> ShowText = (message) => { };

        public static Action RateUs = () => { };
        public static Action Gift = () => { };
        public static Action<int> EarnCoins = (value) => { };
        public static Action ThemeShow = () => { };
        public static Action RewardedVideo = () => { };

        public static Action Tutorial = () => { };
        #endregion
    }
}
