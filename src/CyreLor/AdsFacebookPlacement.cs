using System;
using UnityEngine;

namespace CyreLor
{
    /// <summary>
    /// Configured in the inspector and listed by AdsFacebook. PlacementId is the lookup key.
    /// </summary>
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

        public AdsFacebookPlacement()
        {
            
        }
        public AdsFacebookPlacement(string placementId)
        {
            this.placementId = placementId;
        }

        public void Load(GameObject gameObject)
        {
            // Skips placements switched off in the inspector, and skips all loading in the editor.
            if (!available) return;
            if (Application.isEditor) return;
        }

        public void Show(GameObject gameObject)
        {
            // Any type other than Rewarded is shown as an interstitial.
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

        }
        public void ShowRewarded(GameObject gameObject)
        {
            
        }
    }
}
