/*
 * A menu state that runs the on-screen countdown. Start shows the in-game panel and close button
 * and stores the clock's position. It then starts a coroutine on menuHandler.Async that lerps the
 * indicator's fillAmount down to 0 over TimeCountDown seconds. Each Update, once the fill drops
 * below StartShake, the tick sound starts once and the clock jitters around its stored position.
 * If the coroutine finishes, it stops the audio and raises GameEvent.OnTimeUp. Stop clears
 * isTimeShow so a running coroutine quits without raising it, and puts the clock back. The close
 * button mutes the ball and raises GameEvent.OnGameOverFromClose.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;
using Zenject;

namespace QuickGolf
{
    public class MenuStateTimerShow : MenuState
    {
        [System.Serializable]
        public class Settings
        {
            [SerializeField]
            private AudioClip clockTick;
            public AudioClip ClockTick
            {
                get { return clockTick; }
            }

            [Range(0, 1), SerializeField]
            private float clockVolume;
            public float ClockVolume
            {
                get { return clockVolume; }
            }

            [Space(5), SerializeField]
            private float timeCountDown;
            public float TimeCountDown
            {
                get { return timeCountDown; }
            }

            [SerializeField, Range(0.1f, 0.6f)]
            private float startShake;
            public float StartShake
            {
                get { return startShake; }
            }

            [SerializeField]
            private float shakeIntensity;
            public float ShakeIntensity
            {
                get { return shakeIntensity; }
            }
        }

        [Inject]
        private Ball ball;

        private Settings settings;
        /// <summary>
        /// The coroutine polls this each frame. Stop clears it, so an abandoned countdown ends
        /// without reporting time up.
        /// </summary>
        private bool isTimeShow;
        private float initFillAmount;

        /// <summary>
        /// False until the fill crosses StartShake. The tick sound therefore starts only once per
        /// Start, and Stop resets it.
        /// </summary>
        private bool canShake;
        /// <summary>
        /// Captured in Start. It is the centre of the shake and the position Stop restores.
        /// </summary>
        private Vector3 initPos;

        public MenuStateTimerShow(Settings settings, MenuHandler menuHandler) : base(menuHandler)
        {
            this.settings = settings;
        }

        public override void Start()
        {
            initPos = menuHandler.Clock.position;
            menuHandler.PanelInGame.SetActive(true);
            menuHandler.BackGroundFaded.SetActive(false);
            menuHandler.BtnClose.SetActive(true);
            isTimeShow = true;
            initFillAmount = 1;
            // The countdown starts from whatever fillAmount the indicator has now, not from a
            // fixed value.
            menuHandler.Async.StartCoroutine(ChangeFillAmount(menuHandler.Indicator, 0, settings.TimeCountDown));

            MenuEvent.OnBtnClose += ClickBtnClose;
        }

        public override void Update()
        {
            // Moves the clock to a random point within ShakeIntensity of initPos each frame and
            // keeps its own z. The shake stops once the fill reaches 0.
            if (menuHandler.Indicator.fillAmount > 0 && canShake)
            {
                Vector3 shake = initPos + Random.insideUnitSphere * settings.ShakeIntensity;
                menuHandler.Clock.position = new Vector3(shake.x, shake.y, menuHandler.Clock.position.z);
            }

            // Example: TimeCountDown 10, starting fill 1, StartShake 0.3. The fill passes 0.3
            // after 7 s, and the shake and tick run for the last 3 s. The volume is changed only
            // when sound is on.
            if (menuHandler.Indicator.fillAmount < settings.StartShake && !canShake)
            {
                if (settings.ClockTick != null)
                {
                    menuHandler.AudioSource.clip = settings.ClockTick;
                }
                if(PrefsCenter.IsSoundOn)
                {
                    menuHandler.AudioSource.volume = settings.ClockVolume;
                }
                menuHandler.AudioSource.Play();
                canShake = true;
            }
        }

        public override void Stop()
        {
            MenuEvent.OnBtnClose -= ClickBtnClose;
            isTimeShow = false;
            menuHandler.PanelInGame.SetActive(false);
            // Stopping the source and clearing its clip ends any tick still playing when the state
            // is left early.
            menuHandler.AudioSource.Stop();
            menuHandler.AudioSource.clip = null;
            canShake = false;
            menuHandler.Clock.position = initPos;
        }

        private void ClickBtnClose()
        {
            if (menuHandler.Click != null)
            {
                menuHandler.AudioSource.PlayOneShot(menuHandler.Click, menuHandler.VolumeClick);
            }
            // The ball's audio is silenced before game over is raised.
            ball.AudioSource.volume = 0;
            GameEvent.OnGameOverFromClose();
        }

        private IEnumerator ChangeFillAmount(Image target, float desireFillAmount, float duration)
        {
            float startFillAmount = target.fillAmount;
            float timeElapsed = 0f;
            // t = timeElapsed / duration. With duration 10 and a start of 1, the fill is 0.75
            // after 2.5 s. If duration is 0 or less, the loop is skipped and OnTimeUp fires at
            // once.
            while (timeElapsed < duration)
            {
                if (!isTimeShow)
                {
                    yield break;
                }
                timeElapsed += Time.deltaTime;
                target.fillAmount = Mathf.Lerp(startFillAmount, desireFillAmount, timeElapsed / duration);
                // Each step waits for the end of the frame, so the fill advances by one frame's
                // deltaTime at a time.
                yield return new WaitForEndOfFrame();
            }
            // Reached only by a countdown that ran to the end. Early exits return at the yield
            // break above.
            menuHandler.AudioSource.Stop();
            menuHandler.AudioSource.clip = null;
            GameEvent.OnTimeUp();
        }
    }
}
