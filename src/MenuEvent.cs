/*
 * Bridges UI buttons to code. Each public method is a parameterless or single-argument target a
 * button can call, and it raises a matching static Action that other classes subscribe to. The
 * Actions start as empty lambdas, so a click with no listener does nothing instead of throwing.
 * Method and Action names differ in places; for example, BtnSoundOn raises OnBtnSound and
 * BtnCoins4RewVideo raises OnBtnRewVideo4Coins.
 */
using UnityEngine;
using UnityEngine.UI;
using Zenject;

namespace QuickGolf
{
    public class MenuEvent : MonoBehaviour
    {
        public static System.Action OnBtnClose = () => { };
        public static System.Action OnBtnLike = () => { };
        public static System.Action OnBtnGift = () => { };
        public static System.Action OnBtnThemesShow = () => { };

        public static System.Action OnGiftOpen = () => { };
        public static System.Action OnGetCoins = () => { };
        public static System.Action OnBtnRestart = () => { };
        public static System.Action OnBtnSound = () => { };
        public static System.Action OnBackFromThemes = () => { };
        public static System.Action OnRateUsYes = () => { };
        public static System.Action OnRateUsNo = () => { };
        public static System.Action OnBtnRewVideoOK = () => { };
        public static System.Action OnBtnRewVideoClose = () => { };
        public static System.Action OnBtnRewVideo4Coins = () => { };

        /// <summary>
        /// Carries the Text component of the clicked theme button to listeners.
        /// </summary>
        public static System.Action<Text> OnClickTheme = (Text strTheme) => { };
        /// <summary>
        /// Takes the theme name as a string; no method in this class raises it.
        /// </summary>
        public static System.Action<string> OnThemeChange = (string themeName) => { };

        /// <summary> Button "Close" in GameOver menu </summary>
        public void BtnClose()
        {
            OnBtnClose();
        }

        /// <summary> Button "Restart" is GameOver menu </summary>
        public void BtnRestart()
        {
            OnBtnRestart();
        }

        /// <summary> Button "Like" on menuStateThemes </summary>
        public void BtnLike()
        {
            OnBtnLike();
        }

        /// <summary> Button - gift in start menu </summary>
        public void BtnGift()
        {
            OnBtnGift();
        }

        /// <summary> Event on gift opened</summary>
        public void GiftOpen()
        {
            OnGiftOpen();
        }

        public void BtnGetCoins()
        {
            OnGetCoins();
        }

        public void BtnSoundOn()
        {
            OnBtnSound();
        }

        public void BtnCoins4RewVideo()
        {
            OnBtnRewVideo4Coins();
        }

        public void BtnRateUsYes()
        {
            OnRateUsYes();
        }

        public void BtnRateUsNo()
        {
            OnRateUsNo();
        }

        public void BtnThemeshow()
        {
            OnBtnThemesShow();
        }

        /// <summary>
        /// Passes on whatever Text the button was set to send.
        /// </summary>
        public void BtnTheme(Text strTheme)
        {
            OnClickTheme(strTheme);
        }

        public void BtnThemeBack()
        {
            OnBackFromThemes();
        }

        public void BtnRewVideoOK()
        {
            OnBtnRewVideoOK();
        }

        public void BtnRewVideoClose()
        {
            OnBtnRewVideoClose();
        }
    }
}
