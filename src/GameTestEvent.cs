/*
 * Holds static game-event delegates, each preset to an empty lambda so invoking one with no
 * subscribers does nothing instead of throwing; LevelComplete carries a bool.
 */
using System;
using UnityEngine;

namespace QuickGolf
{
    public class GameTestEvent
    {
        #region Game event
        public static Action RestartLevel = () => { };
        public static Action RestartNewGame = () => { };
        public static Action GameOver = () => { };
        public static Action GameOverWithGift = () => { };
        public static Action GameOverWithVideo = () => { };
        public static Action OutOfBounds = () => { };
        public static Action OnTimeUp = () => { };
        public static Action<bool> LevelComplete = (value) => { };
        #endregion
    }
}
