using System;

namespace QuickGolf
{
    /// <summary>
    /// Rate-us prompt: shown once after showAfter game overs, linking to the platform's store page.
    /// </summary>
    [Serializable]
    public class RateData
    {
        public bool isEnabled;
        public int showAfter;
        public string urlAndroid;
        public string urlIOS;
    }
}
