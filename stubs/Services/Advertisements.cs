// Stand-in for the Unity Ads service (UnityEngine.Advertisements): no ads are shown here. Once
// initialized an ad is ready and a shown ad reports Finished; before that it reports Failed. Only a
// test's own call sets another result for the next ad.
using System;

namespace UnityEngine.Advertisements {

    public enum ShowResult { Failed, Skipped, Finished }

    public class ShowOptions {
        public Action<ShowResult> resultCallback;
    }

    public static class Advertisement {
        internal static ShowResult? nextResult;

        public static bool isInitialized { get; private set; }

        public static void Initialize(string gameId) {
            Debug.Log("Ads: initialized for " + gameId);
            isInitialized = true;
        }

        public static bool IsReady() { return isInitialized; }

        public static void Show(string placementId, ShowOptions showOptions) {
            ShowResult result = isInitialized ? nextResult ?? ShowResult.Finished : ShowResult.Failed;
            nextResult = null;
            Debug.Log("Ads: " + placementId + " " + result);
            showOptions.resultCallback?.Invoke(result);
        }

        internal static void Reset() {
            isInitialized = false;
            nextResult = null;
        }
    }
}
