using System;
using UnityEngine;

namespace QuickGolf
{
    /// <summary>
    /// Ads and rate-us settings, read from Resources/InitData.json on construction.
    /// </summary>
    [Serializable]
    public class InitData
    {
        public AdsData Ads;
        public RateData Rate;

        public InitData()
        {
            JsonUtility.FromJsonOverwrite(Resources.Load<TextAsset>("InitData").text, this);
        }
    }
}
