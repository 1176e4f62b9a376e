using System;
using System.Collections.Generic;
using UnityEngine;

namespace CyreLor
{
    public enum AdType { Interstitial, Rewarded }

    /// <summary>
    /// An ad provider with a key per platform; it keeps one ad logic per placement, made by the
    /// placement's type, and reports each show to the caller and to OnAdsComplete.
    /// </summary>
    public abstract class AdsBase : StaticBehaviour, IADS
    {
        [Serializable]
        public class Placement
        {
            public string id;
            public AdType type;
        }

        [SerializeField] protected string androidId = "";
        [SerializeField] protected string iOSId = "";
        [SerializeField] private List<Placement> placements = new List<Placement>();

        private readonly Dictionary<string, AdsLogicBase> logics = new Dictionary<string, AdsLogicBase>();

        public Action<string, bool> OnAdsComplete { get; set; }

        protected override void Awake()
        {
            base.Awake();
            Init();
        }

        /// <summary>The SDK's events are global: the logics of a provider that goes stop hearing them.</summary>
        protected override void OnDestroy()
        {
            base.OnDestroy();
            foreach (var logic in logics.Values) logic.UnSubscribe();
        }

        /// <summary>Makes the logic of each placement once and loads it.</summary>
        public virtual void Init()
        {
            foreach (var placement in placements)
            {
                if (!logics.TryGetValue(placement.id, out var logic)) logics[placement.id] = logic = CreateLogic(placement);
                logic.Load();
            }
        }

        public bool AdAvailable(string placementId) => logics.TryGetValue(placementId, out var logic) && logic.Ready;

        /// <summary>Like the other providers, a later show of a placement replaces the earlier caller's action.</summary>
        public void ShowAds(string placementId, Action<bool> action = null)
        {
            if (!logics.TryGetValue(placementId, out var logic))
            {
                Debug.LogError($"[{StaticType}] no placement {placementId}");
                action?.Invoke(false);
                return;
            }
            logic.OnAdsComplete = (placeId, result) =>
            {
                // Once reported, later SDK events of this placement reach no caller.
                logic.OnAdsComplete = null;
                OnAdsComplete?.Invoke(placeId, result);
                action?.Invoke(result);
            };
            logic.Show();
        }

        private AdsLogicBase CreateLogic(Placement placement)
        {
            AdsLogicBase logic = null;
            var platformId = Application.platform == RuntimePlatform.Android ? androidId : iOSId;
            Action<bool> callback = result => logic.OnAdsComplete?.Invoke(placement.id, result);
            if (placement.type == AdType.Rewarded) logic = new AdsLogicIronSourceRewarded(placement.id, platformId, callback);
            else logic = new AdsLogicIronSourceInterstial(placement.id, platformId, callback);
            return logic;
        }
    }
}
