using System;
using GoogleMobileAds.Api;
using UnityEngine.Advertisements;

namespace QuickGolf
{
    /// <summary>
    /// Single access point to the interstitial and rewarded video ads.
    /// </summary>
    public class AdsCtrl
    {
        /// <summary> Raised only when a rewarded video was watched to the end. </summary>
        public static Action OnRewVideoFinished = () => { };

        private const string rewardedVideoZone = "rewardedVideo";

        private static AdsCtrl instance;

        private string interstitialId;
        private InterstitialAd interstitial;

        public static AdsCtrl GetInstance()
        {
            if (instance == null)
                instance = new AdsCtrl();

            return instance;
        }

        public void InitAdmob(InitData data)
        {
            interstitialId = data.Ads.admobInterstitialId;
            LoadInterstitial();
        }

        /// <summary>
        /// Does nothing until InitAdmob has run and an ad is loaded; a shown interstitial cannot be
        /// shown again, so a new one is loaded.
        /// </summary>
        public void AdmobShowinterstitial()
        {
            if (interstitial != null && interstitial.IsLoaded())
            {
                interstitial.Show();
                LoadInterstitial();
            }
        }

        public bool IsUnityAdsReady()
        {
            return Advertisement.IsReady(rewardedVideoZone);
        }

        public void RewardedVideo()
        {
            Advertisement.Show(rewardedVideoZone, new ShowOptions
            {
                resultCallback = (result) =>
                {
                    if (result == ShowResult.Finished)
                        OnRewVideoFinished();
                }
            });
        }

        private void LoadInterstitial()
        {
            interstitial = new InterstitialAd(interstitialId);
            interstitial.LoadAd(new AdRequest.Builder().Build());
        }
    }
}
