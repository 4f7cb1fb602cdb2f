// Stand-in for Unity Ads 2 (UnityEngine.Advertisements): records each placement shown and reports the result through the show's callback, ready or not and finished, skipped or failed as the settings say.
using System;
using System.Collections.Generic;

namespace UnityEngine.Advertisements
{
    public enum ShowResult { Failed, Skipped, Finished }

    public class ShowOptions
    {
        public Action<ShowResult> resultCallback { get; set; }
    }

    public static class Advertisement
    {
        /// <summary>The settings a test sets: whether an ad is ready, and how the player ends it.</summary>
        public static bool Ready = true;
        public static ShowResult Result = ShowResult.Finished;
        /// <summary>The placements shown, in order (null for the default placement).</summary>
        public static readonly List<string> Shown = new List<string>();

        public static bool IsReady() { return Ready; }
        public static bool IsReady(string placementId) { return Ready; }

        public static void Show(string placementId, ShowOptions options)
        {
            if (Ready) Shown.Add(placementId);
            options?.resultCallback?.Invoke(Ready ? Result : ShowResult.Failed);
        }
    }
}
