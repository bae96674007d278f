// Plain stand-in for Unity Ads (UnityEngine.Advertisements): every zone is ready and every video plays to the end.
using System;

namespace UnityEngine.Advertisements
{
    public enum ShowResult { Failed, Skipped, Finished }

    public class ShowOptions
    {
        public Action<ShowResult> resultCallback { get; set; }
    }

    public static class Advertisement
    {
        public static bool IsReady(string zoneId)
        {
            return true;
        }

        public static void Show(string zoneId, ShowOptions options)
        {
            Console.WriteLine("Unity Ads: " + zoneId + " played");
            if (options != null && options.resultCallback != null)
                options.resultCallback(ShowResult.Finished);
        }
    }
}
