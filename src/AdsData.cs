using System;

namespace QuickGolf
{
    /// <summary>
    /// Ad settings; the counts are numbers of game overs between two offers.
    /// </summary>
    [Serializable]
    public class AdsData
    {
        public bool isAdmobEnabled;
        public bool isUnityEnabled;
        public int revivePassedLevel;
        public int reviveShowEvery;
        public int interAdChance;
        public int coinsRewFrequency;
        public int minCoins;
        public int maxCoins;
        public string admobInterstitialId;
    }
}
