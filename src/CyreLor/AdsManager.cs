/*
 * Shows Unity Ads by placement id. Awake initializes the SDK with the platform's game id, and
 * AdAvailable asks the SDK directly. ShowAds reuses or creates an AdsPlacement whose result goes
 * to both the shared OnAdsComplete and the caller's action.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Advertisements;

namespace CyreLor
{
    public class AdsManager : StaticBehaviour, IADS
    {
        [SerializeField] private bool debug;
        [SerializeField] private string iOSId = "";
        [SerializeField] private string androidId = "";

        public override StaticType StaticType => StaticType.AdsUnity;

        public Action<string, bool> OnAdsComplete { get; set; }

        private Dictionary<string, AdsPlacement> placements;
        private Dictionary<string, AdsPlacement> Placements
        {
            get
            {
                if (placements == null)
                {
                    placements = new Dictionary<string, AdsPlacement>();
                }

                return placements;
            }
        }

        protected override void Awake()
        {
            base.Awake();
            Init();
        }

        public void Init()
        {
            // iPhone builds use iOSId and all others use androidId. debug is passed as the second
            // argument, which Unity Ads treats as test mode.
            Advertisement.Initialize((Application.platform == RuntimePlatform.IPhonePlayer) ? iOSId : androidId, debug);
        }

        public bool AdAvailable(string placementId)
        {
            return Advertisement.IsReady(placementId);
        }

        public void ShowAds(string placementId, Action<bool> action = null)
        {
            AdsPlacement placement = null;
            // Placements are cached by id, so repeated shows of one id reuse the same object.
            if (!Placements.TryGetValue(placementId, out placement))
            {
                placement = new AdsPlacement(placementId);
                Placements[placementId] = placement;
            }
            // Replaced on each call, so an earlier caller waiting on the same placement no longer
            // hears its result.
            placement.OnAdsComplete = (placeId, result) =>
            {
                OnAdsComplete?.Invoke(placeId, result);
                action?.Invoke(result);
            };
            placement.Show();
        }
    }
}
