// Stand-in for the rewarded-ad service. It shows no ad and never makes an outcome up: an ad stays
// open until the host gives the viewer's outcome, and one is ready unless the host says none is.
using System;

namespace UnityEngine.Advertisements
{
    public enum ShowResult
    {
        Failed,
        Skipped,
        Finished
    }

    public class ShowOptions
    {
        public Action<ShowResult> resultCallback { get; set; }
    }

    public static class Advertisement
    {
        static bool initialized;
        static bool noAd;
        static ShowOptions open;

        public static bool isShowing { get { return open != null; } }

        public static void Initialize(string gameId, bool testMode)
        {
            initialized = true;
        }

        public static bool IsReady(string placementId)
        {
            return initialized && !noAd;
        }

        // The host says whether the service has an ad to show, as one without a network has none.
        public static void SetReady(bool ready)
        {
            noAd = !ready;
        }

        public static void Show(string placementId, ShowOptions showOptions)
        {
            open = showOptions ?? new ShowOptions();
        }

        // The host gives the viewer's outcome of the ad on show.
        public static void Finish(ShowResult result)
        {
            ShowOptions options = open;
            open = null;
            if (options != null && options.resultCallback != null)
            {
                options.resultCallback(result);
            }
        }

        internal static void Reset()
        {
            initialized = false;
            noAd = false;
            open = null;
        }
    }
}
