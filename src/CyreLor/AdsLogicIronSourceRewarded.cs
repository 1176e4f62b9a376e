/*
 * Drives IronSource rewarded video for one placement through the SDK's static rewarded events. A
 * flag guards subscription, so the constructor and each Show attach the handlers at most once.
 * After UnSubscribe clears the flag, the next Show attaches them again. A reward reaches
 * callback(true) only when its placement name matches this instance's. A show failure carries no
 * placement, so it reaches callback(false) on every subscribed instance. Load adds nothing to the
 * base, and Ready asks the SDK directly.
 */
using System;
using UnityEngine;

namespace CyreLor
{
    public class AdsLogicIronSourceRewarded: AdsLogicIronSource
    {
        private bool subscribed = false;
        
        public AdsLogicIronSourceRewarded(string placementId, string platformId, Action<bool> callback) : base(placementId, platformId, callback)
        {
            Subscribe();
        }

        public override bool Ready
        {
            get
            {
                Debug.LogWarning($"IronSource сheck rewarded ready: {placementId}: {IronSource.Agent.isInterstitialReady()}");
                // Availability comes from the SDK as a whole, not per placement.
                return IronSource.Agent.isRewardedVideoAvailable();
            }
        }

        public override void Load(params object[] parameters)
        {
            base.Load(parameters);
        }

        public override void Show(params object[] parameters)
        {
            base.Show(parameters);
            Debug.LogWarning($"{placementId} Show");
            IronSource.Agent.showRewardedVideo(placementId);
            // Re-attaches the handlers if a provider unsubscribed this instance after its last
            // show.
            Subscribe();
        }

        private void Subscribe()
        {
            // Without this guard, a second Subscribe would add each handler again and every SDK
            // event would run the callback twice.
            if (subscribed) return;

            subscribed = true;
            Debug.LogWarning($"{placementId} Subscribe");
            IronSourceEvents.onRewardedVideoAdOpenedEvent += RewardedVideoAdOpenedEvent;
            IronSourceEvents.onRewardedVideoAdClosedEvent += RewardedVideoAdClosedEvent;
            IronSourceEvents.onRewardedVideoAvailabilityChangedEvent += RewardedVideoAvailabilityChangedEvent;
            IronSourceEvents.onRewardedVideoAdStartedEvent += RewardedVideoAdStartedEvent;
            IronSourceEvents.onRewardedVideoAdEndedEvent += RewardedVideoAdEndedEvent;
            IronSourceEvents.onRewardedVideoAdRewardedEvent += RewardedVideoAdRewardedEvent;
            IronSourceEvents.onRewardedVideoAdShowFailedEvent += RewardedVideoAdShowFailedEvent;
        }

        public override void UnSubscribe()
        {
            // Cleared so a later Show or Subscribe can attach the handlers again.
            subscribed = false;
            IronSourceEvents.onRewardedVideoAdOpenedEvent -= RewardedVideoAdOpenedEvent;
            IronSourceEvents.onRewardedVideoAdClosedEvent -= RewardedVideoAdClosedEvent;
            IronSourceEvents.onRewardedVideoAvailabilityChangedEvent -= RewardedVideoAvailabilityChangedEvent;
            IronSourceEvents.onRewardedVideoAdStartedEvent -= RewardedVideoAdStartedEvent;
            IronSourceEvents.onRewardedVideoAdEndedEvent -= RewardedVideoAdEndedEvent;
            IronSourceEvents.onRewardedVideoAdRewardedEvent -= RewardedVideoAdRewardedEvent;
            IronSourceEvents.onRewardedVideoAdShowFailedEvent -= RewardedVideoAdShowFailedEvent;
        }

        /// <summary>
        /// Open, close, availability, start and end are only logged; none of them calls the
        /// callback.
        /// </summary>
        private void RewardedVideoAdOpenedEvent()
        {
            Debug.LogWarning($"{placementId} RewardedVideoAdOpenedEvent");
        }

        private void RewardedVideoAdClosedEvent()
        {
            Debug.LogWarning($"{placementId} RewardedVideoAdClosedEvent");
        }

        private void RewardedVideoAvailabilityChangedEvent(bool available)
        {
            Debug.LogWarning($"{placementId} RewardedVideoAvailabilityChangedEvent");
        }

        private void RewardedVideoAdStartedEvent()
        {
            Debug.LogWarning($"{placementId} RewardedVideoAdStartedEvent");
        }

        private void RewardedVideoAdEndedEvent()
        {
            Debug.LogWarning($"{placementId} RewardedVideoAdEndedEvent");
        }

        private void RewardedVideoAdRewardedEvent(IronSourcePlacement placement)
        {
            // Example: an instance for placement "Revive" ignores a reward raised for "Bonus", so
            // only the shown placement's caller is rewarded.
            if (placementId != placement.getPlacementName()) return;

            Debug.LogError($"{placementId} RewardedVideoAdRewardedEvent: {placement.getPlacementName()}");
            callback?.Invoke(true);
        }

        private void RewardedVideoAdShowFailedEvent(IronSourceError error)
        {
            Debug.LogError($"{placementId} RewardedVideoAdShowFailedEvent: {error}");
            callback?.Invoke(false);
        }
    }
}
