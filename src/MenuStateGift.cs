/*
 * Runs the gift screen. A tap on the gift plays a squash-and-stretch sequence, then a circle grows
 * with a coin sound, and the state hands a random coin amount to EarnCoins. The timing runs as
 * chained coroutines on menuHandler.Async, started from OpenGift. Start stores the gift and circle
 * scales, and Stop kills the tweens and restores them, so the next showing starts at the same
 * size. A GetCoins event while this screen is current goes straight back to the game-over state.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;

namespace QuickGolf
{
    public class MenuStateGift : MenuState
    {
        #region Nested class
        [Serializable]
        public class Settings
        {
            [SerializeField] GameObject panelGift;              public GameObject PanelGift { get { return panelGift; } }

            [SerializeField] GameObject gift;                   public GameObject Gift { get { return gift; } }

            [SerializeField] GameObject circleGift;             public GameObject CircleGift { get { return circleGift; } }

            [Space(5), SerializeField] AudioClip coinsGet;      public AudioClip ClipCoinsGet { get { return coinsGet; } }

            [SerializeField, Range(0, 1)] float volumeCoinsGet; public float VolumeCoinsGet { get { return volumeCoinsGet; } }

            [Space(5), Header("Coins range"), SerializeField] int minCoins;  public int MinCoins { get { return minCoins; } }
            [SerializeField] int maxCoins;  public int MaxCoins { get { return maxCoins; } }
        }
        #endregion

        private Settings settings;

        /// <summary>
        /// These are the scales as found when Start runs; Stop restores them after the tweens have
        /// grown them.
        /// </summary>
        private Vector3 giftOrgScale;
        private Vector3 circleOrgScale;
        /// <summary>
        /// Guards OpenGift so repeated taps start only one animation and one payout chain; Stop
        /// clears it, which also ends a chain still waiting.
        /// </summary>
        private bool isClickOnGift;
        private Sequence seq;
        private Tweener circleTween;

        public MenuStateGift(Settings settings, MenuHandler menuHandler) : base(menuHandler)
        {
            this.settings = settings;
        }

        public Transform GiftTrans { get { return settings.Gift.transform; } }

        public override void Start()
        {
            giftOrgScale = GiftTrans.localScale;
            circleOrgScale = settings.CircleGift.transform.localScale;

            settings.CircleGift.SetActive(false);

            settings.PanelGift.SetActive(true);
            menuHandler.BackGroundFaded.SetActive(true);
            settings.Gift.SetActive(true);

            MenuEvent.OnGiftOpen += OpenGift;
            MenuEvent.OnGetCoins += GetCoins;
        }

        void OpenGift()
        {
            if (!isClickOnGift)
            {
                // All four targets come from the scale at the moment of the tap, not from the
                // previous step, because the sequence has not run yet. From (1, 1, 1) the gift
                // goes to about (0.63, 0.83), (1.6, 1.5), (0.67, 0.59) and finally (2.2, 2.4), at
                // 0.3 s per step and 1.2 s in all.
                seq = DOTween.Sequence();

                seq.Append(GiftTrans.DOScale(new Vector3(GiftTrans.localScale.x / 1.6f,
                                                         GiftTrans.localScale.y / 1.2f,
                                                         GiftTrans.localScale.z), 0.3f));
                seq.Append(GiftTrans.DOScale(new Vector3(GiftTrans.localScale.x * 1.6f,
                                                         GiftTrans.localScale.y * 1.5f,
                                                         GiftTrans.localScale.z), 0.3f));
                seq.Append(GiftTrans.DOScale(new Vector3(GiftTrans.localScale.x / 1.5f, 
                                                         GiftTrans.localScale.y / 1.7f,
                                                         GiftTrans.localScale.z), 0.3f));
                seq.Append(GiftTrans.DOScale(new Vector3(GiftTrans.localScale.x * 2.2f,
                                                         GiftTrans.localScale.y * 2.4f,
                                                         GiftTrans.localScale.z), 0.3f));

                // The circle starts at 1.1 s, just before the last squash step ends at 1.2 s.
                menuHandler.Async.StartCoroutine(WaitAndCircleAppear(1.1f));

                isClickOnGift = true;
            }
        }

        IEnumerator WaitAndCircleAppear(float waitTime)
        {
            yield return new WaitForSeconds(waitTime);
            if (!isClickOnGift) yield break;

            float duration = 0.4f;

            settings.CircleGift.SetActive(true);

            Vector3 scaleBefore = settings.CircleGift.transform.localScale;
            // Grows the circle from its current scale to 8 times wider and 6 times taller over 0.4
            // s; Stop's restore keeps this from compounding across showings.
            circleTween = settings.CircleGift.transform.DOScale(new Vector3(scaleBefore.x * 8f, scaleBefore.y * 6f, scaleBefore.z), duration);

            // Measured from the circle's start, the clip plays at 0.1 s and the state changes at
            // 0.5 s, which is 1.2 s and 1.6 s after the tap.
            menuHandler.Async.StartCoroutine(WaitAndPlayClip(duration - 0.3f));
            // The coroutines run on menuHandler.Async and outlive this state, so each checks
            // isClickOnGift after its wait.
            menuHandler.Async.StartCoroutine(WaitAndStopState(duration + 0.1f));
        }

        IEnumerator WaitAndPlayClip(float waitTime)
        {
            yield return new WaitForSeconds(waitTime);
            if (!isClickOnGift) yield break;

            menuHandler.AudioSource.PlayOneShot(settings.ClipCoinsGet, settings.VolumeCoinsGet);
        }

        IEnumerator WaitAndStopState(float waitTime)
        {
            yield return new WaitForSeconds(waitTime);
            if (!isClickOnGift) yield break;

            // The amount is drawn from the Settings range and reaches EarnCoins as its coinsEarned
            // constructor argument.
            int rndCoins = Tools.RandomInt(settings.MinCoins, settings.MaxCoins);
            menuHandler.ChangeState(MenuStates.EarnCoins, rndCoins);
        }

        void GetCoins()
        {
            Debug.Log("GetCoins".StrColored(DebugColors.blue));

            menuHandler.ChangeState(MenuStates.GameOver);
        }

        public override void Update()
        {
        }

        public override void Stop()
        {
            MenuEvent.OnGiftOpen -= OpenGift;
            MenuEvent.OnGetCoins -= GetCoins;

            settings.PanelGift.SetActive(false);

            // Running tweens would go on scaling the gift and circle after the reset below.
            if (seq != null) seq.Kill();
            if (circleTween != null) circleTween.Kill();
            GiftTrans.localScale = giftOrgScale;
            settings.CircleGift.transform.localScale = circleOrgScale;

            isClickOnGift = false;
        }
    }
}
