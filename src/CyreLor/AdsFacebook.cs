/*
 * Shows Facebook Audience Network ads through named placements set in the inspector. On Awake
 * every configured placement starts loading. AdAvailable answers from a placement's Ready flag.
 * ShowAds sends the result of one show to both the shared OnAdsComplete and the caller's own
 * action. Placements are keyed by PlacementId and built lazily from placementsList.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace CyreLor
{
    public class AdsFacebook : StaticBehaviour, IADS
    {
        [SerializeField] private bool debug;
        [SerializeField] private AdsFacebookPlacement[] placementsList;
        
        public override StaticType StaticType => StaticType.AdsFacebook;
        
        public Action<string, bool> OnAdsComplete { get; set; }
        
        private Dictionary<string, AdsFacebookPlacement> placements;
        /// <summary>
        /// Built once, on first use. When two entries share an id, the later one in placementsList
        /// wins.
        /// </summary>
        private Dictionary<string, AdsFacebookPlacement> Placements
        {
            get
            {
                if (placements == null)
                {
                    placements = new Dictionary<string, AdsFacebookPlacement>();
                    foreach (var placement in placementsList)
                    {
                        placements[placement.PlacementId] = placement;
                    }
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
            foreach (var placement in Placements.Values) placement.Load(gameObject);
        }
        
        public bool AdAvailable(string placementId)
        {
            return Placements.TryGetValue(placementId, out var placement) && placement.Ready;
        }

        private AdsFacebookPlacement GetPlacement(string placementId)
        {
            AdsFacebookPlacement placement = null;
            // An id that was not configured gets a fresh placement that was never loaded, so
            // showing it reports false.
            if (!Placements.TryGetValue(placementId, out placement))
            {
                placement = new AdsFacebookPlacement(placementId);
                Placements[placementId] = placement;
            }

            return placement;
        }

        public void ShowAds(string placementId, Action<bool> action = null)
        {
            var ads = GetPlacement(placementId);
            Debug.LogWarning($"Ads Facebook: SHOW");
            // This handler is replaced on every call, so only the latest caller's action hears the
            // result.
            ads.OnAdsComplete = (placeId, result) =>
            {
                OnAdsComplete?.Invoke(placeId, result);
                action?.Invoke(result);
            };
            // In the editor nothing is shown and neither callback runs.
            if (!Application.isEditor)
                ads.Show(gameObject);
        }
    }
}
