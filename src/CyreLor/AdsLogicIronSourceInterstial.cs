/*
 * Drives IronSource interstitials for one placement by listening to the SDK's static interstitial
 * events. Load asks the SDK for an ad, and Show displays it under this placement's name. A close
 * becomes callback(true), and a load or show failure becomes callback(false); each is followed by
 * another Load. Because the events are global, every subscribed instance receives every
 * interstitial event, whichever placement raised it.
 */
using System;
using UnityEngine;

namespace CyreLor
{
    public class AdsLogicIronSourceInterstial: AdsLogicIronSource
    {
        /// <summary>
        /// Subscribes with no guard. Each instance adds its own handlers to the global SDK events
        /// until its provider unsubscribes it.
        /// </summary>
        public AdsLogicIronSourceInterstial(string placementId, string platformId, Action<bool> callback) : base(placementId, platformId, callback)
        {
            Subscribe();
        }

        private void Subscribe()
        {
            IronSourceEvents.onInterstitialAdReadyEvent += InterstitialAdReadyEvent;
            IronSourceEvents.onInterstitialAdLoadFailedEvent += InterstitialAdLoadFailedEvent;
            IronSourceEvents.onInterstitialAdShowSucceededEvent += InterstitialAdShowSucceededEvent;
            IronSourceEvents.onInterstitialAdShowFailedEvent += InterstitialAdShowFailedEvent;
            IronSourceEvents.onInterstitialAdClickedEvent += InterstitialAdClickedEvent;
            IronSourceEvents.onInterstitialAdOpenedEvent += InterstitialAdOpenedEvent;
            IronSourceEvents.onInterstitialAdClosedEvent += InterstitialAdClosedEvent;
        }

        public override void UnSubscribe()
        {
            // Each -= removes the delegate built from the same method on this instance, since such
            // delegates compare equal. Until this runs, the static events keep this object
            // reachable and keep calling it.
            IronSourceEvents.onInterstitialAdReadyEvent -= InterstitialAdReadyEvent;
            IronSourceEvents.onInterstitialAdLoadFailedEvent -= InterstitialAdLoadFailedEvent;
            IronSourceEvents.onInterstitialAdShowSucceededEvent -= InterstitialAdShowSucceededEvent;
            IronSourceEvents.onInterstitialAdShowFailedEvent -= InterstitialAdShowFailedEvent;
            IronSourceEvents.onInterstitialAdClickedEvent -= InterstitialAdClickedEvent;
            IronSourceEvents.onInterstitialAdOpenedEvent -= InterstitialAdOpenedEvent;
            IronSourceEvents.onInterstitialAdClosedEvent -= InterstitialAdClosedEvent;
        }

        private void InterstitialAdLoadFailedEvent(IronSourceError error)
        {
            Debug.LogError($"InterstitialAdLoadFailedEvent: {error}");
            // The caller hears false. A new load is requested straight away.
            if (callback != null)
            {
                callback(false);
            }
            Load();
        }

        private void InterstitialAdShowFailedEvent(IronSourceError error)
        {
            // Handled like a load failure: report false, then reload.
            Debug.LogError($"InterstitialAdShowFailedEvent: {error}");
            if (callback != null)
            {
                callback(false);
            }
            Load();
        }

        public override bool Ready
        {
            get
            {
                Debug.LogError($"IronSource сheck interstial ready: {placementId}: {IronSource.Agent.isInterstitialReady()}");
                // The SDK call takes no placement, so this reports whether any interstitial is
                // loaded, not one for this placement.
                return IronSource.Agent.isInterstitialReady();
            }
        }

        public override void Load(params object[] parameters)
        {
            // AdsLogicBase.Load does nothing, and the request below names no placement either.
            base.Load(parameters);
            IronSource.Agent.loadInterstitial();
        }

        private void InterstitialAdShowSucceededEvent()
        {
        }

        private void InterstitialAdClickedEvent()
        {
        }

        /// <summary>
        /// Closing counts as success. The reload prepares the next Show.
        /// </summary>
        private void InterstitialAdClosedEvent()
        {
            // With several subscribed instances, every callback runs here and each instance
            // requests a load of the same SDK interstitial.
            callback?.Invoke(true);
            Load();
        }

        private void InterstitialAdReadyEvent()
        {
        }

        private void InterstitialAdOpenedEvent()
        {
        }

        public override void Show(params object[] parameters)
        {
            base.Show(parameters);
            // The placement name is passed only here, at show time.
            IronSource.Agent.showInterstitial(placementId);
        }
    }
}
