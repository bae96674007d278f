/*
 * A menu state that runs the first-play tutorial as three steps driven by the primary mouse
 * button. Start shows the in-game panel, close button, prompt text and hand animation, puts the
 * hand at the camera's x and begins at TouchAndHold. Update moves to Release on a press and to
 * EndTutorial on the following release. AnimCtrl puts each step on screen. At the end it hides the
 * prompt and hand and saves PrefsCenter.IsTutorialPassed, but leaves the menu state unchanged.
 * Stop unsubscribes the close handler and hides the tutorial visuals.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;
using Zenject;

namespace QuickGolf
{
    public class MenuStateTutorial : MenuState
    {
        /// <summary>
        /// Steps only move forward, in declaration order. Nothing goes back to an earlier step.
        /// </summary>
        private enum TutorialStates
        {
            TouchAndHold,
            Release,
            EndTutorial
        }

        [System.Serializable]
        public class Settings
        {
            [SerializeField]
            private Animator handGesture;
            public Animator HandGesture
            {
                get { return handGesture; }
            }
        }

        [Inject]
        private Ball ball;

        private TutorialStates state;

        private Settings settings;
        private Text TxtGameState
        {
            get { return menuHandler.TxtGameState; }
        }

        /// <summary>
        /// Names of bool parameters on the hand Animator. They must match the controller's
        /// parameter names exactly.
        /// </summary>
        private readonly string _isHold = "IsHold";
        private readonly string _isRelease = "IsRelease";

        public MenuStateTutorial(Settings settings, MenuHandler menuHandler) : base(menuHandler)
        {
            this.settings = settings;
        }

        public override void Start()
        {
            menuHandler.PanelInGame.SetActive(true);
            menuHandler.BtnClose.SetActive(true);
            TxtGameState.gameObject.SetActive(true);
            settings.HandGesture.gameObject.SetActive(true);
            // Centres the hand horizontally on the camera. Its y and z are left as authored.
            settings.HandGesture.transform.SetPosX(Camera.main.transform.position.x);
            state = TutorialStates.TouchAndHold;
            AnimCtrl(state);

            MenuEvent.OnBtnClose += ClickBtnClose;
        }

        /// <summary>
        /// Each step sets both Animator bools, so only one gesture animation is ever requested at a
        /// time.
        /// </summary>
        private void AnimCtrl(TutorialStates state)
        {
            this.state = state;
            switch (state)
            {
                case TutorialStates.TouchAndHold:
                    TxtGameState.text = "Touch and hold";
                    settings.HandGesture.SetBool(_isHold, true);
                    settings.HandGesture.SetBool(_isRelease, false);
                    break;
                case TutorialStates.Release:
                    TxtGameState.text = "Release";
                    settings.HandGesture.SetBool(_isHold, false);
                    settings.HandGesture.SetBool(_isRelease, true);
                    break;
                case TutorialStates.EndTutorial:
                    TxtGameState.gameObject.SetActive(false);
                    settings.HandGesture.gameObject.SetActive(false);
                    // Saved here rather than in Stop. Closing early through the close button does
                    // not mark the tutorial as passed.
                    PrefsCenter.IsTutorialPassed = true;
                    break;
                default:
                    break;
            }
        }

        public override void Update()
        {
            // Presses in any other step are ignored. Because of the else-if, a press and release
            // in the same frame only counts the press, and the tutorial then waits in Release for
            // the next release.
            if (Input.GetMouseButtonDown(0))
            {
                if (state == TutorialStates.TouchAndHold)
                {
                    state = TutorialStates.Release;
                    AnimCtrl(state);
                }
            }
            else if (Input.GetMouseButtonUp(0))
            {
                if (state == TutorialStates.Release)
                {
                    state = TutorialStates.EndTutorial;
                    AnimCtrl(state);
                }
            }
        }

        /// <summary>
        /// The step is not reset here. Start sets it back to TouchAndHold on the next entry.
        /// </summary>
        public override void Stop()
        {
            MenuEvent.OnBtnClose -= ClickBtnClose;
            menuHandler.PanelInGame.SetActive(false);
            TxtGameState.gameObject.SetActive(false);
            settings.HandGesture.gameObject.SetActive(false);
        }

        /// <summary>
        /// Plays the click sound if set, silences the ball's audio, then raises game over.
        /// </summary>
        private void ClickBtnClose()
        {
            if (menuHandler.Click != null)
            {
                menuHandler.AudioSource.PlayOneShot(menuHandler.Click, menuHandler.VolumeClick);
            }
            ball.AudioSource.volume = 0;
            GameEvent.OnGameOverFromClose();
        }
    }
}
