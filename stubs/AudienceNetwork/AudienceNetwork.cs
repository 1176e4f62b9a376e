// Stand-in for Facebook's Audience Network SDK for Unity (AudienceNetwork.InterstitialAd and
// RewardedVideoAd), not the real SDK. No ad is shown: LoadAd of a placement id loads the ad,
// Show of a loaded ad runs its callbacks as watched and answers true, of one not loaded false.
using System;
using UnityEngine;

namespace AudienceNetwork
{
    /// <summary>What both kinds of ad share: one load, one show.</summary>
    public abstract class AdBase
    {
        private readonly string placementId;
        private bool loaded;

        protected AdBase(string placementId) => this.placementId = placementId;

        protected abstract Action DidLoad { get; }
        protected abstract void Watched();

        public void LoadAd()
        {
            if (string.IsNullOrEmpty(placementId))
            {
                Debug.LogError("Audience Network: no placement id");
                return;
            }
            loaded = true;
            DidLoad?.Invoke();
        }

        public bool Show()
        {
            if (!loaded) return false;
            loaded = false;
            Watched();
            return true;
        }
    }

    public class InterstitialAd : AdBase
    {
        public Action InterstitialAdDidLoad { get; set; }
        public Action InterstitialAdDidClose { get; set; }

        public InterstitialAd(string placementId) : base(placementId) { }

        protected override Action DidLoad => InterstitialAdDidLoad;
        protected override void Watched() => InterstitialAdDidClose?.Invoke();
    }

    public class RewardedVideoAd : AdBase
    {
        public Action RewardedVideoAdDidLoad { get; set; }
        public Action RewardedVideoAdComplete { get; set; }
        public Action RewardedVideoAdDidClose { get; set; }

        public RewardedVideoAd(string placementId) : base(placementId) { }

        protected override Action DidLoad => RewardedVideoAdDidLoad;

        protected override void Watched()
        {
            RewardedVideoAdComplete?.Invoke();
            RewardedVideoAdDidClose?.Invoke();
        }
    }
}
