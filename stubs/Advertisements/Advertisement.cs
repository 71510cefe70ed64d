// Stand-in for Unity Ads (an ad service, not rebuilt). The result reaches resultCallback on a later
// frame: Finished, unless the environment variable ADS is "skipped" or "failed"; with ADS=none no
// ad is ready.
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
        static string Mode => Environment.GetEnvironmentVariable("ADS");

        public static bool isShowing { get; private set; }

        public static bool IsReady(string placementId) => Mode != "none";

        public static void Show(string placementId, ShowOptions showOptions)
        {
            Debug.Log("Ad shows: " + placementId);
            isShowing = true;
            Host.NextFrame(() =>
            {
                isShowing = false;
                showOptions.resultCallback?.Invoke(Mode == "skipped" ? ShowResult.Skipped : Mode == "failed" ? ShowResult.Failed : ShowResult.Finished);
            });
        }
    }
}
