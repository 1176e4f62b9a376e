// Stand-in for the Unity Ads SDK (UnityEngine.Advertisements: Advertisement, ShowOptions,
// ShowResult), not the real SDK. No ad is shown: once initialized with a game id, every named
// placement is ready, before and after a show; a show reports Finished when ready and Failed when
// not, on the next frame. The state lives on the SDK's object in the scene.
using System;
using System.Collections.Generic;

namespace UnityEngine.Advertisements
{
    public enum ShowResult { Failed, Finished }

    public class ShowOptions
    {
        public Action<ShowResult> resultCallback { get; set; }
    }

    public static class Advertisement
    {
        /// <summary>The game id it was initialized with; null before.</summary>
        public static string gameId => Sdk.gameId;
        public static bool isInitialized => gameId != null;

        private static AdvertisementCallbacks sdk;
        private static AdvertisementCallbacks Sdk => sdk != null ? sdk : sdk = new GameObject("UnityAds").AddComponent<AdvertisementCallbacks>();

        public static void Initialize(string gameId, bool testMode)
        {
            if (string.IsNullOrEmpty(gameId)) Debug.LogError("Unity Ads: no game id");
            else Sdk.gameId = gameId;
        }

        public static bool IsReady(string placementId) => isInitialized && !string.IsNullOrEmpty(placementId);

        public static void Show(string placementId, ShowOptions showOptions)
        {
            var result = IsReady(placementId) ? ShowResult.Finished : ShowResult.Failed;
            Sdk.results.Add(() => showOptions?.resultCallback?.Invoke(result));
        }
    }

    /// <summary>The SDK's object: its state and the results it reports on its next Update.</summary>
    internal class AdvertisementCallbacks : MonoBehaviour
    {
        internal string gameId;
        internal readonly List<Action> results = new List<Action>();

        private void Update()
        {
            var done = results.ToArray();
            results.Clear();
            foreach (var result in done) result();
        }
    }
}
