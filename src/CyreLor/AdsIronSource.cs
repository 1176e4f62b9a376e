/*
 * Starts the IronSource SDK for rewarded video and interstitial units with the platform's app key,
 * then runs AdsBase.Init.
 */
using UnityEngine;

namespace CyreLor
{
    public class AdsIronSource : AdsBase
    {
        public override StaticType StaticType => StaticType.AdsIronSource;

        public override void Init()
        {
            // Android uses androidId; every other platform, the editor included, uses iOSId.
            IronSource.Agent.init((Application.platform == RuntimePlatform.Android) ? androidId : iOSId, IronSourceAdUnits.REWARDED_VIDEO, IronSourceAdUnits.INTERSTITIAL);
            Debug.LogError("Init IronSource!");
            IronSource.Agent.validateIntegration();
            IronSource.Agent.setAdaptersDebug(true);
            Debug.LogError("ADSID:" + IronSource.Agent.getAdvertiserId());
            base.Init();
        }

        private void OnApplicationPause(bool isPaused)
        {
            // Forwards Unity's pause and resume notifications to the SDK.
            IronSource.Agent.onApplicationPause(isPaused);
        }
    }
}
