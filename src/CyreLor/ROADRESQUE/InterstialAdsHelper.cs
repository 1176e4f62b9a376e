using UnityEngine;

namespace CyreLor.ROADRESQUE
{
    /// <summary>
    /// Shows an interstitial of one placement through the ad provider static.
    /// </summary>
    public class InterstialAdsHelper : MonoBehaviourBase
    {
        [SerializeField]
        private StaticType provider = StaticType.AdsIronSource;
        [SerializeField]
        private string placementId = "Interstitial";

        public void ShowADS()
        {
            var ads = Instance<IADS>(provider);
            if (ads == null)
            {
                Debug.LogWarning("No ads provider " + provider);
                return;
            }
            ads.ShowAds(placementId);
        }
    }
}
