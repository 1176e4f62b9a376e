/*
 * Holds one Facebook placement. It picks the platform's ad unit id, creates a rewarded or
 * interstitial ad, and keeps Ready in step with the SDK's load and close callbacks. Closing an ad
 * clears Ready and loads a fresh one, so the placement is ready for the next show. OnAdsComplete
 * gets true when a reward completes or an interstitial closes. It gets false when Show finds no ad
 * or the SDK's Show returns false.
 */
using System;
using AudienceNetwork;
using UnityEngine;

namespace CyreLor
{
    [Serializable]
    public class AdsFacebookPlacement
    {
        [SerializeField] private string placementId;
        [SerializeField] private string facebookPlacementId = "";
        [SerializeField] private string facebookPlacementIOsId = "";
        [SerializeField] private bool available = true;
        [SerializeField] private AdType type;
        
        public Action<string, bool> OnAdsComplete { get; set; }
        
        public string PlacementId => placementId;
        public bool Ready { get; set; }
        private InterstitialAd interstitialAd;
        private RewardedVideoAd rewardedVideoAd;

        public AdsFacebookPlacement()
        {
            
        }
        public AdsFacebookPlacement(string placementId)
        {
            this.placementId = placementId;
        }

        public void Load(GameObject gameObject)
        {
            // Unavailable placements and editor runs skip loading. The ad objects stay null, so a
            // later Show reports false.
            if (!available) return;
            if (Application.isEditor) return;
            // iPhone builds use the iOS unit id; every other platform uses the default one.
            var id = (Application.platform == RuntimePlatform.IPhonePlayer) ? facebookPlacementIOsId : facebookPlacementId;
            // Shared close handler: Ready drops to false, and a new ad object is created and
            // loaded in place of the old one.
            Action closed = () => { Ready = false; Load(gameObject); };
            if (type == AdType.Rewarded)
            {
                rewardedVideoAd = new RewardedVideoAd(id) { RewardedVideoAdDidLoad = () => Ready = true, RewardedVideoAdDidClose = closed };
                // For rewarded ads the result comes from completion, not from closing.
                rewardedVideoAd.RewardedVideoAdComplete = () => OnAdsComplete?.Invoke(placementId, true);
                rewardedVideoAd.LoadAd();
            }
            else
            {
                interstitialAd = new InterstitialAd(id) { InterstitialAdDidLoad = () => Ready = true };
                interstitialAd.InterstitialAdDidClose = () => { closed(); OnAdsComplete?.Invoke(placementId, true); };
                interstitialAd.LoadAd();
            }
        }

        public void Show(GameObject gameObject)
        {
            switch (type)
            {
                case AdType.Rewarded:
                    ShowRewarded(gameObject);
                    break;
                default:
                    ShowInterstial(gameObject);
                    break;
            }
        }
        public void ShowInterstial(GameObject gameObject)
        {
            if (interstitialAd == null || !interstitialAd.Show()) OnAdsComplete?.Invoke(placementId, false);
        }
        public void ShowRewarded(GameObject gameObject)
        {
            if (rewardedVideoAd == null || !rewardedVideoAd.Show()) OnAdsComplete?.Invoke(placementId, false);
        }
    }
}
