/*
 * Wraps one Unity Ads placement. Show reports true only for ShowResult.Finished, so a skipped or
 * failed ad reports false to OnAdsComplete.
 */
using System;
using UnityEngine;
using UnityEngine.Advertisements;

namespace CyreLor
{
    [Serializable]
    public class AdsPlacement
    {
        [SerializeField] private string placementId;
        public Action<string, bool> OnAdsComplete { get; set; }

        public AdsPlacement()
        {

        }
        public AdsPlacement(string placementId)
        {
            this.placementId = placementId;
        }

        public void Show()
        {
            Advertisement.Show(placementId, new ShowOptions { resultCallback = result => OnAdsComplete?.Invoke(placementId, result == ShowResult.Finished) });
        }
    }
}
